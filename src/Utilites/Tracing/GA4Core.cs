/*
 * Sends analytics events to the Google Analytics 4 Measurement Protocol endpoint. The single
 * instance loads Newtonsoft.Json from an embedded resource when it is created. It then calls
 * JsonConvert.SerializeObject through reflection, so the program compiles without a Json
 * reference. CommitGA serializes a GA model and passes the text to CommitToGA4, which writes it as
 * a JSON POST body and reads the response. Errors from either step are swallowed, and only request
 * failures are traced as warnings.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;


namespace Uninstall.Utilites.Tracing
{
    class GA4Core
    {
        private static GA4Core _instance;
        /// <summary>
        /// Created on first read, so the constructor and its assembly load run during that first
        /// call.
        /// </summary>
        internal static GA4Core Instance
        {
            get
            {
                if (_instance==null)
                {
                    _instance = new GA4Core();
                }

                return _instance;
            }
         }

        /// <summary>
        /// Built once per instance from TracingService constants; measurement_id and api_secret are
        /// the query parameters the Measurement Protocol expects.
        /// </summary>
        private string url=  $"https://www.google-analytics.com/mp/collect?measurement_id={TracingService._measurementId}&api_secret={TracingService._appKey}";

        private Assembly _json;
        private GA4Core()
        {
            // GetManifestResourceStream returns null when the resource name does not match, so the
            // BinaryReader call throws and reading Instance fails.
            Stream assemblyStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Uninstall.Resource.Dll.Newtonsoft.Json.dll");
            byte[] dataBuffer;
            using (BinaryReader br = new BinaryReader(assemblyStream))
            {
                // The whole resource is read in one call, and the int cast limits its size to
                // under 2 GB.
                dataBuffer = br.ReadBytes((int)assemblyStream.Length);
            }
            _json = Assembly.Load(dataBuffer);
        }


        /// <summary>
        /// Every exception from serializing or sending is discarded here, so callers never see a
        /// failure.
        /// </summary>
        internal void CommitGA(Model.Tracing.GA model)
        {
            try
            {
                string postData = SerializeObject(model);
                CommitToGA4(postData);
            }
            catch (Exception e)
            {
               
            }

        }
        /// <summary>
        /// Returns empty when the assembly is missing, which makes CommitToGA4 skip the request.
        /// SerializeObject is static, so the _json target passed to Invoke is ignored.
        /// </summary>
        private string SerializeObject(object obj)
        {
            if (_json==null)
            {
                return  string.Empty;
            }
            object result = _json.GetType("Newtonsoft.Json.JsonConvert").GetMethod("SerializeObject", new Type[1]
            { typeof(object) }).Invoke(_json, new object[1] { obj });
            return result?.ToString();
        }
      
        private void CommitToGA4(string postData)
        {
            if (string.IsNullOrEmpty(postData))
            {
                return;
            }
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;

            request.Method = "POST";
            request.ContentType = "application/json";
            try
            {
                byte[] data = null;
                if (!string.IsNullOrEmpty(postData))
                {
                    data = Encoding.UTF8.GetBytes(postData);
                }
                if (data != null && data.Length != 0)
                {
                    using (Stream stream = request.GetRequestStream())
                    {
                        stream.Write(data, 0, data.Length);
                    }
                }
                // GetResponse throws a WebException for error status codes, so those responses go
                // to the catch and are traced instead of reaching the status check.
                HttpWebResponse response = request.GetResponse() as HttpWebResponse;
                String charset = response.CharacterSet;
                Encoding encode = Encoding.UTF8;
                if (!string.IsNullOrEmpty(charset))
                {
                    encode = System.Text.Encoding.GetEncoding(charset);
                }
                // Only success codes have their body read, and the text is discarded.
                if (response.StatusCode == HttpStatusCode.OK ||
                    response.StatusCode == HttpStatusCode.Created ||
                    response.StatusCode == HttpStatusCode.NoContent ||
                    response.StatusCode == HttpStatusCode.Accepted ||
                    response.StatusCode == HttpStatusCode.PartialContent)
                {
                    using (Stream resStream = response.GetResponseStream())
                    {
                        using (StreamReader reader = new StreamReader(resStream, encode))
                        {
                            
                            reader.ReadToEnd();
                        }
                    }
                }
                if (response!=null)
                {
                    response.Close();
                }
            }
            catch (Exception wex)
            {
                System.Diagnostics.Trace.TraceWarning($"Commit GA4 Warning:{wex}");
            }
            
        }
    }
}
