/*
 * Sends JSON-RPC POST requests and signed GET requests through the HTTP library, waits for them in
 * coroutines, and reports every outcome through three events: HTTP errors with a numeric code,
 * JSON-RPC error objects, and successful response data. A single timer, advanced in Update only
 * while activeTimeRequest is set, limits how long each request may wait. currentRequestCount and
 * retryCount are reset by the public entry points and then grow across restarts, so they cap the
 * attempts for one call. A device identifier built from hashed system info and, where available,
 * the Android id, and an MD5 hex helper are also provided.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using HTTP;

/// <summary>
/// Carries a JSON error payload; the message-only constructor leaves JsonData null.
/// </summary>
public class AfJsonRpcException : Exception
{
    private JsonData data;
    public AfJsonRpcException(string message)
        : base(message)
    {

    }

    public AfJsonRpcException(JsonData data)
        : base(string.Empty)
    {
        this.data = data;
    }
    public JsonData JsonData
    {
        get { return data; }
    }
}

public class AFJsonRpc : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance draws from one id sequence; the first read picks a random value
    /// from 1 to 999.
    /// </summary>
    private static long? id;
    private static string deviceUID = null;

    /// <summary>
    /// Set only by the POST path; GET requests leave it unchanged.
    /// </summary>
    private bool busy = false;
    private int currentRequestCount = 0;
    private float counterTimeRequest = 0;
    private bool activeTimeRequest = false;
    private int retryCount = 0;

    /// <summary>
    /// Element type is AFJsonRpcRequest; entries are added and removed by callers.
    /// </summary>
    public Queue<AFJsonRpcRequest> requestQueue = new Queue<AFJsonRpcRequest>();

    /// <summary>
    /// Maximum number of attempts for one call, counting the first: with 5, the fifth failed
    /// attempt reports the error instead of retrying.
    /// </summary>
    public int requestCount = 5;

    public delegate void DUniWebHttpError(int statusCode, Exception error);
    public delegate void DUniWebJsonRpcResponse(JsonData data);

    public event DUniWebHttpError OnHttpError;
    public event DUniWebJsonRpcResponse OnJsonRpcError;
    public event DUniWebJsonRpcResponse OnJsonRpcResponse;

    private string responseResult = string.Empty;
    private string exceptionResult = string.Empty;

    public long? Id
    {
        get
        {
            return id ?? (id = UnityEngine.Random.Range(1, 1000));
        }
        set
        {
            id = value;
        }
    }

    public bool Busy
    {
        get { return busy; }
    }

    public static string DeviceUID
    {
        get
        {
            // Computed once and cached for the rest of the process.
            return deviceUID ?? (deviceUID = GenerateDeviceUID() );
        }
    }

    private static string GenerateDeviceUID()
    {
        // The base is an MD5 of the device identifier, model and name; the Android id is appended
        // after a colon, and if any of the Android calls throws, the hash alone is returned.
        string uid = GetMD5(SystemInfo.deviceUniqueIdentifier + SystemInfo.deviceModel + SystemInfo.deviceName);
        try
        {
            string android_id = string.Empty;
            AndroidJavaClass UP = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = UP.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");

            AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
            android_id = secure.CallStatic<string>("getString", contentResolver, "android_id");
            Debug.LogError(android_id);
            uid += ":" + android_id;
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
        return uid;
    }

	// Update is called once per frame
	void Update ()
    {
        // The timer runs only while a request is waiting; the request coroutines reset it to zero
        // before and after each wait.
        if (activeTimeRequest)
        {
            counterTimeRequest += Time.deltaTime;
        }
	}
    
    string getJsonRpcRequest(string method, params object[] args)
    {
        // Example: method "login", args ("a", 1) and Id 7 produce
        // {"jsonrpc":"2.0","method":"login","params":["a",1],"id":7}, and Id then becomes 8.
        string request = "{"+string.Format(@"
""jsonrpc"" : ""2.0"",
""method"" : ""{0}"",
""params"" : {1},
""id"" : {2}
", method, JsonMapper.ToJson(args), this.Id) + "}";
         Id++;
        Debug.LogError(request);
        return request;
    }

    #region Web phone
    public void WebRequest(string host, string jsonRequest)
    {
        // Both counters are reset here so the attempt limits apply to this call alone, not to
        // earlier ones.
        currentRequestCount = 0;
        retryCount = 0;
        this.StartCoroutine(webRequest(host, jsonRequest));
    }

    IEnumerator webRequest(string host, string json)
    {
        try
        {
            return _webRequest(host, json);
        }
        catch (AfJsonRpcException rpcExp)
        {
            Debug.LogError("JSON Exception found");
            retryCount++;
            // retryCount carries over between restarts, so the fifth failure raises the error
            // events instead of starting again.
            if (retryCount < 5)
            {
                this.StartCoroutine(webRequest(host, json));
            }
            else
            {
                this.OnJsonRpcError(rpcExp.JsonData);
            }
        }
        catch (Exception exp)
        {
            Debug.LogError("System Exception found:" + exp.Message);
            retryCount++;
            if (retryCount < 5)
            {
                this.StartCoroutine(webRequest(host, json));
            }
            else
            {
                this.OnHttpError(10000, exp);
                // A synthetic error object with id -1 gives OnJsonRpcError listeners the same
                // shape as a server error.
                JsonData errorObject = JsonMapper.ToObject("{ \"error\": \"httperror\", \"id\": -1, \"result\": \"\" }");
                this.OnJsonRpcError(errorObject);
            }
        }
        return null;
    }

    /// <summary>
    /// Posts the JSON body with a JSON content type, then waits until the request finishes or the
    /// timeout runs out. A failure during send reports 10002 and ends without retrying.
    /// </summary>
    IEnumerator _webRequest(string host, string jsonRequest)
    {
        busy = true;
        currentRequestCount++;
        HTTP.Request request;
        try
        {
            request = new HTTP.Request("POST", host);
            request.Text = jsonRequest;
            request.AddHeader("Content-Type", "application/json");
            request.Send();
        }
        catch (Exception exp)
        {
            Debug.Log("Web Request Exception: \n" + exp.Message);
            busy = false;
            this.OnHttpError(10002, exp);
            yield break;
        }
        // SendTimeout is in milliseconds; for example, 15000 gives a 15 second wait.
        float maxTimeout = MainSettings.SendTimeout / 1000f;
        activeTimeRequest = true;
        counterTimeRequest = 0;
        while (!request.isDone && counterTimeRequest < maxTimeout)
        {
            yield return null;
        }
        activeTimeRequest = false;
        counterTimeRequest = 0;
        busy = false;
        
        // The request is still unfinished only when the wait ended by time, and this case is
        // reported as 12345 with no retry.
        if (!request.isDone)
        {
            this.OnHttpError(12345,null);
            Debug.LogError("TimeOut!!!");
            yield break;
        }
        if (request.exception != null)
        {
            // A transport error restarts through webRequest while the attempt count is under
            // requestCount; the count is not reset, so with requestCount 5 there are at most five
            // attempts.
            if (currentRequestCount < this.requestCount)
            {
                this.StartCoroutine(webRequest(host, jsonRequest));
            }
            else
            {
                this.OnHttpError(10001, request.exception);
            }
        }
        else
        {
            Response response = request.response;
            // Any status above 299 is reported with that status, and the body is not parsed.
            if (response.status > 299)
            {
                this.OnHttpError(response.status,null);
            }
            else
            {
                JsonData data = null;
                try
                {
                    data = JsonMapper.ToObject(response.Text);
                   
                    string error = null;
                    // If looking up "error" throws, error stays null and the data is treated as a
                    // successful response.
                    try
                    {
                       error = data["error"].ToJson();
                       Debug.LogError(error);
                    }
                    catch
                    {
                    }
                    if (error != null)
                    {
                        this.OnJsonRpcError(data);
                    }
                    else
                    {
                        this.OnJsonRpcResponse(data);
                    }
                   
                }
                catch (Exception exp)
                {
                    // A body that is not valid JSON reports 10000 and also sends the synthetic
                    // error object.
                    this.OnHttpError(10000, exp);
                    JsonData errorObject = JsonMapper.ToObject("{ \"error\": \"httperror\", \"id\": -1, \"result\": \"\" }");
                    this.OnJsonRpcError(errorObject);
                    yield break;
                }

            }
        }
    }
    #endregion

    /// <summary>
    /// Example: requestFormat "uid={0}&amp;lvl={1}" with args ("x", 3) gives the query
    /// "uid=x&amp;lvl=3", which FormUrl then signs.
    /// </summary>
    public void GetHost(string nameServer, string requestFormat,params object[] args)
    {
        currentRequestCount = 0;
        retryCount = 0;
        string url = FormUrl(nameServer, string.Format(requestFormat,args));
        StartCoroutine(GetRequest(url));
    }

    /// <summary>
    /// Follows the POST flow but never touches busy, reports a send failure as 11111, and restarts
    /// itself directly on transport errors, under the same requestCount limit.
    /// </summary>
    IEnumerator GetRequest(string urlUpdate)
    {
        currentRequestCount++;
        HTTP.Request request;
        try
        {
            request = new HTTP.Request("GET", urlUpdate);
            request.Send();
        }
        catch (Exception exp)
        {
            Debug.LogError(exp.Message);
            this.OnHttpError(11111, exp);
            yield break;
        }
        float maxTimeout = MainSettings.SendTimeout / 1000f;
        activeTimeRequest = true;
        counterTimeRequest = 0;
        while (!request.isDone && counterTimeRequest < maxTimeout)
        {
            yield return null;
        }
        activeTimeRequest = false;
        counterTimeRequest = 0;

        if (!request.isDone)
        {
            this.OnHttpError(12345, null);
            Debug.LogError("TimeOut!!!");
            yield break;
        }
        if (request.exception != null)
        {
            if (currentRequestCount < this.requestCount)
            {
                this.StartCoroutine(GetRequest(urlUpdate));
            }
            else
            {
                this.OnHttpError(10001, request.exception);
            }
        }
        else
        {
            JsonData data = null;
            try
            {
                data = JsonMapper.ToObject(request.response.Text);
            }
            catch (Exception exp)
            {
                Debug.LogError(request.response.Text + "\n" + exp.Message);
                this.OnJsonRpcError(JsonMapper.ToObject("{ \"error\": \"httperror\", \"id\": -1, \"result\": \"\" }"));
                yield break;
            }
            // Only a parsed, non-null result reaches OnJsonRpcResponse.
            if (data != null)
            {
                this.OnJsonRpcResponse(data);
            }
        }
    }

    /// <summary>
    /// Uses HttpWebRequest with an asynchronous callback that sets responseResult or
    /// exceptionResult, and polls those fields each frame. It has its own fixed 10 second limit
    /// instead of MainSettings.SendTimeout.
    /// </summary>
    IEnumerator GetRequestWP8(string urlUpdate)
    {
        // Both fields are cleared first so that results from an earlier request cannot end the
        // wait at once.
        responseResult = null;
        exceptionResult = null;
        float timeoutLimit = 10;
       
        System.Net.HttpWebRequest request =(System.Net.HttpWebRequest) System.Net.WebRequest.Create(urlUpdate);
        request.BeginGetResponse(new System.AsyncCallback(GetRequestCallback), request);
        while (responseResult == null && exceptionResult == null)
        {
            yield return null;
           
            // The limit is checked after each yielded frame; running out sets exceptionResult,
            // which ends the loop and is reported as 11111.
            if ((timeoutLimit -= Time.deltaTime) < 0)
            {
                exceptionResult = "Exception timeout responce";
            }
        }

        if (responseResult == null)
        {
            OnHttpError(11111, new SystemException(exceptionResult));
        }
        else
        {
            JsonData data = JsonMapper.ToObject(responseResult);
            this.OnJsonRpcResponse(data);
        }
    }
    /// <summary>
    /// Reads the whole response body into responseResult; only WebException is caught and turned
    /// into exceptionResult.
    /// </summary>
    void GetRequestCallback(System.IAsyncResult result)
    {
        System.Net.HttpWebRequest request = result.AsyncState as System.Net.HttpWebRequest;
        if (request != null)
        {
            try
            {
                System.Net.WebResponse response = request.EndGetResponse(result);

                UnityEngine.Debug.Log ("OK!");
                using (StreamReader streamReader = new StreamReader(response.GetResponseStream()))
                {
                    string resultString = streamReader.ReadToEnd();
                    UnityEngine.Debug.Log(resultString);
                    responseResult = resultString;
                }

            }
            catch (System.Net.WebException ex)
            {
                UnityEngine.Debug.Log("FAIL!");
                exceptionResult = ex.Message;
                
            }
        }
    }

    /// <summary>
    /// Appends the query unchanged with a sig parameter: the MD5 of the parameters sorted and
    /// joined with no separator, followed by the salt. Example: "b=2&amp;a=1" is signed over
    /// "a=1b=2" plus Salt, while the URL keeps "?b=2&amp;a=1&amp;sig=...".
    /// </summary>
    string FormUrl(string serverName,string request)
    {
        StringBuilder urlUpdate = new StringBuilder(MainSettings.HostHTTP + serverName+'?');
        string[] args = request.Split('&');
        Array.Sort(args);
        
        urlUpdate.Append(request + "&sig=");
        urlUpdate.Append(AFJsonRpc.GetMD5(string.Join(string.Empty, args) + MainSettings.Salt));
        return urlUpdate.ToString();
    }

    public static string GetMD5(string text)
    {
        MD5 hash = MD5.Create();
        //берется исходная строка
        byte[] dataBytes = System.Text.Encoding.Default.GetBytes(text);	
        //вычисляется хеш, возвращается как массив байт
        byte[] result = hash.ComputeHash(dataBytes);	
        // Each byte becomes two lowercase hex digits, for example 0x0A becomes "0a", so the result
        // is 32 characters long.
        StringBuilder md5 = new StringBuilder();
        for(int i = 0;i<result.Length;i++)
        {
            //кодируем в шеснадцатеричную с/с и преобразуем в строку.
            md5.Append(result[i].ToString("x2")); 
        } 
        return md5.ToString();	
    }
    
    /// <summary>
    /// Holds a method name, its arguments and a Tid as a plain data item for requestQueue.
    /// </summary>
    public class AFJsonRpcRequest
    {

        public AFJsonRpcRequest () 
        {

        }

        public string Method { get; set; }

        public object[] Args { get; set; }

        public int Tid { get; set; }

        public void SetArgs(params object[] args)
        { 
            this.Args = args;
        }
    }
}
