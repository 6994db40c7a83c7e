// Stand-in for the feedback service that receives the uninstall survey (ServiceAPI.Submit).
// It listens where App.config's ServiceAPI address points, or at the address given as the first
// argument, and prints the fields of each posted survey. It stores nothing.
using System;
using System.IO;
using System.Net;
using System.Text;

namespace FeedbackServer
{
    class Program
    {
        static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://localhost:8085/feedback/";
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("Feedback server listening on " + prefix);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                Console.WriteLine($"{DateTime.Now:u} {context.Request.HttpMethod} {context.Request.Url.AbsolutePath}");
                // The form body is key=value pairs joined by '&'; the answer keeps its own '&' as %26.
                foreach (string field in body.Split('&'))
                {
                    int equals = field.IndexOf('=');
                    string key = equals < 0 ? field : field.Substring(0, equals);
                    string value = equals < 0 ? "" : field.Substring(equals + 1);
                    Console.WriteLine($"  {key}: {value.Replace("%26", " & ")}");
                }
                byte[] reply = Encoding.UTF8.GetBytes("OK");
                context.Response.StatusCode = 200;
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            }
        }
    }
}
