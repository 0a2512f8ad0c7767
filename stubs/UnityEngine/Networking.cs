// Stand-in for Unity's UnityEngine.Networking (UnityWebRequest, upload/download handlers, multipart
// form sections) and UnityEngine.WWW: real HTTP through HttpClient, file:// URLs and paths read from
// disk, the sign-in host name mapped to the sign-in stand-in on this machine (UnityWebRequest.hosts).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public interface IMultipartFormSection
    {
        string sectionName { get; }
        byte[] sectionData { get; }
        string fileName { get; }
        string contentType { get; }
    }

    public class MultipartFormDataSection : IMultipartFormSection
    {
        public MultipartFormDataSection(string name, string data) { sectionName = name; sectionData = Encoding.UTF8.GetBytes(data ?? ""); }
        public string sectionName { get; }
        public byte[] sectionData { get; }
        public string fileName => null;
        public string contentType => null;
    }

    public abstract class UploadHandler : IDisposable
    {
        internal byte[] payload;
        internal string type;
        public void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { payload = data; }
    }

    public class DownloadHandler : IDisposable
    {
        internal byte[] bytes;
        public byte[] data => bytes;
        public string text => bytes == null ? "" : Encoding.UTF8.GetString(bytes);
        internal virtual string Check() => null;
        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        Texture2D tex;
        public Texture2D texture
        {
            get
            {
                if (tex == null && bytes != null) { var t = new Texture2D(2, 2); if (t.LoadImage(bytes)) tex = t; }
                return tex;
            }
        }
        internal override string Check() => StbImageSharp.ImageInfo.FromStream(new MemoryStream(bytes)) == null ? "Failed to decode texture" : null;
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, "GET", new DownloadHandlerTexture(), null);
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }
        public UnityWebRequest webRequest { get; }
        public override bool isDone => webRequest.isDone;
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        // Host name -> "address:port" on this machine; the host program maps the sign-in host to its stand-in (--signin-standin).
        internal static readonly Dictionary<string, string> hosts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        static readonly HttpClient client = new HttpClient();
        // requests sent and not yet done: the host runs frames until they settle
        internal static int inFlight;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        volatile bool done;

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public Result result { get; private set; }
        public string error { get; private set; }
        public bool isDone => done;

        public static UnityWebRequest Post(string uri, List<IMultipartFormSection> multipartFormSections)
        {
            var boundary = Guid.NewGuid().ToString("N");
            var body = new MemoryStream();
            void Write(string s) { var b = Encoding.UTF8.GetBytes(s); body.Write(b, 0, b.Length); }
            foreach (var s in multipartFormSections)
            {
                Write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + s.sectionName + "\"" +
                      (s.fileName != null ? "; filename=\"" + s.fileName + "\"" : "") +
                      (s.contentType != null ? "\r\nContent-Type: " + s.contentType : "") + "\r\n\r\n");
                body.Write(s.sectionData, 0, s.sectionData.Length);
                Write("\r\n");
            }
            Write("--" + boundary + "--\r\n");
            var upload = new UploadHandlerRaw(body.ToArray()) { type = "multipart/form-data; boundary=" + boundary };
            return new UnityWebRequest(uri, "POST", new DownloadHandlerBuffer(), upload);
        }

        /// <summary>
        /// Headers can still be set after SendWebRequest in this stub, unlike Unity, which throws
        /// an InvalidOperationException once the request has been sent.
        /// </summary>
        public void SetRequestHeader(string name, string value) => headers[name] = value;

        /// <summary>
        /// Nothing here stops a second call from sending the request again, unlike Unity, which
        /// throws an InvalidOperationException when a sent UnityWebRequest is sent again.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            Interlocked.Increment(ref inFlight);
            Task.Run(Send).ContinueWith(_ => Interlocked.Decrement(ref inFlight));
            return new UnityWebRequestAsyncOperation(this);
        }

        /// <summary>
        /// Disposing does nothing here, not even to the handlers, unlike Unity, which aborts the
        /// request and frees its native resources.
        /// </summary>
        public void Dispose() { }

        static string MappedAddress(string host) => hosts.TryGetValue(host, out var address) ? address : null;

        async Task Send()
        {
            try
            {
                var uri = new Uri(url, UriKind.RelativeOrAbsolute);
                if (!uri.IsAbsoluteUri || uri.IsFile)
                {
                    Finish(File.ReadAllBytes(uri.IsAbsoluteUri ? uri.LocalPath : url), null);
                    return;
                }
                var message = new HttpRequestMessage(new HttpMethod(method), uri);
                var address = MappedAddress(uri.Host);
                if (address != null)
                {
                    // Unity has no such redirect: a mapped host is sent as plain http to the local
                    // address, keeping the original path, query and Host header.
                    message.RequestUri = new Uri("http://" + address + uri.PathAndQuery);
                    message.Headers.Host = uri.Authority;
                }
                if (uploadHandler != null)
                {
                    message.Content = new ByteArrayContent(uploadHandler.payload ?? new byte[0]);
                    if (uploadHandler.type != null) message.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.type);
                }
                foreach (var h in headers)
                    if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value) && message.Content != null)
                    {
                        message.Content.Headers.Remove(h.Key);
                        message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                using (var response = await client.SendAsync(message).ConfigureAwait(false))
                {
                    var body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    int code = (int)response.StatusCode;
                    Finish(body, code >= 200 && code < 300 ? null : "HTTP/1.1 " + code + " " + response.ReasonPhrase);
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                result = Result.ConnectionError;
                done = true;
            }
        }

        void Finish(byte[] body, string protocolError)
        {
            if (downloadHandler != null) downloadHandler.bytes = body;
            error = protocolError ?? downloadHandler?.Check();
            result = protocolError != null ? Result.ProtocolError : error != null ? Result.DataProcessingError : Result.Success;
            done = true;
        }
    }
}

namespace UnityEngine
{
    public class WWW : AsyncOperation
    {
        readonly Networking.UnityWebRequest request;
        Texture2D tex;

        public WWW(string url)
        {
            request = new Networking.UnityWebRequest(url, "GET", new Networking.DownloadHandlerBuffer(), null);
            request.SendWebRequest();
        }

        public override bool isDone => request.isDone;
        public string text => request.downloadHandler.text;
        public Texture2D texture
        {
            get
            {
                if (tex == null) { tex = new Texture2D(2, 2); tex.LoadImage(request.downloadHandler.data ?? new byte[0]); }
                return tex;
            }
        }
    }
}
