using System;
using System.Net;

namespace Uninstall.Utilites.Tracing.Submit
{
    /// <summary>
    /// WebClient whose requests give up after Timeout milliseconds.
    /// </summary>
    class NetClient : WebClient
    {
        public int Timeout { get; set; } = 10000;

        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest request = base.GetWebRequest(address);
            request.Timeout = Timeout;
            return request;
        }
    }
}
