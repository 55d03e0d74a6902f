/*
 * Turns objects into streams or strings and back, in matching store and restore pairs.
 */
using System.IO;

namespace Base.Data
{
	public interface ISerializer
	{
		void Store<T>(T item, Stream stream);
		T Restore<T>(Stream stream);
		string StoreToString<T>(T item);
		T RestoreFromString<T>(string objectData);
	}
}
