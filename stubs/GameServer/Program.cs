// Stand-in for the game's server: listens on http://127.0.0.1:<port>/ (port from the first
// argument, 8080 by default), prints the "commands" form field of each POST on one line and
// answers {"success":"true"} to every request, the network check's GET included. Runs until it is
// killed.
using System;
using System.IO;
using System.Net;
using System.Text;

public static class GameServer
{
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Console.WriteLine("game server on http://127.0.0.1:" + port + "/");

        byte[] answer = Encoding.UTF8.GetBytes("{\"success\":\"true\"}");
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            HttpListenerRequest request = context.Request;
            if (request.HttpMethod == "POST")
            {
                string body;
                using (StreamReader reader = new StreamReader(request.InputStream, request.ContentEncoding ?? Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                Console.WriteLine("commands :: " + FormField(body, "commands"));
            }

            context.Response.StatusCode = 200;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = answer.Length;
            context.Response.OutputStream.Write(answer, 0, answer.Length);
            context.Response.Close();
        }
    }

    /// <summary>The URL-decoded value of one field of a form body, or empty when it is absent.</summary>
    private static string FormField(string body, string name)
    {
        foreach (string pair in body.Split('&'))
        {
            int equals = pair.IndexOf('=');
            string key = WebUtility.UrlDecode(equals < 0 ? pair : pair.Substring(0, equals));
            if (key == name)
            {
                return equals < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(equals + 1));
            }
        }
        return string.Empty;
    }
}
