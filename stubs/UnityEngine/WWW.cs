// Stand-in for the Unity engine's WWW (UnityEngine): real HTTP through HttpClient, to this machine only (other hosts fail as offline).
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Each loopback request starts on a worker task in the constructor. That task fills the
    /// volatile result fields and lowers the shared pending count, which the main thread polls
    /// through isDone and Engine.Run.
    /// </summary>
    public class WWW : IDisposable
    {
        private static readonly HttpClient s_Client = new HttpClient();
        private static int s_PendingCount;

        private volatile bool m_IsDone;
        private volatile float m_Progress;
        private volatile string m_Error;
        private volatile byte[] m_Bytes = new byte[0];

        // Requests not yet done (Engine.Run waits for them).
        public static int PendingCount => Volatile.Read(ref s_PendingCount);

        public WWW(string url) : this(url, null, null) {}

        public WWW(string url, byte[] postData, Hashtable headers)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || !uri.Scheme.StartsWith("http") || !uri.IsLoopback)
            {
                m_Error = "Cannot connect to destination host: " + url + " (only this machine is reachable)";
                m_Progress = 1;
                m_IsDone = true;
                return;
            }

            HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);

            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
            }

            if (headers != null)
            {
                foreach (DictionaryEntry header in headers)
                {
                    string name = header.Key.ToString();
                    string value = Convert.ToString(header.Value, CultureInfo.InvariantCulture);

                    // HttpClient sets Content-Length itself; Content-Type and other content headers go to the content.
                    if (!name.Equals("Content-Length", StringComparison.OrdinalIgnoreCase) && !request.Headers.TryAddWithoutValidation(name, value))
                    {
                        request.Content?.Headers.TryAddWithoutValidation(name, value);
                    }
                }
            }

            Interlocked.Increment(ref s_PendingCount);
            Task.Run(() => Send(request));
        }

        private async Task Send(HttpRequestMessage request)
        {
            try
            {
                using (HttpResponseMessage response = await s_Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead))
                using (Stream stream = await response.Content.ReadAsStreamAsync())
                {
                    long? length = response.Content.Headers.ContentLength;
                    MemoryStream body = new MemoryStream();
                    byte[] buffer = new byte[16384];
                    int count;

                    while ((count = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                    {
                        body.Write(buffer, 0, count);

                        if (length > 0)
                        {
                            m_Progress = Math.Min(1f, (float) body.Length / length.Value);
                        }
                    }

                    m_Bytes = body.ToArray();

                    if (!response.IsSuccessStatusCode)
                    {
                        m_Error = (int) response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                m_Error = e.Message;
            }
            finally
            {
                request.Dispose();
                m_Progress = 1;
                m_IsDone = true;
                Interlocked.Decrement(ref s_PendingCount);
            }
        }

        public bool isDone => m_IsDone;
        public float progress => m_Progress;
        public string error => m_Error;
        public byte[] bytes => m_Bytes;
        public string text => Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF');

        // A new texture each time; nothing is drawn, so the image's pixels are not loaded into it.
        public Texture2D texture => new Texture2D(2, 2);

        /// <summary>
        /// The body is empty, so the texture is left as it was, whereas Unity loads the downloaded
        /// image into it.
        /// </summary>
        public void LoadImageIntoTexture(Texture2D tex) {}

        // Lets go of the downloaded body.
        public void Dispose()
        {
            m_Bytes = new byte[0];
        }
    }
}
