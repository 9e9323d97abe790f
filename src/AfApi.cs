/*
 * Sends requests to a configured server from a coroutine and reports each outcome through
 * OnAfApiResponse. A GET puts the request's arguments in the query string of host, while a POST
 * writes them as a JSON body to hostPost. The request's HttpMethod picks between them, and
 * Send(request, method) can set it first. Replies with status 200 or 201 carry their body text,
 * other statuses carry only the code, and a transport exception is reported as status 500. A
 * second path built on HttpWebRequest (WebRequest, its two callbacks and PostWP8) passes its
 * result from the callbacks to a coroutine through wp8Response and the isPostProcess flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Text;

public class AfApi : MonoBehaviour
{
    public delegate void DAfApiResponse(AfApiResponse apiresponse);
    /// <summary>
    /// Raised once per request sent through _send. It is invoked without a null check, so a handler
    /// must be subscribed before any reply arrives.
    /// </summary>
    public event DAfApiResponse OnAfApiResponse;

    /// <summary>
    /// Base URL for GET requests; the query string is appended after a "?".
    /// </summary>
    public string host;
    /// <summary>
    /// Target URL for POST requests, used as is.
    /// </summary>
    public string hostPost;

    private AfApiRequest wp8Request;
    private HttpWebResponse wp8Response;
    /// <summary>
    /// True while the HttpWebRequest path waits for its response. PostWP8 polls it each frame, and
    /// GetRequestCallback clears it.
    /// </summary>
    private bool isPostProcess = false;

    public class AfApiRequest {
        public enum AfApiHttpMethod { GET, POST }

        /// <summary>
        /// Each request takes the next value of the shared static counter as its Id, so Ids rise by
        /// one per request created.
        /// </summary>
        public AfApiRequest(string method, Dictionary<string, object> args) {
            Method = method;
            Args = args;
            Id = lastId;
            lastId++;
        }
        public AfApiRequest(string method) : this(method, new Dictionary<string, object>()) {}

        /// <summary>
        /// Defaults to GET, the enum's first member, when never set.
        /// </summary>
        public AfApiHttpMethod HttpMethod;

        public string Method { get; set; }
        public Dictionary<string,object> Args { get; protected set; }
        public int Id { get; set; }

        public string ToUrlArgs()
        {
            if (Args == null) { Args = new Dictionary<string, object>();}

            // "id" is set, not added, so calling ToUrlArgs twice on one request, or passing an "id"
            // arg, sends the request's Id.
            Args["id"] = Id.ToString();

            List<string> stringsList = new List<string>();

            // Every value is turned into text with ToString and percent-escaped, so a value "a b"
            // is sent as a%20b; a null value throws.
            foreach (string key in Args.Keys) {
                stringsList.Add(string.Format("{0}={1}", key, System.Uri.EscapeDataString(Args[key].ToString())));
            }

            return string.Join("&", stringsList.ToArray());
        }

        /// <summary>
        /// Starts at a random value from 0 to 9999 (the upper bound is exclusive) and is shared by
        /// all requests.
        /// </summary>
        private static int lastId = Random.Range(0,10000);

        /// <summary>
        /// Builds a JSON object whose first member is "id"; for Id 7 and one int arg n=3 it returns
        /// {"id":7,"n":3}. Only ints, strings, JsonData and string, int, float or double arrays are
        /// written. Values of any other type are left out, and a null value throws.
        /// </summary>
        public string ToPOST()
        {
            string result = "{";

            List<string> stringsList = new List<string> { string.Format("\"id\":{0}", Id) };
             foreach (string key in Args.Keys) {
                    if (Args[key].GetType() == typeof(int)) stringsList.Add(string.Format("\"{0}\":{1}", key, Args[key]));
                    // String values are written as JSON strings, so a quote or backslash in them is
                    // escaped.
                    if (Args[key].GetType() == typeof(string)) stringsList.Add(string.Format("\"{0}\":{1}", key, new LitJson.JsonData((string)Args[key]).ToJson()));
                    if (Args[key].GetType() == typeof(string[]) ||
                        Args[key].GetType() == typeof(int[]) ||
                        Args[key].GetType() == typeof(float[]) ||
                        Args[key].GetType() == typeof(double[])) stringsList.Add(string.Format("\"{0}\":{1}", key, LitJson.JsonMapper.ToJson(Args[key])));
                     if (Args[key].GetType() == typeof(LitJson.JsonData)) {
                      	stringsList.Add(string.Format("\"{0}\":{1}", key, ((LitJson.JsonData)Args[key]).ToJson()));
                    }
                }
            result += string.Join(",", stringsList.ToArray());
            result += "}";
            return result;
        }

        /// <summary>
        /// Ignores par and returns only the id member, e.g. {"id":7}; the doubled closing brace in
        /// the format string is an escaped "}".
        /// </summary>
        public string ToPOST(string par) {
            string result = "{";
                result += string.Format("\"id\":{0}}}", Id);
            Debug.Log(" RESULT = " + result);
            return result;
        }
    }

    public class AfApiResponse {
        /// <summary>
        /// A body-only response is treated as status 200.
        /// </summary>
        public AfApiResponse(string text) {
            Result = new AfApiResult(text);
            StatusCode = 200;
        }
        /// <summary>
        /// Result stays null here, so handlers must check StatusCode before reading it.
        /// </summary>
        public AfApiResponse(int code){
            StatusCode = code;
        }
        public AfApiResponse(int code, string text)
        {
            StatusCode = code;
            Result = new AfApiResult(text);
        }

        public int Id { get; protected set; }
        public AfApiResult Result { get; protected set; }
        public string Error { get; protected set; }
        public int StatusCode { get; protected set; }

        public class AfApiResult
        {
            public AfApiResult(string result)
            {
                Result = result;
            }

            public string Result { get; protected set; }

            private  LitJson.JsonData _toJson;
            /// <summary>
            /// Parses Result on the first call and caches the JsonData. A parse error propagates,
            /// and since nothing is cached, the next call parses again.
            /// </summary>
            public LitJson.JsonData ToJson()
            {
                if (_toJson == null) {
                    _toJson = LitJson.JsonMapper.ToObject(Result);
                }
                return _toJson;
            }
        }
    }
    /// <summary>
    /// Sends one request, polls isDone once per frame, then raises OnAfApiResponse once for this
    /// request.
    /// </summary>
    IEnumerator _send(AfApiRequest apirequest)
    {
        string url = host;
        HTTP.Request webrequest;
        if (apirequest.HttpMethod == AfApiRequest.AfApiHttpMethod.GET) {
            url = host + "?" + apirequest.ToUrlArgs();
            Debug.LogError("GET url = " + url);
            webrequest = new HTTP.Request("GET", url);
        }
        else{
            url =  hostPost;
            webrequest = new HTTP.Request("POST", url);
            webrequest.Text = apirequest.ToPOST();
        }
        webrequest.Send();
        while (!webrequest.isDone) {
            yield return null;
        }

        // Any exception from the transfer becomes a 500 response with no body.
        if (webrequest.exception == null) {
            	HTTP.Response webresponse = webrequest.response;
            AfApiResponse apiresponse;
            // 200 and 201 keep the body; any other status, such as 404, yields a response with
            // only that code.
            switch(webresponse.status) {
                case 200:
                case 201:
                    apiresponse = new AfApiResponse(webresponse.Text);
                    break;
                default:
                    apiresponse = new AfApiResponse(webresponse.status);
                    break;
            }
            OnAfApiResponse(apiresponse);
        }
        else {
            AfApiResponse apiresponse = new AfApiResponse(500);
            OnAfApiResponse(apiresponse);
        }
    }
    /// <summary>
    /// Uses the request's current HttpMethod and returns its Id at once; the reply arrives later
    /// through OnAfApiResponse.
    /// </summary>
    public int Send(AfApiRequest apirequest)
    {
        StartCoroutine(_send(apirequest));
        return apirequest.Id;
    }

    /// <summary>
    /// Strings other than "GET" or "POST" leave HttpMethod unchanged.
    /// </summary>
    public int Send(AfApiRequest apirequest, string method)
    {
        switch (method) {
            case "GET": {
                apirequest.HttpMethod = AfApiRequest.AfApiHttpMethod.GET;
                break;
            }
            case "POST": {
                apirequest.HttpMethod = AfApiRequest.AfApiHttpMethod.POST;
                break;
            }
        }
        StartCoroutine(_send(apirequest));
        return apirequest.Id;
    }

    /// <summary>
    /// Starts an asynchronous JSON POST to host, then starts PostWP8 to wait on the main thread for
    /// the callbacks.
    /// </summary>
    private void WebRequest()
    {
        HttpWebRequest request = (HttpWebRequest)System.Net.WebRequest.Create(host);
        request.ContentType = "application/json";
        request.Method = "POST";

        request.BeginGetRequestStream(new System.AsyncCallback(GetRequestStreamCallback), request);

        isPostProcess = true;
        StartCoroutine("PostWP8");
    }

    /// <summary>
    /// Runs when BeginGetRequestStream completes. It writes wp8Request as UTF-8 JSON and closes the
    /// stream, and only then asks for the response.
    /// </summary>
    private void GetRequestStreamCallback(System.IAsyncResult ar)
    {
        HttpWebRequest request = (HttpWebRequest)ar.AsyncState;

        Stream postStream = request.EndGetRequestStream(ar);
        byte[] byteArray = Encoding.UTF8.GetBytes(wp8Request.ToPOST());
        postStream.Write(byteArray, 0, byteArray.Length);
        postStream.Close();

        request.BeginGetResponse(new System.AsyncCallback(GetRequestCallback), request);
    }

    /// <summary>
    /// The finally block clears isPostProcess whether EndGetResponse succeeds or throws a
    /// WebException, so PostWP8 stops waiting in both cases; a null wp8Response then means failure.
    /// </summary>
    private void GetRequestCallback(System.IAsyncResult result)
    {
        HttpWebRequest request = result.AsyncState as HttpWebRequest;
        if (request != null)
        {
            try
            {
                HttpWebResponse response = (HttpWebResponse)request.EndGetResponse(result);
                Debug.Log("OK!");
                wp8Response = response;
            }
            catch (WebException ex)
            {
                Debug.Log("WebException: " + ex.Message);
                wp8Response = null;
            }
            finally {
                isPostProcess = false;
            }
        }
    }

    /// <summary>
    /// Waits for the callbacks, then reads the body on the main thread and classifies it like
    /// _send. 200 and 201 carry the text, other codes carry only the status, and no response at all
    /// becomes 500.
    /// </summary>
    IEnumerator PostWP8()
    {

        while (isPostProcess) {
            yield return null;
        }
        if (wp8Response!=null) {
            using (StreamReader reader = new StreamReader(wp8Response.GetResponseStream()))
            {
                string result = reader.ReadToEnd();
                Debug.Log(result);
                AfApiResponse apiresponse;
                switch(wp8Response.StatusCode) {
                    case HttpStatusCode.OK:
                    case HttpStatusCode.Created:
                        apiresponse = new AfApiResponse(result);
                        break;
                    default:
                        apiresponse = new AfApiResponse((int)wp8Response.StatusCode);
                        break;
                }
                OnAfApiResponse(apiresponse);
            }
        }
        else{
            AfApiResponse apiresponse = new AfApiResponse(500);
            OnAfApiResponse(apiresponse);
        }
    }

    /// <summary>
    /// Shortcut for a request with no arguments, sent with the default HttpMethod.
    /// </summary>
    public int Send(string method)
    {
        return Send(new AfApiRequest(method));
    }

    void Start() {

    }

    void Update() {

    }

}
