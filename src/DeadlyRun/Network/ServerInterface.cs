/*
 * Static HTTP client for the game server. Each method builds a URL under ServerIP, awaits
 * HttpWorker and parses the JSON reply with one shared JsonSerializer. Connect exchanges a
 * Facebook access token for a ConnectResponse, ServerDate fetches the date, and Save and Load move
 * cloud progress. Failure handling differs between them: Connect returns null, Save and Load
 * return a Response with Status.ERROR, and ServerDate returns null only for a null body.
 */
using System;
using System.Collections.Generic;
using Base.Data;
using DeadlyRun.Core.Players.Saves;
using DeadlyRun.Network.Responses;
using Facebook.Unity;
using UnityEngine;
using Utils;

namespace DeadlyRun.Network
{
    public class ServerInterface
    {
        /// <summary>
        /// The same instance serializes saves and parses every reply.
        /// </summary>
        private static ISerializer serializer = new JsonSerializer();

        private const string ServerIP = "http://game-server.example:8080/deadlyrun/";

        public static async System.Threading.Tasks.Task<ConnectResponse> Connect(AccessToken token)
        {
			// A null token sends no request and returns null.
			if (token != null) {
				try {
					string response = await HttpWorker.ExecutePost ($"{ServerIP}progress/connect", "token", token.TokenString);
					Debug.Log ($"response: {response}");
					return serializer.RestoreFromString<ConnectResponse> (response);
				} catch (Exception e) {
					// Any request or parse error is logged, and then the method falls through to
					// null.
					Debug.LogError ("Error during fb connection" + e);
				}
			}
            return null;
        }

		public static async System.Threading.Tasks.Task<DateResponse> ServerDate()
		{
			var responseString = await HttpWorker.ExecuteGet(string.Format("{0}/tools/date",ServerIP), 1000);
			return responseString == null ? null : serializer.RestoreFromString<DateResponse> (responseString);
		}

		public static async System.Threading.Tasks.Task<Response> Save(string key, ISaveable saveable, long timestamp, string guid)
		{
			// Sends guid, the serialized save and the timestamp as form fields.
			var response = await HttpWorker.ExecutePost($"{ServerIP}/progress/save/{key}", new KeyValuePair<string, string>("guid", guid),
				new KeyValuePair<string, string>("data", serializer.StoreToString(saveable)),
				new System.Collections.Generic.KeyValuePair<string, string>("timestamp", timestamp.ToString ()));
			// Only a null body becomes ERROR locally; otherwise the status comes from the parsed
			// reply.
			return response == null ? new Response() { Status = Status.ERROR } : serializer.RestoreFromString<Response>(response);
		}

		public static async System.Threading.Tasks.Task<Response> Load(string key, string guid)
		{
            try
            {
                var responseString = await HttpWorker.ExecuteGet($"{ServerIP}/progress/load/{key}?guid={guid}", 1000);
                // The result is a ProgressResponse returned as Response, so callers cast it to
                // read Data.
                return serializer.RestoreFromString<ProgressResponse>(responseString);
            }
            catch (Exception e)
            {
                Debugger.Log("Error during load from cloud", DebugType.Main);
                Debugger.Log(e, DebugType.Main);
                // Any exception, including a parse failure, becomes an ERROR response instead of
                // propagating.
                return new Response() { Status = Status.ERROR};
            }
        }
    }
}
