// Stand-in for the game's stats server (the address in WELVEREX.Analytics.Analytics, a PHP script that is not here):
// a small HTTP server on 127.0.0.1 at a free port. Each post carries the call's JSON in the form field "c"; the
// server keeps that JSON in Received and answers {"erros":0,"session_id":"<n>"} with a new session id each time,
// the form the client reads. Start returns the address to give the client; Stop closes it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public class StatsServer
{
    private HttpListener m_Listener;
    private int m_LastSessionId;

    public readonly List<string> Received = new List<string>();

    public string Start()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();

        m_Listener = new HttpListener();
        m_Listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        m_Listener.Start();
        Task.Run(Serve);
        return "http://127.0.0.1:" + port + "/games/index.php";
    }

    public void Stop()
    {
        m_Listener.Close();
    }

    private async Task Serve()
    {
        while (m_Listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await m_Listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }

            string body;
            using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }

            string answer;
            lock (Received)
            {
                Received.Add(FormField(body, "c"));
                m_LastSessionId++;
                answer = "{\"erros\":0,\"session_id\":\"" + m_LastSessionId + "\"}";
            }

            byte[] bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    private static string FormField(string body, string name)
    {
        foreach (string pair in body.Split('&'))
        {
            int equals = pair.IndexOf('=');
            if (equals > 0 && WebUtility.UrlDecode(pair.Substring(0, equals)) == name)
            {
                return WebUtility.UrlDecode(pair.Substring(equals + 1));
            }
        }
        return null;
    }
}
