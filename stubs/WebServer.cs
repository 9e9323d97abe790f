// Stand-in for the game's web server (billing, leaderboard, store). Not rebuilt: the HTTP
// stand-in hands it each request in-process.
using System;
using HTTP;

public static class WebServer
{
    public static Response Answer(Request request)
    {
        throw new System.Net.WebException("Connection refused: " + request.uri.Host);
    }
}
