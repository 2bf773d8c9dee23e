// Stand-in for UnityEngine.WWW: really fetches file:// and http(s):// addresses (the host points them at this machine).
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        readonly Task<byte[]> fetch;

        public WWW(string url)
        {
            this.url = url;
            fetch = Fetch(url);
            // The loop's clock runs ahead of the network, so the answer is awaited here (up to 5 s): a run stays repeatable.
            try { fetch.Wait(5000); } catch (AggregateException) { }
        }
        public WWW(string url, WWWForm form) : this(url) { }
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url); }

        static async Task<byte[]> Fetch(string url)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable && !url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                throw new IOException("Cannot resolve destination host");
            if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                return File.ReadAllBytes(new Uri(url).LocalPath);  // at once, so a run does not depend on the disk's speed
            using (HttpResponseMessage response = await client.GetAsync(url))
            {
                if (!response.IsSuccessStatusCode) throw new IOException((int)response.StatusCode + " " + response.ReasonPhrase);
                return await response.Content.ReadAsByteArrayAsync();
            }
        }

        public string url { get; }
        public bool isDone { get { return fetch.IsCompleted; } }
        public override bool keepWaiting { get { return !isDone; } }
        public float progress { get { return fetch.IsCompletedSuccessfully ? 1f : 0f; } }
        public string error { get { return fetch.IsFaulted ? (fetch.Exception.InnerException ?? fetch.Exception).Message : null; } }
        public byte[] bytes { get { return fetch.IsCompletedSuccessfully ? fetch.Result : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture { get { return new Texture2D(8, 8); } }
        public void Dispose() { }
    }

    public class WWWForm
    {
        public void AddField(string fieldName, string value) { }
        public void AddField(string fieldName, int i) { }
    }
}
