// Engine stand-in: UnityEngine.WWW and WWWForm, a real HTTP request through HttpClient, started
// at once and finished on a worker thread. A request that fails leaves text empty and sets error.
// The setting DEADLYRUN_HOST_MAP ("host:port=host:port", several separated by ';') sends requests
// for one address to another, so the game's server address can be pointed at this machine.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
    }

    public class WWW
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private volatile bool done;

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            this.url = MapHost(url);
            Task.Run(async () =>
            {
                try
                {
                    var response = form == null
                        ? await client.GetAsync(this.url)
                        : await client.PostAsync(this.url, new FormUrlEncodedContent(form.Fields));
                    text = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        error = $"{(int)response.StatusCode} {response.ReasonPhrase}";
                    }
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
                finally
                {
                    done = true;
                }
            });
        }

        public string url { get; }

        public bool isDone => done;

        public string text { get; private set; } = "";

        public string error { get; private set; }

        internal static string MapHost(string url)
        {
            var map = Environment.GetEnvironmentVariable("DEADLYRUN_HOST_MAP");
            if (string.IsNullOrEmpty(map) || !Uri.TryCreate(url, UriKind.Absolute, out var uri))
            {
                return url;
            }
            foreach (var entry in map.Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = entry.Split('=');
                if (parts.Length == 2 && string.Equals(parts[0].Trim(), uri.Authority, StringComparison.OrdinalIgnoreCase))
                {
                    return $"{uri.Scheme}://{parts[1].Trim()}{uri.PathAndQuery}";
                }
            }
            return url;
        }
    }
}
