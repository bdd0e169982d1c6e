/*
 * Stand-in for the third-party WeOnlyDo.Server web server component, which no package registry
 * serves. It holds only the members the program calls. The component is licensed: this stand-in
 * accepts no licence key, so Start always fails with a LicenseException and the server never
 * listens. The request, response, header and client objects behind it do their real work: a
 * request splits its target into path, page name and query variables and parses a posted form;
 * a response collects a status, headers and a body; a client writes that response to its stream.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;

namespace WeOnlyDo.Server
{
    public enum StatusCodes
    {
        OK_200 = 200,
        Not_Found_404 = 404
    }

    public class WebServer
    {
        public delegate void RequestDoneDelegate(object Sender, WebRequestDoneArgs Args);

        /// <summary>
        /// Raised for each served request; a server only serves requests after a licensed Start.
        /// </summary>
#pragma warning disable CS0067
        public event RequestDoneDelegate RequestDoneEvent;
#pragma warning restore CS0067

        public string LicenseKey { get; set; }

        public int Port { get; set; }

        public bool Activated { get; private set; }

        public void Start()
        {
            // No key is valid for this stand-in, so the licence check always fails.
            throw new LicenseException(typeof(WebServer), this, "The licence key is not valid.");
        }

        public void Stop()
        {
            Activated = false;
        }
    }

    public class WebHeader
    {
        public WebHeader(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }

        public string Value { get; set; }
    }

    public class WebHeaders
    {
        private readonly List<WebHeader> items = new List<WebHeader>();

        /// <summary>
        /// The first entry with this name (case-insensitive), or null when there is none.
        /// </summary>
        public WebHeader this[string name]
        {
            get { return items.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }

        public WebHeader this[int index]
        {
            get { return items[index]; }
        }

        public int Count
        {
            get { return items.Count; }
        }

        public bool Contains(string name)
        {
            return this[name] != null;
        }

        public void Add(string name, string value)
        {
            items.Add(new WebHeader(name, value));
        }

        public void Clear()
        {
            items.Clear();
        }

        /// <summary>
        /// Parses "a=1&amp;b=2": each pair splits at its first '='; a part without '=' is a name
        /// with an empty value. Names and values are %-decoded; '+' is left as it is.
        /// </summary>
        internal static WebHeaders Parse(string text)
        {
            var headers = new WebHeaders();
            foreach (string pair in (text ?? string.Empty).Split('&'))
            {
                if (pair.Length == 0)
                    continue;
                int eq = pair.IndexOf('=');
                string name = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
                headers.Add(Uri.UnescapeDataString(name), Uri.UnescapeDataString(value));
            }
            return headers;
        }
    }

    public class WebRequest
    {
        /// <summary>
        /// A request for a target such as "/testpage?myValue=1" with an optional posted body:
        /// Path is the directory part ("/"), PageName the last segment ("testpage").
        /// </summary>
        public WebRequest(string target, string postedBody)
        {
            string pathPart = target ?? "/";
            string query = string.Empty;
            int q = pathPart.IndexOf('?');
            if (q >= 0)
            {
                query = pathPart.Substring(q + 1);
                pathPart = pathPart.Substring(0, q);
            }
            if (!pathPart.StartsWith("/", StringComparison.Ordinal))
                pathPart = "/" + pathPart;
            int slash = pathPart.LastIndexOf('/');
            Path = pathPart.Substring(0, slash + 1);
            PageName = Uri.UnescapeDataString(pathPart.Substring(slash + 1));
            QueryVariables = WebHeaders.Parse(query);
            Posted = WebHeaders.Parse(postedBody);
        }

        public string Path { get; private set; }

        public string PageName { get; private set; }

        public WebHeaders QueryVariables { get; private set; }

        public WebHeaders Posted { get; private set; }
    }

    public class WebResponse
    {
        public WebResponse()
        {
            Headers = new WebHeaders();
            StatusCode = StatusCodes.OK_200;
            Body = string.Empty;
        }

        public WebHeaders Headers { get; private set; }

        public StatusCodes StatusCode { get; set; }

        public string Body { get; set; }
    }

    public class ServerClient
    {
        private readonly Stream stream;
        private readonly WebResponse response;

        public ServerClient(Stream stream, WebResponse response)
        {
            this.stream = stream;
            this.response = response;
        }

        /// <summary>
        /// Writes the response as HTTP/1.1: status line, headers, Content-Length, then the UTF-8 body.
        /// </summary>
        public void SendResponse()
        {
            byte[] body = Encoding.UTF8.GetBytes(response.Body ?? string.Empty);
            string name = response.StatusCode.ToString();
            var head = new StringBuilder();
            head.Append("HTTP/1.1 ").Append((int)response.StatusCode).Append(' ')
                .Append(name.Substring(0, name.LastIndexOf('_')).Replace('_', ' ')).Append("\r\n");
            for (int i = 0; i < response.Headers.Count; i++)
                head.Append(response.Headers[i].Name).Append(": ").Append(response.Headers[i].Value).Append("\r\n");
            head.Append("Content-Length: ").Append(body.Length).Append("\r\n\r\n");
            byte[] headBytes = Encoding.ASCII.GetBytes(head.ToString());
            stream.Write(headBytes, 0, headBytes.Length);
            stream.Write(body, 0, body.Length);
            stream.Flush();
        }
    }

    public class WebRequestDoneArgs : EventArgs
    {
        public WebRequestDoneArgs(WebRequest request, WebResponse response, ServerClient user)
        {
            Request = request;
            Response = response;
            User = user;
        }

        public WebRequest Request { get; private set; }

        public WebResponse Response { get; private set; }

        public ServerClient User { get; private set; }
    }
}
