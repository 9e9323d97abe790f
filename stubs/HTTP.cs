// Stand-in for the HTTP library (HTTP.Request, HTTP.Response). There is no network here: Send
// hands the request, in-process, to the stand-in of the game's web server (WebServer.cs), so no
// address that the code names is ever called. The answer arrives on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HTTP
{
    public class Request
    {
        public Request(string method, string uri)
        {
            this.method = method;
            this.uri = new Uri(uri);
            headers = new Dictionary<string, string>();
        }

        public string method { get; private set; }

        public Uri uri { get; private set; }

        public Dictionary<string, string> headers { get; private set; }

        public string Text { get; set; }

        public bool isDone { get; private set; }

        public Exception exception { get; private set; }

        public Response response { get; private set; }

        public void AddHeader(string name, string value)
        {
            headers[name] = value;
        }

        public void Send()
        {
            Engine.Post(() =>
            {
                try
                {
                    response = WebServer.Answer(this);
                }
                catch (Exception e)
                {
                    exception = e;
                }
                isDone = true;
            });
        }
    }

    public class Response
    {
        public Response(int status, string text)
        {
            this.status = status;
            Text = text;
        }

        public int status { get; private set; }

        public string Text { get; private set; }
    }
}
