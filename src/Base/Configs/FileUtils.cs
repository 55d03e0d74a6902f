/*
 * Loads text assets through Unity's Resources system. LoadFromResources looks under the Config
 * folder and strips any file extension, since Resources.Load takes paths without one. It then
 * deserializes the asset text with the shared JSON serializer and returns null when no asset is
 * found.
 */
using System;

using Base.Data;
using Base.Data.IO;

using UnityEngine;
using Object = UnityEngine.Object;

namespace Base.Configs
{
	public abstract class FileUtils
	{

		#region private fields

		private static string Folder = "Config";
		private static ISerializer serializer = new JsonSerializer();
		#endregion

		public static string ReadFileFromResources(string name)
		{
		    TextAsset textAsset = Resources.Load(name) as TextAsset;
		    // A missing asset, or one that is not a TextAsset, gives null rather than an
		    // exception.
		    return textAsset != null ? textAsset.text : null;
		}

		public static T LoadFromResources<T>(string name) where T : class
		{
			string path = Path.Combine(Folder, name);
			// This strips the extension, if any. For example, "Config/levels.json" becomes
			// "Config/levels".
			path = path.Substring(0, path.Length - Path.GetExtension(path).Length);

			Object obj = Resources.Load(path);

			if(obj == null)
				return default(T);

			return serializer.RestoreFromString<T>(((TextAsset)obj).text);
		}
	}
}
