// Stand-in for Unity's UnityEngine.WWW: a GET over HttpClient for http(s) URLs, a file read for file://.
// The download runs in the background; a coroutine that yields it resumes once isDone.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();

        internal sealed class Result
        {
            internal byte[] bytes = new byte[0];
            internal string error;
        }

        readonly string urlValue;
        internal readonly Task<Result> task;

        public WWW(string url)
        {
            urlValue = url;
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                task = Task.Run(() => Get(url));
                Player.downloads.Add(this);
            }
            else if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                task = Task.FromResult(Read(url.Substring("file://".Length)));
            else
                task = Task.FromResult(new Result { error = "<url> malformed" });
        }

        static async Task<Result> Get(string url)
        {
            var result = new Result();
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(url))
                {
                    result.bytes = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode)
                        result.error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                result.error = e.Message;
            }
            return result;
        }

        static Result Read(string path)
        {
            var result = new Result();
            try
            {
                result.bytes = File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                result.error = "Couldn't open file " + path + ": " + e.Message;
            }
            return result;
        }

        public string url { get { return urlValue; } }

        public bool isDone { get { return task.IsCompleted; } }

        /// <summary>The body (empty until done).</summary>
        public byte[] bytes { get { return isDone ? task.Result.bytes : new byte[0]; } }

        /// <summary>Null when the download succeeded.</summary>
        public string error { get { return isDone ? task.Result.error : null; } }

        /// <summary>A new texture of the downloaded image (8x8 when it is no image).</summary>
        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(8, 8);
                t.LoadImage(bytes);
                return t;
            }
        }

        /// <summary>
        /// This stub does nothing here, so a running download carries on, while Unity's Dispose
        /// aborts the download and releases its data.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
