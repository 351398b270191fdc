// Stand-in for Unity's UnityWebRequest: sends over HTTP with HttpClient, to the scheme and host that
// UNITY_WEB_REQUEST_HOST names where it is set, keeping the URL's path.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbPOST = "POST";
        private static readonly HttpClient client = new HttpClient();
        private readonly HttpRequestMessage message;
        private readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        private readonly CancellationTokenSource abort = new CancellationTokenSource();
        private bool failed;
        public UploadHandlerRaw uploadHandler;
        public DownloadHandlerBuffer downloadHandler;
        public bool disposeUploadHandlerOnDispose;
        public bool disposeDownloadHandlerOnDispose;

        public UnityWebRequest(string url, string method)
        {
            Uri uri = new Uri(url);
            string host = Environment.GetEnvironmentVariable("UNITY_WEB_REQUEST_HOST");
            if (!string.IsNullOrEmpty(host))
            {
                uri = new Uri(new Uri(host), uri.PathAndQuery);
            }
            message = new HttpRequestMessage(new HttpMethod(method), uri);
        }

        public bool isNetworkError
        {
            get { return failed || abort.IsCancellationRequested; }
        }

        public string error { get; private set; }

        public long responseCode { get; private set; }

        public void SetRequestHeader(string name, string value)
        {
            headers[name] = value;
        }

        public AsyncOperation SendWebRequest()
        {
            return new AsyncOperation(Send());
        }

        private async Task Send()
        {
            try
            {
                message.Content = new ByteArrayContent(uploadHandler.data);
                foreach (KeyValuePair<string, string> header in headers)
                {
                    if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
                    {
                        message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }
                using (HttpResponseMessage response = await client.SendAsync(message, abort.Token))
                {
                    downloadHandler.data = await response.Content.ReadAsByteArrayAsync(abort.Token);
                    responseCode = (long)response.StatusCode;
                }
            }
            catch (Exception ex)
            {
                failed = true;
                error = abort.IsCancellationRequested ? "Request aborted" : ex.Message;
            }
        }

        /// <summary>
        /// An aborted request ends as a network error, even if its reply had already arrived.
        /// </summary>
        public void Abort()
        {
            abort.Cancel();
            error = "Request aborted";
        }

        /// <summary>
        /// Unlike Unity, which also disposes the upload and download handlers when
        /// disposeUploadHandlerOnDispose and disposeDownloadHandlerOnDispose are set, this stub
        /// ignores both flags and disposes only the request message.
        /// </summary>
        public void Dispose()
        {
            message.Dispose();
        }
    }
}
