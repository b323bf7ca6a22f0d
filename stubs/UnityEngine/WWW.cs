// Stand-in for UnityEngine.WWW and WWWForm. file:// addresses and http(s) addresses on this machine
// (localhost, 127.x) are loaded for real; any other address fails with "no network", as on a device
// without network. The load is done when the constructor returns.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        private byte[] data = new byte[0];
        private string errorText;

        private Texture2D textureValue;

        public WWW(string url)
        {
            this.url = url;
            Load();
        }

        public string url { get; private set; }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public string error { get { return errorText; } }
        public byte[] bytes { get { return data; } }
        public int size { get { return data.Length; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }

        public Texture2D texture
        {
            get
            {
                if (textureValue == null)
                {
                    textureValue = new Texture2D(8, 8);
                    textureValue.name = url;
                }
                return textureValue;
            }
        }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }

        public void Dispose() { }

        private void Load()
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                errorText = "malformed URL: " + url;
                return;
            }
            try
            {
                if (uri.IsFile)
                {
                    if (File.Exists(uri.LocalPath)) data = File.ReadAllBytes(uri.LocalPath);
                    else errorText = "Couldn't open file " + uri.LocalPath;
                }
                else if ((uri.Scheme == "http" || uri.Scheme == "https") && IsThisMachine(uri.Host))
                {
                    HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, uri);
                    using (HttpResponseMessage response = http.Send(request))
                    {
                        using (MemoryStream body = new MemoryStream())
                        {
                            response.Content.ReadAsStream().CopyTo(body);
                            data = body.ToArray();
                        }
                        if (!response.IsSuccessStatusCode) errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                else
                {
                    errorText = "no network: cannot reach " + uri.Host;
                }
            }
            catch (Exception e)
            {
                errorText = e.Message;
            }
        }

        private static bool IsThisMachine(string host)
        {
            return host == "localhost" || host.StartsWith("127.") || host == "[::1]" || host == "::1";
        }
    }

    public sealed class WWWForm
    {
        private readonly List<KeyValuePair<string, byte[]>> files = new List<KeyValuePair<string, byte[]>>();

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            files.Add(new KeyValuePair<string, byte[]>(fieldName + ":" + fileName, contents));
        }
    }
}
