/*
 * Cloud save reply: Data holds the serialized save and Timestamp holds its time as text.
 */
using System;

namespace DeadlyRun.Network.Responses
{
	public class ProgressResponse:Response
	{
		public string Data{ get; set; }

		public string Timestamp{ get; set; }

		public Int64 TimestampInt64
		{
			get
			{
				// A non-numeric Timestamp throws FormatException, and a null one yields 0.
				return Convert.ToInt64 (Timestamp);
			}
		}

		public T GetSave<T>()
		{
			// Data is deserialized again on each call.
			return new Base.Data.JsonSerializer ().RestoreFromString<T> (Data);
		}

		public override string ToString ()
		{
			return string.Format ("{0}, Data: {1}, Timestamp: {2}, TimestampInt64: {3}", base.ToString (), Data, Timestamp, TimestampInt64);
		}
	}
}
