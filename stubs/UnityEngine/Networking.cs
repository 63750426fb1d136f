// Stand-in for the game engine's web requests: UnityEngine.Networking.UnityWebRequest (a GET
// through one shared HttpClient, which honours the standard http_proxy and https_proxy settings, or a
// file:// read) and UnityEngine.WWW built on it. The work runs on a background task; a coroutine
// that yields the WWW waits in the frame loop until it is done.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        private static readonly HttpClient s_http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        private volatile bool m_done;
        private readonly string m_url;
        internal byte[] m_data;

        /// <summary>Null on success; set on a failed connection, a missing file or a non-2xx status.</summary>
        public string error { get; private set; }
        public bool isDone { get { return m_done; } }

        public UnityWebRequest(string url) { m_url = url; }

        public void SendWebRequest()
        {
            Task.Run(Run);
        }

        private async Task Run()
        {
            try
            {
                if (m_url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                {
                    string path = Uri.TryCreate(m_url, UriKind.Absolute, out Uri uri) ? uri.LocalPath : m_url.Substring(7);
                    m_data = File.ReadAllBytes(path);
                }
                else
                {
                    using (HttpResponseMessage rsp = await s_http.GetAsync(m_url))
                    {
                        m_data = await rsp.Content.ReadAsByteArrayAsync();
                        if (!rsp.IsSuccessStatusCode) error = (int)rsp.StatusCode + " " + rsp.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
            m_done = true;
        }
    }
}

namespace UnityEngine
{
    /// <summary>A GET (or file:// read) started on construction; yield it to wait until it is done.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly Networking.UnityWebRequest m_request;
        private Texture2D m_texture;

        public WWW(string url)
        {
            m_request = new Networking.UnityWebRequest(url);
            m_request.SendWebRequest();
        }

        public bool isDone { get { return m_request.isDone; } }
        public override bool keepWaiting { get { return !m_request.isDone; } }
        public string error { get { return isDone ? m_request.error : null; } }
        public byte[] bytes { get { return (isDone ? m_request.m_data : null) ?? new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        /// <summary>A texture of the PNG's size, or a small blank one when the data is no PNG.</summary>
        public Texture2D texture
        {
            get
            {
                if (m_texture == null) m_texture = Texture2D.FromImage(bytes);
                return m_texture;
            }
        }

        /// <summary>Releases the downloaded data.</summary>
        public void Dispose()
        {
            m_request.m_data = null;
        }
    }
}
