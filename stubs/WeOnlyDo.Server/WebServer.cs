/*
 * Stand-in for the third-party WeOnlyDo.Server web server component, which no package registry
 * serves. It holds only the members the program calls. The component is licensed: this stand-in
 * accepts no licence key, so Start always fails with a LicenseException and the server never
 * listens. With no request ever served, the request, response and client objects hold only the
 * members the request handler reads and writes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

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
    }

    public class WebRequest
    {
        public string Path { get; }

        public string PageName { get; }

        public WebHeaders QueryVariables { get; }

        public WebHeaders Posted { get; }
    }

    public class WebResponse
    {
        public WebHeaders Headers { get; }

        public StatusCodes StatusCode { get; set; }

        public string Body { get; set; }
    }

    public class ServerClient
    {
        /// <summary>
        /// Clients connect only to a started server, which this stand-in never has.
        /// </summary>
        public void SendResponse()
        {
        }
    }

    public class WebRequestDoneArgs : EventArgs
    {
        public WebRequest Request { get; }

        public WebResponse Response { get; }

        public ServerClient User { get; }
    }
}
