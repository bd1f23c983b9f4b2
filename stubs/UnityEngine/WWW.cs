// Stand-in for the Unity engine (not rebuilt): WWW fetches its URL for real (http(s) through HttpClient, file:// from disk).
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed partial class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task fetch;
        byte[] m_Bytes;
        string m_Error;

        public WWW(string url)
        {
            this.url = url;
            if (!url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) { fetch = FetchAsync(url); return; }
            try { m_Bytes = File.ReadAllBytes(new Uri(url).LocalPath); }
            catch (Exception e) { m_Error = e.Message; }
            fetch = Task.CompletedTask;
        }
        async Task FetchAsync(string url)
        {
            try
            {
                using (var response = await client.GetAsync(url))
                {
                    m_Bytes = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) { m_Error = e.Message; }
        }

        public string url { get; }
        public bool isDone => fetch.IsCompleted;
        public string error => isDone ? m_Error : null;
        public byte[] bytes => isDone ? m_Bytes ?? new byte[0] : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        /// <summary>
        /// Dispose does nothing in this stub, so a running fetch goes on, unlike Unity's WWW, which
        /// disposes and aborts its request.
        /// </summary>
        public void Dispose() { }
    }
}
