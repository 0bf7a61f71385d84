// Stand-in web server: HttpListener on 127.0.0.1 and the port given, handing each request to the web
// application through Welririx.UI.Web.Host. Usage: mono Host.exe PORT [FOLDER, default src]
using System;
using System.IO;
using System.Net;
using System.Web.Hosting;
using Welririx.UI.Web;

class Program
{
    static void Main(string[] args)
    {
        string folder = Path.GetFullPath(args.Length > 1 ? args[1] : "src");
        Host host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", folder);
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
        listener.Start();
        Console.WriteLine("Serving " + folder + " on http://127.0.0.1:" + args[0] + "/");
        while (true)
        {
            // Requests are taken and served one after another on this thread, so a slow request
            // holds back the next. A real web server serves them concurrently.
            HttpListenerContext context = listener.GetContext();
            try
            {
                Serve(host, context);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
            context.Response.Close();
        }
    }

    static void Serve(Host host, HttpListenerContext context)
    {
        MemoryStream body = new MemoryStream();
        context.Request.InputStream.CopyTo(body);
        Reply reply = host.Process(context.Request.HttpMethod, context.Request.Url.AbsolutePath, context.Request.Url.Query.TrimStart('?'),
            body.ToArray(), context.Request.ContentType, context.Request.Headers["Cookie"]);

        context.Response.StatusCode = reply.Status;
        foreach (string[] header in reply.Headers)
        {
            if (header[0] != "Content-Length" && header[0] != "Transfer-Encoding")
                context.Response.AddHeader(header[0], header[1]);
        }
        context.Response.ContentLength64 = reply.Body.Length;
        context.Response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
    }
}
