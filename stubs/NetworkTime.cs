// Stand-in for the web server whose Date header gives the time: a tiny HTTP proxy on 127.0.0.1 answering every request with now.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class NetworkTime
{
    static TcpListener listener;
    static IWebProxy previousProxy;

    public static void Start()
    {
        if (listener != null)
            return;
        listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        previousProxy = WebRequest.DefaultWebProxy;
        WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
        new Thread(Serve) { IsBackground = true }.Start(listener);
    }

    public static void Stop()
    {
        if (listener == null)
            return;
        listener.Stop();
        listener = null;
        WebRequest.DefaultWebProxy = previousProxy;
    }

    static void Serve(object state)
    {
        var server = (TcpListener)state;
        while (true)
        {
            TcpClient client;
            try { client = server.AcceptTcpClient(); }
            catch (Exception) { return; }
            try
            {
                using (client)
                {
                    var stream = client.GetStream();
                    var reader = new StreamReader(stream);
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    // Every request gets the same empty 200 reply dated with the current UTC time,
                    // whatever its method, host or path, unlike a real server.
                    var answer = "HTTP/1.1 200 OK\r\nDate: " + DateTime.UtcNow.ToString("r")
                        + "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n";
                    stream.Write(Encoding.ASCII.GetBytes(answer));
                }
            }
            catch (IOException) { }
        }
    }
}
