// Stand-in for MvvmCross 3's Network plugin: REST requests and responses sent with HttpClient, the JSON REST client, and host reachability.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Plugins;
using Cirrious.MvvmCross.Plugins.Json;
using Cirrious.MvvmCross.Plugins.Network.Reachability;
using Cirrious.MvvmCross.Plugins.Network.Rest;

namespace Cirrious.MvvmCross.Plugins.Network
{
    // When the environment variable EVENTS_SERVER (e.g. http://127.0.0.1:5080) is set, every request goes to that
    // address, and the original host name travels in the Host header for the server to route by.
    internal static class EventsServer
    {
        public static Uri Address
        {
            get
            {
                // Read again on every access, so a change to the variable applies from the next
                // request or reachability check. An empty value counts as unset.
                var address = Environment.GetEnvironmentVariable("EVENTS_SERVER");
                return string.IsNullOrEmpty(address) ? null : new Uri(address);
            }
        }

        // The address to connect to; originalHost is the Host header to send, or null when nothing is redirected.
        public static Uri Redirect(Uri uri, out string originalHost)
        {
            var server = Address;
            originalHost = null;
            if (server == null || !uri.IsAbsoluteUri)
                return uri;
            // Authority keeps a port that is not the scheme's default, so a URI on port 8443 sends
            // its host name plus ":8443" as Host. A relative URI passes through unchanged and gets
            // no Host override.
            originalHost = uri.Authority;
            return new UriBuilder(uri) { Scheme = server.Scheme, Host = server.Host, Port = server.Port }.Uri;
        }
    }

    public sealed class PluginLoader : MvxPluginLoader<PluginLoader>
    {
        protected override void Load()
        {
            RegisterUnlessPresent<IMvxRestClient>(() => new MvxRestClient());
            RegisterUnlessPresent<IMvxJsonRestClient>(() => new MvxJsonRestClient());
            RegisterUnlessPresent<IMvxReachability>(() => new MvxReachability());
        }
    }
}

namespace Cirrious.MvvmCross.Plugins.Network.Reachability
{
    public interface IMvxReachability
    {
        bool IsHostReachable(string host);
    }

    // Without EVENTS_SERVER a host is reachable when its name resolves; with it, when that server accepts a connection.
    public class MvxReachability : IMvxReachability
    {
        public bool IsHostReachable(string host)
        {
            try
            {
                var server = EventsServer.Address;
                if (server == null)
                    return Dns.GetHostAddresses(host).Length > 0;
                using (var client = new TcpClient())
                    return client.ConnectAsync(server.Host, server.Port).Wait(TimeSpan.FromSeconds(3)) && client.Connected;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

namespace Cirrious.MvvmCross.Plugins.Network.Rest
{
    public class MvxRestRequest
    {
        public MvxRestRequest(string url, string verb = "GET", string accept = "application/json", string tag = null)
            : this(new Uri(url), verb, accept, tag)
        {
        }

        public MvxRestRequest(Uri uri, string verb = "GET", string accept = "application/json", string tag = null)
        {
            Uri = uri;
            Verb = verb;
            Accept = accept;
            Tag = tag;
            Headers = new Dictionary<string, string>();
        }

        public Uri Uri { get; set; }
        public string Verb { get; set; }
        public string Accept { get; set; }
        public string Tag { get; set; }
        public string ContentType { get; set; }
        public Dictionary<string, string> Headers { get; set; }
        public CookieContainer CookieContainer { get; set; }

        public virtual bool NeedsRequestStream { get { return false; } }

        public virtual void ProcessRequestStream(Stream stream)
        {
        }
    }

    public class MvxStreamRestRequest : MvxRestRequest
    {
        private readonly Action<Stream> _streamWriteAction;

        public MvxStreamRestRequest(string url, Action<Stream> streamWriteAction, string contentType = "application/octet-stream", string verb = "POST", string accept = "application/json", string tag = null)
            : this(new Uri(url), streamWriteAction, contentType, verb, accept, tag)
        {
        }

        public MvxStreamRestRequest(Uri uri, Action<Stream> streamWriteAction, string contentType = "application/octet-stream", string verb = "POST", string accept = "application/json", string tag = null)
            : base(uri, verb, accept, tag)
        {
            _streamWriteAction = streamWriteAction;
            ContentType = contentType;
        }

        public override bool NeedsRequestStream { get { return _streamWriteAction != null; } }

        public override void ProcessRequestStream(Stream stream)
        {
            _streamWriteAction(stream);
        }
    }

    public abstract class MvxTextBasedRestRequest : MvxRestRequest
    {
        protected MvxTextBasedRestRequest(Uri uri, string verb, string accept, string tag)
            : base(uri, verb, accept, tag)
        {
            ContentType = "application/json";
        }

        protected abstract string BodyText { get; }

        public override bool NeedsRequestStream { get { return BodyText != null; } }

        public override void ProcessRequestStream(Stream stream)
        {
            var bytes = new UTF8Encoding(false).GetBytes(BodyText);
            stream.Write(bytes, 0, bytes.Length);
        }
    }

    public class MvxStringRestRequest : MvxTextBasedRestRequest
    {
        public MvxStringRestRequest(Uri uri, string body, string verb = "POST", string accept = "application/json", string tag = null)
            : base(uri, verb, accept, tag)
        {
            Body = body;
        }

        public string Body { get; set; }

        protected override string BodyText { get { return Body; } }
    }

    public class MvxJsonRestRequest<T> : MvxTextBasedRestRequest where T : class
    {
        public MvxJsonRestRequest(Uri uri, string verb = "POST", string accept = "application/json", string tag = null)
            : base(uri, verb, accept, tag)
        {
        }

        public T Body { get; set; }

        protected override string BodyText { get { return Body == null ? null : Mvx.Resolve<IMvxJsonConverter>().SerializeObject(Body); } }
    }

    public class MvxMultiPartFormRestRequest : MvxRestRequest
    {
        public interface IStreamForUpload
        {
            string FieldName { get; }
            string FileName { get; }
            string ContentType { get; }
            Stream GetStream();
        }

        public class FileStreamForUpload : IStreamForUpload
        {
            private readonly string _path;

            public FileStreamForUpload(string fieldName, string fileName, string contentType, string path)
            {
                FieldName = fieldName;
                FileName = fileName;
                ContentType = contentType;
                _path = path;
            }

            public string FieldName { get; private set; }
            public string FileName { get; private set; }
            public string ContentType { get; private set; }
            public Stream GetStream() { return System.IO.File.OpenRead(_path); }
        }

        public class MemoryStreamForUpload : IStreamForUpload
        {
            private readonly byte[] _data;

            public MemoryStreamForUpload(string fieldName, string fileName, string contentType, byte[] data)
            {
                FieldName = fieldName;
                FileName = fileName;
                ContentType = contentType;
                _data = data;
            }

            public string FieldName { get; private set; }
            public string FileName { get; private set; }
            public string ContentType { get; private set; }
            public Stream GetStream() { return new MemoryStream(_data, false); }
        }

        private readonly string _boundary = "----MvxBoundary" + Guid.NewGuid().ToString("N");

        public MvxMultiPartFormRestRequest(Uri uri, string verb = "POST", string accept = "application/json", string tag = null)
            : base(uri, verb, accept, tag)
        {
            StreamsToSend = new List<IStreamForUpload>();
            ContentType = "multipart/form-data; boundary=" + _boundary;
        }

        public List<IStreamForUpload> StreamsToSend { get; set; }

        public override bool NeedsRequestStream { get { return true; } }

        public override void ProcessRequestStream(Stream stream)
        {
            var writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\r\n" };
            foreach (var upload in StreamsToSend)
            {
                writer.WriteLine("--" + _boundary);
                writer.WriteLine("Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"", upload.FieldName, upload.FileName);
                writer.WriteLine("Content-Type: {0}", upload.ContentType);
                writer.WriteLine();
                // Flushes the part's header text into the stream before the upload's bytes are
                // copied after it. The writer is never disposed, so the caller's stream stays
                // open.
                writer.Flush();
                using (var source = upload.GetStream())
                    source.CopyTo(stream);
                writer.WriteLine();
            }
            writer.WriteLine("--" + _boundary + "--");
            writer.Flush();
        }
    }

    public class MvxRestResponse
    {
        public string Tag { get; set; }
        public HttpStatusCode StatusCode { get; set; }
        public CookieCollection CookieCollection { get; set; }
    }

    public class MvxStreamRestResponse : MvxRestResponse
    {
        public Stream Stream { get; set; }

        // The body as text, read from the current position; the stream stays open.
        public string ReadToEnd()
        {
            using (var reader = new StreamReader(Stream, Encoding.UTF8, true, 4096, true))
                return reader.ReadToEnd();
        }
    }

    public class MvxDecodedRestResponse<T> : MvxRestResponse
    {
        public T Result { get; set; }
    }

    public interface IMvxAbortable
    {
        void Abort();
    }

    public interface IMvxRestClient
    {
        IMvxAbortable MakeRequest(MvxRestRequest restRequest, Action<MvxStreamRestResponse> successAction, Action<Exception> errorAction);
        IMvxAbortable MakeRequest<TResponse>(MvxRestRequest restRequest, Action<TResponse> successAction, Action<Exception> errorAction) where TResponse : MvxRestResponse;
    }

    public interface IMvxJsonRestClient
    {
        IMvxAbortable MakeRequestFor<T>(MvxRestRequest restRequest, Action<MvxDecodedRestResponse<T>> successAction, Action<Exception> errorAction);
    }

    // Callbacks run on a worker thread. A failed connection or an error status reaches the error callback
    // as a WebException, as it did from the platform's HttpWebRequest. While the phone's network is off (the
    // "Events.PhoneOffline" switch that the Android host sets), every request fails as for a host that doesn't resolve.
    public class MvxRestClient : IMvxRestClient
    {
        private sealed class Abortable : IMvxAbortable
        {
            public readonly CancellationTokenSource Source = new CancellationTokenSource();
            public void Abort() { Source.Cancel(); }
        }

        public IMvxAbortable MakeRequest(MvxRestRequest restRequest, Action<MvxStreamRestResponse> successAction, Action<Exception> errorAction)
        {
            return MakeRequest<MvxStreamRestResponse>(restRequest, successAction, errorAction);
        }

        public IMvxAbortable MakeRequest<TResponse>(MvxRestRequest restRequest, Action<TResponse> successAction, Action<Exception> errorAction)
            where TResponse : MvxRestResponse
        {
            var abortable = new Abortable();
            Task.Run(async () =>
            {
                try
                {
                    // A TResponse other than MvxStreamRestResponse or its base fails this cast and
                    // reaches errorAction as an InvalidCastException. An exception thrown by
                    // successAction itself also ends up in errorAction.
                    successAction((TResponse)(MvxRestResponse)await SendAsync(restRequest, abortable.Source.Token).ConfigureAwait(false));
                }
                catch (Exception exception)
                {
                    errorAction(exception);
                }
            });
            // Returned before the request runs. Abort cancels the token, and that cancellation
            // reaches errorAction as an OperationCanceledException, not as a WebException.
            return abortable;
        }

        protected async Task<MvxStreamRestResponse> SendAsync(MvxRestRequest restRequest, CancellationToken cancellationToken)
        {
            string originalHost;
            var uri = EventsServer.Redirect(restRequest.Uri, out originalHost);
            var cookies = restRequest.CookieContainer ?? new CookieContainer();
            // Unless the request brings its own container, cookies are neither sent nor stored, so
            // the response's CookieCollection comes back empty.
            using (var handler = new HttpClientHandler { UseCookies = restRequest.CookieContainer != null, CookieContainer = cookies })
            using (var client = new HttpClient(handler))
            using (var message = new HttpRequestMessage(new HttpMethod(restRequest.Verb ?? "GET"), uri))
            {
                if (originalHost != null)
                    message.Headers.Host = originalHost;
                if (!string.IsNullOrEmpty(restRequest.Accept))
                    message.Headers.TryAddWithoutValidation("Accept", restRequest.Accept);
                if (restRequest.NeedsRequestStream)
                {
                    // The whole body is written into memory first and then sent as one byte array.
                    var body = new MemoryStream();
                    restRequest.ProcessRequestStream(body);
                    message.Content = new ByteArrayContent(body.ToArray());
                    if (restRequest.ContentType != null)
                        message.Content.Headers.TryAddWithoutValidation("Content-Type", restRequest.ContentType);
                }
                foreach (var header in restRequest.Headers)
                    if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
                        message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);

                HttpResponseMessage response;
                try
                {
                    bool offline;
                    if (AppContext.TryGetSwitch("Events.PhoneOffline", out offline) && offline)
                        throw new HttpRequestException(HttpRequestError.NameResolutionError, "Name or service not known (" + restRequest.Uri.Host + ":" + restRequest.Uri.Port + ")");
                    response = await client.SendAsync(message, cancellationToken).ConfigureAwait(false);
                }
                catch (HttpRequestException exception)
                {
                    // Only name-resolution failures map to NameResolutionFailure. Every other
                    // transport error, such as a refused connection, becomes ConnectFailure.
                    var status = exception.HttpRequestError == HttpRequestError.NameResolutionError ? WebExceptionStatus.NameResolutionFailure : WebExceptionStatus.ConnectFailure;
                    throw new WebException(exception.Message, exception, status, null);
                }
                catch (TaskCanceledException exception) when (!cancellationToken.IsCancellationRequested)
                {
                    throw new WebException("The operation has timed out.", exception, WebExceptionStatus.Timeout, null);
                }

                using (response)
                {
                    if (!response.IsSuccessStatusCode)
                        throw new WebException(string.Format("The remote server returned an error: ({0}) {1}.", (int)response.StatusCode, response.ReasonPhrase),
                            null, WebExceptionStatus.ProtocolError, null);
                    // The body is read whole, so the returned stream is a read-only MemoryStream
                    // at position 0 that outlives the disposed response.
                    var bytes = await response.Content.ReadAsByteArrayAsync(cancellationToken).ConfigureAwait(false);
                    return new MvxStreamRestResponse
                    {
                        Tag = restRequest.Tag,
                        StatusCode = response.StatusCode,
                        CookieCollection = cookies.GetCookies(uri),
                        Stream = new MemoryStream(bytes, false)
                    };
                }
            }
        }
    }

    public class MvxJsonRestClient : MvxRestClient, IMvxJsonRestClient
    {
        public IMvxAbortable MakeRequestFor<T>(MvxRestRequest restRequest, Action<MvxDecodedRestResponse<T>> successAction, Action<Exception> errorAction)
        {
            return MakeRequest(restRequest, response =>
            {
                MvxDecodedRestResponse<T> decoded;
                try
                {
                    decoded = Decode<T>(response);
                }
                catch (Exception exception)
                {
                    errorAction(exception);
                    return;
                }
                successAction(decoded);
            }, errorAction);
        }

        private MvxDecodedRestResponse<T> Decode<T>(MvxStreamRestResponse response)
        {
            return new MvxDecodedRestResponse<T>
            {
                Tag = response.Tag,
                StatusCode = response.StatusCode,
                CookieCollection = response.CookieCollection,
                Result = Mvx.Resolve<IMvxJsonConverter>().DeserializeObject<T>(response.ReadToEnd())
            };
        }
    }
}
