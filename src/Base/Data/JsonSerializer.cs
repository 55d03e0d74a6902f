/*
 * Implements ISerializer with Json.NET, writing compact JSON. Every method uses
 * TypeNameHandling.Auto, which writes a $type field when a runtime type differs from the declared
 * type, so polymorphic values round-trip. The stream methods wrap the string forms in a
 * StreamWriter and StreamReader.
 */
using System.IO;

using Newtonsoft.Json;

namespace Base.Data
{
	public class JsonSerializer: ISerializer
	{

		#region ISerializer implementation

		public void Store<T>(T item, Stream stream)
		{
			var writer = new StreamWriter(stream);
			writer.Write(StoreToString(item));
			// Flush pushes the buffered text into the stream; the writer is not disposed, so the
			// caller's stream is not closed here.
			writer.Flush();
		}

		public T Restore<T>(Stream stream)
		{
			string objectData = new StreamReader(stream).ReadToEnd();

            var settings = new JsonSerializerSettings();
            settings.TypeNameHandling = TypeNameHandling.Auto;

		    return JsonConvert.DeserializeObject<T>(objectData, settings);
		}

        public string StoreToString<T>(T item)
        {
            var settings = new JsonSerializerSettings();
            settings.TypeNameHandling = TypeNameHandling.Auto;

            return JsonConvert.SerializeObject(item, Formatting.None, settings);
        }

        public T RestoreFromString<T>(string objectData)
        {
            var settings = new JsonSerializerSettings();
            settings.TypeNameHandling = TypeNameHandling.Auto;

            return JsonConvert.DeserializeObject<T>(objectData, settings);
        }

		#endregion

	}
}
