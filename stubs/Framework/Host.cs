// Stand-in for the web server (Debian's xsp4 does not start on this Mono): runs the web application in its own
// application domain and takes one request at a time, with its verb, body, content type and cookie.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace Welririx.UI.Web
{
    [Serializable]
    public class Reply
    {
        public int Status;
        public List<string[]> Headers = new List<string[]>();
        public byte[] Body;
    }

    /// <summary>Create it with ApplicationHost.CreateApplicationHost(typeof(Host), "/", folder).</summary>
    public class Host : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>Serves one request; the path "/" is the home page index.html.</summary>
        public Reply Process(string verb, string path, string query, byte[] body, string contentType, string cookie)
        {
            Request request = new Request(verb, path == "/" ? "index.html" : path.TrimStart('/'), query, body, contentType, cookie);
            HttpRuntime.ProcessRequest(request);
            request.Done.WaitOne();
            request.Reply.Body = request.Output.ToArray();
            return request.Reply;
        }

        private class Request : SimpleWorkerRequest
        {
            private readonly string m_Verb, m_ContentType, m_Cookie;
            private readonly byte[] m_Body;
            internal readonly Reply Reply = new Reply { Status = 200 };
            internal readonly MemoryStream Output = new MemoryStream();
            internal readonly ManualResetEvent Done = new ManualResetEvent(false);

            internal Request(string verb, string page, string query, byte[] body, string contentType, string cookie)
                : base(page, query, TextWriter.Null)
            {
                m_Verb = verb;
                m_Body = body ?? new byte[0];
                m_ContentType = contentType;
                m_Cookie = cookie;
            }

            public override string GetHttpVerbName()
            {
                return m_Verb;
            }

            public override byte[] GetPreloadedEntityBody()
            {
                return m_Body;
            }

            public override bool IsEntireEntityBodyIsPreloaded()
            {
                return true;
            }

            public override string GetKnownRequestHeader(int index)
            {
                // Only the cookie, content type and content length come from the caller. Every
                // other header a browser sends is lost here, whereas a real web server hands all
                // of them to the application.
                switch (index)
                {
                    case HeaderCookie: return m_Cookie;
                    case HeaderContentType: return m_ContentType;
                    case HeaderContentLength: return m_Body.Length.ToString();
                    default: return base.GetKnownRequestHeader(index);
                }
            }

            public override void SendStatus(int statusCode, string statusDescription)
            {
                // The status description is dropped and only the code reaches the Reply, unlike a
                // real server, which sends the description in its status line.
                Reply.Status = statusCode;
            }

            public override void SendKnownResponseHeader(int index, string value)
            {
                Reply.Headers.Add(new[] { GetKnownResponseHeaderName(index), value });
            }

            public override void SendUnknownResponseHeader(string name, string value)
            {
                Reply.Headers.Add(new[] { name, value });
            }

            public override void SendResponseFromMemory(byte[] data, int length)
            {
                Output.Write(data, 0, length);
            }

            public override void SendResponseFromFile(string filename, long offset, long length)
            {
                byte[] data = File.ReadAllBytes(filename);
                Output.Write(data, (int)offset, (int)(length < 0 ? data.Length - offset : length));
            }

            public override void EndOfRequest()
            {
                Done.Set();
            }
        }
    }
}
