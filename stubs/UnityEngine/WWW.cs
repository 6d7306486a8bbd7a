// Stand-in for the Unity engine (UnityEngine): runs the game's scripts, draws nothing. WWW: a real HTTP GET in the background.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Starts a real HTTP GET at once (5 s timeout). With the environment variable BIBLEQUIZ_WWW_HOST ("host:port") every
    /// request goes to http://host:port with the URL's path and query kept; without it the original URL is asked (and with
    /// no network it fails). A failure leaves error set and text empty. A coroutine that yields a WWW resumes on the next
    /// frame with it done: the frame loop waits for it in real time, so results do not depend on the machine's speed.
    /// </summary>
    public sealed class WWW
    {
        /// <summary>
        /// The 5 s limit belongs to this stub; Unity's WWW has none.
        /// </summary>
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        readonly Task request;
        string body = "", failure;

        public WWW(string url)
        {
            this.url = url;
            request = Task.Run(Get);
        }

        public string url { get; }
        public bool isDone => request.IsCompleted;
        public string text => isDone ? body : "";
        public string error => isDone ? failure : null;

        internal void WaitUntilDone() => request.Wait();

        async Task Get()
        {
            try
            {
                string target = url;
                string host = Environment.GetEnvironmentVariable("BIBLEQUIZ_WWW_HOST");
                if (!string.IsNullOrEmpty(host)) target = "http://" + host + new Uri(url).PathAndQuery;
                using var response = await http.GetAsync(target).ConfigureAwait(false);
                string content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (response.IsSuccessStatusCode) body = content;
                else failure = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                failure = string.IsNullOrEmpty(e.Message) ? e.GetType().Name : e.Message;
            }
        }
    }
}
