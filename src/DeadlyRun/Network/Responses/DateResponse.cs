/*
 * Server date reply; Date keeps the raw string from the JSON.
 */
namespace DeadlyRun.Network.Responses
{
	public class DateResponse: Response
	{
		public string Date { get; set; }
	}
}
