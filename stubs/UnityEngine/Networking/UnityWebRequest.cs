/*
 * Stand-in for UnityEngine.Networking.UnityWebRequest, written for headless runs: Post makes a
 * request with a buffer download handler; Send/SendWebRequest start a real HTTP transfer on a
 * background task (the URL passes through the stand-in's URL rewrites; with the internet
 * NotReachable it fails with a network error) and return an AsyncOperation that is done when the
 * response is in; Abort (or Dispose) stops a transfer under way. isNetworkError tells a failed
 * transfer, isHttpError a status of 400 or more; error holds the network error's text or the HTTP
 * status line.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityStandIn;

namespace UnityEngine.Networking
{
    public partial class UnityWebRequest : IDisposable
    {
        const string kHttpVerbPOST = "POST";

        readonly Dictionary<string, string> mHeaders = new Dictionary<string, string>();
        byte[] mBody;
        WebTransfer mTransfer;
        UnityWebRequestAsyncOperation mOperation;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; set; }

        public string method { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return Post(uri, formData.data, formData.headers["Content-Type"]);
        }

        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            WWWForm form = new WWWForm();
            foreach (KeyValuePair<string, string> field in formFields)
            {
                form.AddField(field.Key, field.Value);
            }
            return Post(uri, form);
        }

        static UnityWebRequest Post(string uri, byte[] body, string contentType)
        {
            UnityWebRequest request = new UnityWebRequest(uri, kHttpVerbPOST);
            request.mBody = body;
            request.mHeaders["Content-Type"] = contentType;
            request.downloadHandler = new DownloadHandlerBuffer();
            return request;
        }

        [Obsolete("Use SendWebRequest.")]
        public UnityWebRequestAsyncOperation Send()
        {
            return SendWebRequest();
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (mTransfer != null)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent; cannot begin sending the request again");
            }
            mOperation = new UnityWebRequestAsyncOperation(this);
            mTransfer = new WebTransfer(OnDone);
            mTransfer.Start(method, url, mBody, mHeaders);
            return mOperation;
        }

        void OnDone()
        {
            if (downloadHandler != null)
            {
                downloadHandler.mData = mTransfer.Body;
            }
            mOperation.isDone = true;
        }

        public bool isDone
        {
            get { return mTransfer != null && mTransfer.Done; }
        }

        public bool isNetworkError
        {
            get { return isDone && mTransfer.NetworkError; }
        }

        public bool isHttpError
        {
            get { return isDone && !mTransfer.NetworkError && mTransfer.StatusCode >= 400; }
        }

        public string error
        {
            get
            {
                if (isNetworkError)
                {
                    return mTransfer.NetworkErrorText;
                }
                return isHttpError ? "HTTP/1.1 " + mTransfer.StatusLine : null;
            }
        }

        public void Abort()
        {
            if (mTransfer != null && !mTransfer.Done)
            {
                mTransfer.Abort();
            }
        }

        public void Dispose()
        {
            Abort();
        }
    }

    public partial class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public UnityWebRequest webRequest { get; private set; }
    }

    public partial class DownloadHandler
    {
        internal byte[] mData = new byte[0];

        public string text
        {
            get { return Encoding.UTF8.GetString(mData); }
        }
    }

    public sealed partial class DownloadHandlerBuffer : DownloadHandler
    {
    }
}
