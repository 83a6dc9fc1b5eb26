// Stand-in for the servers the program talks to (the update server, the AspManager web service behind
// cServiceManager, the utility-kit catalogue, the tracking pixels). Own code: a small HTTP server on
// this machine. GET/HEAD /a/b serves the file a/b under its root folder (404 if none); every POST is
// kept as a file in PostedFolder. A SOAP post gets a SOAP response whose {Method}Result is true, the
// success value of every web method the program calls; the method name comes from the body's first
// element (or the SOAPAction header).
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace Stubs.StandInServer
{
    public class cStandInServer
    {
        private const string SOAP_ENVELOPE_NS = "http://schemas.xmlsoap.org/soap/envelope/";

        private readonly string m_RootFolder;
        private readonly int m_Port;
        private HttpListener m_Listener;
        private Thread m_Thread;
        private int m_PostCount;

        public cStandInServer(string rootFolder, int port)
        {
            m_RootFolder = Path.GetFullPath(rootFolder);
            m_Port = port;
        }

        /// <summary>
        /// Folder where every posted body is saved as NNNN_{Method}.xml (SOAP) or NNNN_{last path part}.dat.
        /// </summary>
        public string PostedFolder
        {
            get { return Path.Combine(m_RootFolder, "posted"); }
        }

        public void Start()
        {
            Directory.CreateDirectory(PostedFolder);
            m_PostCount = Directory.GetFiles(PostedFolder).Length;
            m_Listener = new HttpListener();
            m_Listener.Prefixes.Add(string.Format("http://+:{0}/", m_Port));
            m_Listener.Start();
            m_Thread = new Thread(Listen) { IsBackground = true, Name = "cStandInServer" };
            m_Thread.Start();
        }

        public void Stop()
        {
            if (m_Listener == null)
                return;
            m_Listener.Close();
            m_Thread.Join(5000);
            m_Listener = null;
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext oContext;
                try
                {
                    oContext = m_Listener.GetContext();
                }
                catch (Exception)
                {
                    return; // listener closed by Stop
                }
                try
                {
                    if (oContext.Request.HttpMethod == "POST")
                        KeepPost(oContext);
                    else
                        ServeFile(oContext);
                    oContext.Response.Close();
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("cStandInServer: " + ex.Message);
                    oContext.Response.Abort();
                }
            }
        }

        private void ServeFile(HttpListenerContext oContext)
        {
            string sRelative = Uri.UnescapeDataString(oContext.Request.Url.AbsolutePath).TrimStart('/');
            string sPath = Path.GetFullPath(Path.Combine(m_RootFolder, sRelative.Replace('/', Path.DirectorySeparatorChar)));
            if (!sPath.StartsWith(m_RootFolder, StringComparison.Ordinal) || !File.Exists(sPath))
            {
                oContext.Response.StatusCode = 404;
                return;
            }
            byte[] content = File.ReadAllBytes(sPath);
            oContext.Response.ContentLength64 = content.Length;
            if (oContext.Request.HttpMethod != "HEAD")
                oContext.Response.OutputStream.Write(content, 0, content.Length);
        }

        private void KeepPost(HttpListenerContext oContext)
        {
            byte[] body;
            using (MemoryStream oBody = new MemoryStream())
            {
                oContext.Request.InputStream.CopyTo(oBody);
                body = oBody.ToArray();
            }

            XmlElement oCall = GetSoapCall(body);
            string sSoapAction = (oContext.Request.Headers["SOAPAction"] ?? string.Empty).Trim('"');
            string sMethod = oCall != null ? oCall.LocalName
                : sSoapAction.Length > 0 ? sSoapAction.Substring(sSoapAction.LastIndexOf('/') + 1)
                : Path.GetFileName(oContext.Request.Url.AbsolutePath.TrimEnd('/'));
            bool bSoap = oCall != null || sSoapAction.Length > 0;

            int nPost = Interlocked.Increment(ref m_PostCount);
            string sFileName = string.Format("{0:D4}_{1}{2}", nPost, sMethod.Length > 0 ? sMethod : "post", bSoap ? ".xml" : ".dat");
            File.WriteAllBytes(Path.Combine(PostedFolder, sFileName), body);

            if (!bSoap)
                return;
            string sNamespace = oCall != null ? oCall.NamespaceURI
                : sSoapAction.Substring(0, sSoapAction.Length - sMethod.Length);
            string sEnvelopeNs = oCall != null ? oCall.OwnerDocument.DocumentElement.NamespaceURI : SOAP_ENVELOPE_NS;
            string sResponse = string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"{0}\">"
                + "<soap:Body><{1}Response xmlns=\"{2}\"><{1}Result>true</{1}Result></{1}Response></soap:Body></soap:Envelope>",
                sEnvelopeNs, sMethod, sNamespace);
            byte[] response = Encoding.UTF8.GetBytes(sResponse);
            oContext.Response.ContentType = sEnvelopeNs == SOAP_ENVELOPE_NS ? "text/xml; charset=utf-8" : "application/soap+xml; charset=utf-8";
            oContext.Response.ContentLength64 = response.Length;
            oContext.Response.OutputStream.Write(response, 0, response.Length);
        }

        /// <summary>
        /// The first element inside the SOAP Body, or null when the body is no SOAP envelope.
        /// </summary>
        private static XmlElement GetSoapCall(byte[] body)
        {
            XmlDocument oDoc = new XmlDocument();
            try
            {
                oDoc.Load(new MemoryStream(body));
            }
            catch (XmlException)
            {
                return null;
            }
            if (oDoc.DocumentElement == null || oDoc.DocumentElement.LocalName != "Envelope")
                return null;
            foreach (XmlNode oNode in oDoc.DocumentElement.ChildNodes)
            {
                if (oNode is XmlElement && oNode.LocalName == "Body")
                {
                    foreach (XmlNode oChild in oNode.ChildNodes)
                    {
                        if (oChild is XmlElement)
                            return (XmlElement)oChild;
                    }
                }
            }
            return null;
        }
    }
}
