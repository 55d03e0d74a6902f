/*
 * Base reply parsed from server JSON, holding Status and Code; ToString shows only Status.
 */
namespace DeadlyRun.Network.Responses
{
    public class Response
    {
        public Status Status { get; set; }

		public StatusCode Code { get;set;}

		public override string ToString ()
		{
			return string.Format("Status: {0}", Status);
		}
    }
}
