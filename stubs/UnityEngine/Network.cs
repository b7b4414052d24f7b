// Stand-in for the Unity engine (UnityEngine): WWW, a web request that a coroutine yields on. The
// addresses written in the game are not called: the GAME_SERVER setting (an address on this
// machine, e.g. http://127.0.0.1:8080) takes the place of the address's host, and the path is kept.
// With no setting the request fails as it does offline. It completes when made.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public string url { get; }
        /// <summary>Null on success, else what went wrong.</summary>
        public string error { get; private set; }
        public string text { get; private set; } = "";
        public bool isDone => true;
        public override bool keepWaiting => false;

        public WWW(string url)
        {
            this.url = url;
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            if (string.IsNullOrEmpty(server))
            {
                error = "Cannot resolve destination host";
                return;
            }
            var target = new Uri(new Uri(server), new Uri(url).PathAndQuery);
            try
            {
                using var response = _client.GetAsync(target).GetAwaiter().GetResult();
                text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) error = $"{(int)response.StatusCode} {response.ReasonPhrase}";
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is TaskCanceledException)
            {
                error = ex.Message;
            }
        }

        public void Dispose() { }
    }
}
