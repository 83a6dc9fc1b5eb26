/*
 * Builds XML reports about scans, activation, false positives and submitted samples, and sends
 * them to a remote web service through a cAspManager proxy held on Program. Each public send
 * method follows the same path: refresh the proxy's network proxy and timeout, build an XML
 * envelope, HTML-encode it, pass it through cStringCompression.Compress, and call the service only
 * when cWin32APIs.IsInternetConnected reports a connection. The log uploads are asynchronous, and
 * their outcome is only logged by the matching Completed handler; the false-positive, sample and
 * feedback calls are synchronous and return the service's answer. Shared header fields come from
 * cGlobal through CreateCommonXMLTags or CreateXml. Exceptions are caught, logged through
 * CUtils.WriteToFile and reported through the sErrors out parameter.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using System.Web;
using System.Text.RegularExpressions;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Globalization;
using ScanEngine.Utils;
using static ScanEngine.Utils.OSInfo;
using ScanEngine;
using ASP;

namespace ScanEngine.Core   
{
    /// <summary>
    /// Sends reports to the web service and builds their XML payloads; holds no state other than
    /// its CUtils helper.
    /// </summary>
    public class cServiceManager
    {
        /// <summary>
        /// Used for the log path and for writing error messages to the local log file.
        /// </summary>
        CUtils m_ScanEngineUtils;

        public cServiceManager()
        {
            m_ScanEngineUtils = new CUtils();
        }

        #region LogViaWebService

        /// <summary>
        /// Loads a saved scan log, appends the optional startup manager, BHO and installed-apps
        /// logs, wraps it all with CreateXml and starts an async upload. The return value is true
        /// once the async call has been issued, not when the server accepts it. On any exception it
        /// returns false and sErrors holds the exception message.
        /// </summary>
        public bool SendLogViaWebService(string sXMLFileName, out string sErrors,
            bool bScanAborted,string BHOLogDetials,string SMLogDetails, string AddRemoveXMLLog)
        {
            bool bResult = false;
            sErrors = string.Empty;

            try
            {

                // Raised for the whole method and cleared in the finally block; because the upload
                // is async, the flag drops as soon as the call is queued, not when it completes.
                cGlobal.IsHomeClientRunning = true;

                // The proxy is shared on Program and created lazily. GetLogXmlIP_SLCompleted is
                // attached only when this method creates the instance, so if another method
                // created it first, this handler is not subscribed.
                if (Program.oAspManager == null)
                {
                    Program.oAspManager = new
                            ASP.AspManager.cAspManager();
                    Program.oAspManager.GetLogXmlIP_SLCompleted
                        += new ASP.AspManager.GetLogXmlIP_SLCompletedEventHandler(GetLogXmlIP_SLCompleted);

                }

                // Proxy settings and timeout are reapplied on every call, so changes to the
                // settings take effect without recreating the shared instance.
                Program.oAspManager.Proxy = cGlobal.oScanSettings.LoadProxySettings();
                Program.oAspManager.Timeout = cGlobal.nServiceCallTimeout;

                string UncompressedXML = string.Empty;
                string sIP = string.Empty;

                {
                    string FileToProcess = sXMLFileName;
                    // A bare name with no backslash is resolved against the user's log folder. For
                    // example, "LastScan" becomes "<log path>\LastScan", and the next step turns
                    // it into "<log path>\LastScan.xml".
                    if (!FileToProcess.Contains("\\"))
                    {
                        FileToProcess = System.IO.Path.Combine(
                            m_ScanEngineUtils.getUserAppDataLogPath(), sXMLFileName);
                    }

                    if (string.IsNullOrEmpty(System.IO.Path.GetExtension(FileToProcess)))
                    {
                        FileToProcess += ".xml";
                    }


                    UncompressedXML = string.Empty;
                    XmlDocument oDoc = new XmlDocument();
                    // A missing or malformed file throws here; the outer catch logs it, sets
                    // sErrors and returns false.
                    oDoc.Load(FileToProcess);
                    // Only the root element's markup is kept, so the file's XML declaration is not
                    // carried into the payload.
                    UncompressedXML = oDoc.DocumentElement.OuterXml;

                    string sLogResult = string.Empty;
                    string sLicenseKey = cGlobal.cRegDetails.Key;

                    // Each optional log is added only when its cGlobal switch is on and text was
                    // supplied. It is concatenated as raw text after the root element, so the
                    // result is a fragment with several top-level nodes, and CreateXml later
                    // inserts it unescaped.
                    if (cGlobal.bIncludeStartupManagerLog && !string.IsNullOrEmpty(SMLogDetails))
                    {
                        try
                        {
                            string RemovedLogDetails = string.Empty;
                            // Removes every caret that is directly followed by a newline. For
                            // example, "<A/>^\n<B/>" becomes "<A/><B/>". A failure here is logged
                            // and only this log is skipped.
                            RemovedLogDetails = System.Text.RegularExpressions.Regex.Replace(
                                SMLogDetails, "\\^\n", "");

                            RemovedLogDetails = RemovedLogDetails.Trim();

                            UncompressedXML = UncompressedXML + RemovedLogDetails;
                        }
                        catch (Exception ex)
                        {
                            m_ScanEngineUtils.WriteToFile(
                                string.Format("{0} : Error while adding SMLogDetails to XML : {1} ",
                                ToString(), ex.ToString()));
                        }
                    }

                    if (cGlobal.bSendBHOLog && !string.IsNullOrEmpty(BHOLogDetials))
                    {
                        try
                        {
                            // Same caret-newline cleanup as the startup manager log; a failure
                            // skips only the BHO text.
                            string RemovedVolatileDetails = System.Text.RegularExpressions.Regex.Replace(
                            BHOLogDetials, "\\^\n", "");

                            RemovedVolatileDetails = RemovedVolatileDetails.Trim();

                            UncompressedXML = UncompressedXML + RemovedVolatileDetails;
                        }
                        catch (Exception ex)
                        {
                            m_ScanEngineUtils.WriteToFile(
                                string.Format("{0} : Error while adding BHOLogDetials to XML : {1} ",
                                ToString(), ex.ToString()));
                        }
                    }

                    if (cGlobal.bIncludeInstalledAppsLog && !string.IsNullOrEmpty(AddRemoveXMLLog))
                    {
                        try
                        {
                            // Same cleanup for the installed-applications log, again skipped alone
                            // on failure.
                            string RemovedAddRemoveDetails = System.Text.RegularExpressions.Regex.Replace(
                            AddRemoveXMLLog, "\\^\n", "");
                            RemovedAddRemoveDetails = RemovedAddRemoveDetails.Trim();
                            UncompressedXML = UncompressedXML + RemovedAddRemoveDetails;
                        }
                        catch (Exception ex)
                        {
                            m_ScanEngineUtils.WriteToFile(
                                string.Format("{0} : Error while adding AddRemoveXMLLog to XML : {1} ",
                                ToString(), ex.ToString()));
                        }
                    }


                    // CreateXml wraps the fragment in the ScanLogDetails envelope. HtmlEncode then
                    // escapes the angle brackets, ampersands and quotes so the markup travels as
                    // text before it is compressed.
                    string CompressedXML = HttpUtility.HtmlEncode(CreateXml(
                    UncompressedXML, bScanAborted));

                    // When offline, nothing is sent, bResult stays false and sErrors stays empty.
                    if (cWin32APIs.IsInternetConnected())
                    {
                        // The trial flag is the inverse of IsRegistered. sIP and sErrors are both
                        // still empty strings at this point.
                        Program.oAspManager.GetLogXmlIP_SLAsync(
                            ScanEngine.Utils.cStringCompression.Compress(CompressedXML),
                            sLicenseKey, !cGlobal.cRegDetails.IsRegistered, sIP,
                            cGlobal.FOyRAXHNDu, sErrors);
                        bResult = true;
                    }
                }

            }
            catch (WebException ex)
            {
                m_ScanEngineUtils.WriteToFile(string.Format("{0} : Error while SendLogViaWebService : {1} ",
                     ToString(), ex.ToString()));
                sErrors = ex.Message;

            }
            catch (Exception ex)
            {
                m_ScanEngineUtils.WriteToFile(string.Format("{0} : Error while SendLogViaWebService : {1} ",
                     ToString(), ex.ToString()));
                sErrors = ex.Message;

            }
            finally
            {
                cGlobal.IsHomeClientRunning = false;
            }
            return bResult;
        }

        /// <summary>
        /// Runs when the async log upload finishes and writes the service's error text to the local
        /// log whenever the call returns false.
        /// </summary>
        private void GetLogXmlIP_SLCompleted(object sender, ASP.AspManager.GetLogXmlIP_SLCompletedEventArgs e)
        {
            try
            {
                if (e.Result == false)
                {
                    m_ScanEngineUtils.WriteToFile(string.Format("{0} : Error while GetLogXmlIP_SLCompleted : {1} ",
                        this, e.sError));
                }

            }
            catch (Exception ex)
            {
                m_ScanEngineUtils.WriteToFile(string.Format("{0} : Error while GetLogXmlIP_SLCompleted : {1} ",
                    this, ex.Message));


            }
        }

        private void GetLogXmlIPCompleted(object sender, ASP.AspManager.GetLogXmlIPCompletedEventArgs e)
        {
            try
            {
                if (e.Result == false)
                {
                    m_ScanEngineUtils.WriteToFile(string.Format("{0} : Error while GetLogXmlIPCompleted : {1} ",
                        this, e.sError));
                }

            }
            catch (Exception ex)
            {
                m_ScanEngineUtils.WriteToFile(string.Format("{0} : Error while GetLogXmlIP_SLCompleted : {1} ",
                    this, ex.Message));


            }
        }

        #endregion

        #region Send Activation Details
        /// <summary>
        /// Builds the activation XML and starts an async upload of it. bResult is not assigned
        /// after it is initialised, so the method returns false on every path; a caller can only
        /// detect failure through a non-empty sErrors.
        /// </summary>
        public bool SendActiviationDetails(out string sErrors)
        {
            bool bResult = false;
            sErrors = string.Empty;

            try
            {

                if (Program.oAspManager == null)
                {
                    // As in the other send methods, GetActivationDetailsCompleted is attached only
                    // when this method is the one that creates the shared proxy.
                    Program.oAspManager = new ASP.AspManager.cAspManager();
                    Program.oAspManager.GetActivationDetailsCompleted +=
                        new ASP.AspManager.GetActivationDetailsCompletedEventHandler(GetActivationDetailsCompleted);

                }

                Program.oAspManager.Proxy = cGlobal.oScanSettings.LoadProxySettings();
                Program.oAspManager.Timeout = cGlobal.nServiceCallTimeout;

                string HardwareHash = string.Empty; ;
                HardwareHash = m_ScanEngineUtils.GetSystemInfo;
                string LicenseKey = cGlobal.cRegDetails.Key;




                // If building the XML fails, CreateActivationDetailsXml returns an empty string,
                // and that empty string is still compressed and sent.
                string UncompressedXML = CreateActivationDetailsXml();

                if (cWin32APIs.IsInternetConnected())
                {
                    // Unlike the log upload, this payload is compressed without first being
                    // HTML-encoded.
                    Program.oAspManager.GetActivationDetailsAsync(
                        ScanEngine.Utils.cStringCompression.Compress(UncompressedXML),
                        LicenseKey, cGlobal.FOyRAXHNDu, sErrors);
                }


            }
            catch (WebException ex)
            {
                m_ScanEngineUtils.WriteToFile(string.Format("{0} : Error while SendActiviationDetails : {1} ",
                     ToString(), ex.ToString()));
                sErrors = ex.Message;

            }
            catch (Exception ex)
            {
                m_ScanEngineUtils.WriteToFile(string.Format("{0} : Error while SendActiviationDetails : {1} ",
                     ToString(), ex.ToString()));
                sErrors = ex.Message;

            }
            return bResult;
        }

        /// <summary>
        /// Logs the server's error text when the activation upload reports failure.
        /// </summary>
        private void GetActivationDetailsCompleted(object sender, ASP.AspManager.GetActivationDetailsCompletedEventArgs e)
        {
            try
            {
                if (e.Result == false)
                {
                    m_ScanEngineUtils.WriteToFile(string.Format("{0} : Error while GetActivationDetailsCompleted : {1} ",
                        this, e.sError));
                }
               

            }
            catch (Exception ex)
            {
                m_ScanEngineUtils.WriteToFile(string.Format("{0} : Error while GetActivationDetailsCompleted : {1} ",
                    this, ex.Message));


            }
        }


        #endregion

        #region Report False Positives
        /// <summary>
        /// Reports one found item as a false positive, together with the user's email and
        /// description, and waits for the service's answer. The result is the service's boolean; it
        /// is false when offline or when an exception occurs.
        /// </summary>
        public bool ReportFalsePositives(cFoundItems oItemToReport,
            string sEmailAddress, string sDesc, out string sErrors)
        {
            bool bResult = false;
            sErrors = string.Empty;
            try
            {

                if (Program.oAspManager == null)
                {
                    Program.oAspManager = new ASP.AspManager.cAspManager();
                    Program.oAspManager.ReportFalsePostiveCompleted
                        += new ASP.AspManager.ReportFalsePostiveCompletedEventHandler(ReportFalsePostiveCompleted);

                }

                Program.oAspManager.Proxy = cGlobal.oScanSettings.LoadProxySettings();
                Program.oAspManager.Timeout = cGlobal.nServiceCallTimeout;

                string HardwareHash = string.Empty;
                string IPAddress = string.Empty;
                string sLicenseKey = cGlobal.cRegDetails.Key;

                // If building the XML fails it returns an empty string, and that empty string is
                // still encoded, compressed and sent.
                string XML = CreateFalsePostiveXml(
                    oItemToReport, sEmailAddress, sDesc);

                string CompressedXML = HttpUtility.HtmlEncode(XML);
                

                if (cWin32APIs.IsInternetConnected())
                {
                    // This is a synchronous call, so this method blocks for up to
                    // nServiceCallTimeout, and sErrors receives the service's own error text.
                    bResult = Program.oAspManager.ReportFalsePostive(
                        ScanEngine.Utils.cStringCompression.Compress(CompressedXML),
                        sLicenseKey, cGlobal.FOyRAXHNDu, out sErrors);
                }



            }
            catch (WebException ex)
            {
                m_ScanEngineUtils.WriteToFile(string.Format("{0} : Error while ReportFalsePositives : {1} ",
                     ToString(), ex.ToString()));
                sErrors = ex.Message;

            }
            catch (Exception ex)
            {
                m_ScanEngineUtils.WriteToFile(string.Format("{0} : Error while ReportFalsePositives : {1} ",
                     ToString(), ex.ToString()));
                sErrors = ex.Message;

            }
            return bResult;
        }

        /// <summary>
        /// Checks e for null before reading Result and logs the server error text on failure.
        /// </summary>
        private void ReportFalsePostiveCompleted(object sender, ASP.AspManager.ReportFalsePostiveCompletedEventArgs e)
        {
            try
            {
                if (e!= null && e.Result == false)
                {
                    m_ScanEngineUtils.WriteToFile(string.Format("{0} : Error while ReportFalsePostiveCompleted : {1} ",
                        this, e.sError));
                }

            }
            catch (Exception ex)
            {
                m_ScanEngineUtils.WriteToFile(string.Format("{0} : Error while ReportFalsePostiveCompleted : {1} ",
                    this, ex.Message));


            }
        }

        #endregion

        #region Submit Samples
        /// <summary>
        /// Uploads a file's raw bytes together with a metadata XML describing it, as a synchronous
        /// call. It returns the service's result, or false when offline or when an exception
        /// occurs.
        /// </summary>
        public bool SubmitSamplesOnServer(byte[] FileInBytes, string sFileName,
            string sEmailAddress, string sDesc, out string sErrors)
        {
            bool bResult = false;
            sErrors = string.Empty;

            try
            {

                if (Program.oAspManager == null)
                {
                    Program.oAspManager = new ASP.AspManager.cAspManager();
                    Program.oAspManager.SubmitSamplesCompleted
                        += new ASP.AspManager.SubmitSamplesCompletedEventHandler(SubmitSamplesCompleted);

                }

                Program.oAspManager.Proxy = cGlobal.oScanSettings.LoadProxySettings();
                Program.oAspManager.Timeout = cGlobal.nServiceCallTimeout;

                string HardwareHash = string.Empty;
                string IPAddress = string.Empty;
                string sLicenseKey = cGlobal.cRegDetails.Key;






                // The metadata carries only the file name, email and description; the content
                // itself travels separately as FileInBytes.
                string XML = CreateSubmitSampleXml(
                    sFileName, sEmailAddress, sDesc);

                string CompressedXML = HttpUtility.HtmlEncode(XML);


                if (cWin32APIs.IsInternetConnected())
                {
                    // Blocks until the service answers or the timeout set above expires.
                    bResult = Program.oAspManager.SubmitSamples(
                        ScanEngine.Utils.cStringCompression.Compress(CompressedXML),
                        sLicenseKey, FileInBytes, sFileName, cGlobal.FOyRAXHNDu, out sErrors);
                }



            }
            catch (WebException ex)
            {
                m_ScanEngineUtils.WriteToFile(string.Format("{0} : Error while SubmitSamplesOnServer : {1} ",
                     ToString(), ex.ToString()));
                sErrors = ex.Message;

            }
            catch (Exception ex)
            {
                m_ScanEngineUtils.WriteToFile(string.Format("{0} : Error while SubmitSamplesOnServer : {1} ",
                     ToString(), ex.ToString()));
                sErrors = ex.Message;

            }
            return bResult;
        }

        private void SubmitSamplesCompleted(object sender, ASP.AspManager.SubmitSamplesCompletedEventArgs e)
        {

        }
        #endregion

        #region LogAV via WebServie

        /// <summary>
        /// Wraps already-loaded AV log content in the CreateXml envelope and starts an async
        /// upload. bResult is never set to true, so the method always returns false; errors surface
        /// only in sErrors.
        /// </summary>
        public bool Send_AV_LogViaWebService(string sXMLFileContent, out string sErrors)
        {
            bool bResult = false;
            sErrors = string.Empty;

            try
            {

                // Held only until the async call is queued, as in SendLogViaWebService.
                cGlobal.IsHomeClientRunning = true;

                if (Program.oAspManager == null)
                {
                    Program.oAspManager = new ASP.AspManager.cAspManager();
                    Program.oAspManager.GetLogAV_SLCompleted
                        += new ASP.AspManager.GetLogAV_SLCompletedEventHandler(GetLogAV_SLCompleted);

                }

                Program.oAspManager.Proxy = cGlobal.oScanSettings.LoadProxySettings();
                Program.oAspManager.Timeout = cGlobal.nServiceCallTimeout;

                string UncompressedXML = string.Empty;
                string sIP = string.Empty;

                string sLicenseKey = cGlobal.cRegDetails.Key;

                // bScanAborted takes its default of false here, so the envelope's
                // MemoryUtilizationInMB element is written as 0.
                string CompressedXML = HttpUtility.HtmlEncode(CreateXml(sXMLFileContent));

                if (cWin32APIs.IsInternetConnected())
                {
                    Program.oAspManager.GetLogAV_SLAsync(
                        ScanEngine.Utils.cStringCompression.Compress(CompressedXML),
                        sLicenseKey, !cGlobal.cRegDetails.IsRegistered, sIP,
                        cGlobal.FOyRAXHNDu, sErrors);
                }

            }
            catch (WebException ex)
            {
                m_ScanEngineUtils.WriteToFile(string.Format("{0} : Error while Send_AV_LogViaWebService : {1} ",
                     ToString(), ex.ToString()));
                sErrors = ex.Message;

            }
            catch (Exception ex)
            {
                m_ScanEngineUtils.WriteToFile(string.Format("{0} : Error while Send_AV_LogViaWebService : {1} ",
                     ToString(), ex.ToString()));
                sErrors = ex.Message;

            }
            finally
            {
                cGlobal.IsHomeClientRunning = false;
            }
            return bResult;
        }

        private void GetLogAV_SLCompleted(object sender, ASP.AspManager.GetLogAV_SLCompletedEventArgs e)
        {

        }
        #endregion

        #region Logging
        /// <summary>
        /// Writes a ScanLogDetails document: first an AntiVirus_Scan_Details header built from
        /// cGlobal and the last scan's statistics, then sInnerXml inserted raw as its sibling. If
        /// any step throws, the unwrapped sInnerXml is returned, so callers always get a string.
        /// </summary>
        private string CreateXml(string sInnerXml, bool bScanAborted = false)
        {
            try
            {
                string UncompressedXML = string.Empty;
                string sLicenseKey = cGlobal.cRegDetails.Key;

                StringWriter stringWriter = new StringWriter(new StringBuilder());
                UTF8Encoding utf8EncodingNoBOM = new UTF8Encoding(false);  // No BOM
                // The indented output is encoded as UTF-8 without a byte-order mark, so the decode
                // further down yields no leading BOM character.
                XmlWriterSettings xmlSettings = new XmlWriterSettings { Indent = true, Encoding = utf8EncodingNoBOM };

                string XMLString;

                using (MemoryStream memoryStream = new MemoryStream())
                {
                    using (XmlWriter writer = XmlWriter.Create(memoryStream, xmlSettings))
                    {
                        // Writes an XML declaration with standalone="yes".
                        writer.WriteStartDocument(true);
                        cLastScanLogDetails oscanLogDetails = cGlobal.oScanSettings.ShowLastScanLogDetails();

                        writer.WriteStartElement("ScanLogDetails");
                        writer.WriteStartElement("AntiVirus_Scan_Details");
                        // Uses a fixed month-first pattern with a 12-hour clock; the AM/PM
                        // designator still comes from the current culture.
                        writer.WriteElementString("ScanDateTime", System.DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss tt"));
                        writer.WriteElementString("LicenceKey", sLicenseKey);
                        // Written as "True" for an unregistered copy and "False" for a registered
                        // one.
                        writer.WriteElementString("IsTrialMode", (!cGlobal.cRegDetails.IsRegistered).ToString());
                        // Joins three parts as "name (arch) - OS version string", where the arch
                        // is "x64" only for the X64 platform and "x86" otherwise.
                        writer.WriteElementString("Version", string.Format("{0} ({1}) - {2}", ScanEngine.Utils.OSInfo.Name,
                            cWin32APIs.GetPlatform() == cEnums.Platform.X64 ? "x64" : "x86", Environment.OSVersion.VersionString));

                        writer.WriteElementString("iDefSQLiteVersion", cGlobal.DATABASE_VERSION.ToString());
                        writer.WriteElementString("ScanType", cGlobal.oScanOptions.ScanType.ToString());

                        writer.WriteElementString("TimeElapsed", oscanLogDetails.TimeElapsed);
                        writer.WriteElementString("TotalFilesScanned", oscanLogDetails.ObjectScanned.ToString());
                        writer.WriteElementString("TotalFilesFound", oscanLogDetails.FoundItem.ToString());

                        writer.WriteElementString("SystemLocale", CultureInfo.CurrentCulture.EnglishName);
                        // Carries the bScanAborted flag converted to a number: 1 when the scan was
                        // aborted, 0 otherwise.
                        writer.WriteElementString("MemoryUtilizationInMB", Convert.ToInt16(bScanAborted).ToString());

                        writer.WriteElementString("ApplicationName", cGlobal.GetProductNameFromDesc());
                        writer.WriteElementString("ApplicationCompanyName", cGlobal.GetCompanyName());
                        writer.WriteElementString("ApplicationVersion", cGlobal.GetApplicationVersion());

                        // When enabled, writes one SecuirtyAppInfo entry for each antivirus
                        // product that WMI reports, with its name and its UpdateState as an
                        // integer.
                        if (cGlobal.bSendSecurityCenterInfo)
                        {
                            cAntiVirusDetails oAntivirusDetails = new cAntiVirusDetails();
                            var AntiVirusInfo = oAntivirusDetails.GetWMIAntiVirus();
                            writer.WriteStartElement("SecurityCenterInfo");
                            AntiVirusInfo.ForEach(x => {
                                writer.WriteStartElement("SecuirtyAppInfo");
                                writer.WriteElementString("Name", x.AntiVirusName);
                                writer.WriteElementString("State", ((int)x.UpdateState).ToString());
                                writer.WriteEndElement();
                            });
                            writer.WriteEndElement();
                            AntiVirusInfo.Clear();
                        }



                        // Closes AntiVirus_Scan_Details before the raw content is written, so the
                        // appended logs sit beside the header inside ScanLogDetails rather than
                        // within it.
                        writer.WriteEndElement();
                        // WriteRaw performs no escaping or validation, so whatever the caller
                        // concatenated ends up in the document verbatim.
                        writer.WriteRaw(sInnerXml);
                        writer.WriteEndElement();

                        oscanLogDetails = null;
                    }

                    // The stream is read only after the writer's using block has disposed the
                    // writer, which flushes all buffered output into memoryStream.
                    XMLString = utf8EncodingNoBOM.GetString(memoryStream.ToArray());
                }
                return XMLString;
            }
            catch (Exception ex)
            {
                m_ScanEngineUtils.WriteToFile(string.Format(
                   "{0} : Error while CreateXml : {1} ",
                    this.ToString(), ex.Message));
                return sInnerXml;
            }
        }

        /// <summary>
        /// Produces an ActivationDetails document holding the common header tags and a
        /// SystemDetails summary; it returns an empty string on error.
        /// </summary>
        public string CreateActivationDetailsXml()
        {
            try
            {
                StringWriter stringWriter = new StringWriter(new StringBuilder());
                UTF8Encoding utf8EncodingNoBOM = new UTF8Encoding(false);  // No BOM

                XmlWriterSettings xmlSettings = new XmlWriterSettings { Indent = true, Encoding = utf8EncodingNoBOM };

                string XMLString = string.Empty;

                using (MemoryStream memoryStream = new MemoryStream())
                {
                    // The writer is not in a using block; Close below flushes it and ends the
                    // still-open ActivationDetails root.
                    XmlWriter writer = XmlWriter.Create(memoryStream, xmlSettings);
                    writer.WriteStartDocument(true);
                    writer.WriteStartElement("ActivationDetails");

                    writer.WriteStartElement("AntiVirus_Scan_Details");

                    CreateCommonXMLTags(ref writer);

                    // Five hardware and OS values are joined with semicolons in this order: model,
                    // processor, RAM, OS version, OS bitness.
                    writer.WriteElementString("SystemDetails", string.Format("{0};{1};{2};{3};{4}", 
                        cGlobal.GetModelNo(), cGlobal.GetProcessorName(), cGlobal.GetRam(),
                        cGlobal.GetOSVersionString(), cGlobal.GetOSBitness()));

                    writer.WriteEndElement();
                    writer.Close();

                    // Unlike the other builders, the bytes are decoded with Encoding.Default
                    // rather than the UTF-8 encoding they were written with.
                    XMLString = Encoding.Default.GetString(memoryStream.ToArray());
                }

                return XMLString;
            }
            catch (Exception ex)
            {
                m_ScanEngineUtils.WriteToFile(string.Format(
                   "{0} : Error while CreateFalsePostiveXml : {1} ",
                    this.ToString(), ex.Message));
                return String.Empty;
            }

        }

        /// <summary>
        /// Produces a ReportFalsePositive document: a header with the common tags plus the email
        /// and description, followed by a Found_Item element holding the serialized item. It
        /// returns an empty string on error.
        /// </summary>
        public string CreateFalsePostiveXml(cFoundItems oItem, string sEmailaddress, string sDescription)
        {
            try
            {
                StringWriter stringWriter = new StringWriter(new StringBuilder());
                UTF8Encoding utf8EncodingNoBOM = new UTF8Encoding(false);  // No BOM

                XmlWriterSettings xmlSettings = new XmlWriterSettings { Indent = true, Encoding = utf8EncodingNoBOM };

                string XMLString = string.Empty;

                using (MemoryStream memoryStream = new MemoryStream())
                {
                    XmlWriter writer = XmlWriter.Create(memoryStream, xmlSettings);
                    writer.WriteStartDocument(true);
                    writer.WriteStartElement("ReportFalsePositive");

                    writer.WriteStartElement("AntiVirus_Scan_Details");
                    CreateCommonXMLTags(ref writer);

                    writer.WriteElementString("MailAddress", System.Web.HttpUtility.UrlEncode(sEmailaddress));
                    writer.WriteElementString("Description", System.Web.HttpUtility.UrlEncode(sDescription));
                    writer.WriteEndElement();

                    writer.WriteStartElement("Found_Item");
                    // The serialized object is inserted without escaping; SerializeObjectToXML
                    // omits the XML declaration, so the result stays well-formed.
                    writer.WriteRaw(SerializeObjectToXML(oItem));
                    writer.WriteEndElement();

                    // Close ends the still-open ReportFalsePositive root and flushes the writer
                    // before the stream is read.
                    writer.Close();

                    XMLString = utf8EncodingNoBOM.GetString(memoryStream.ToArray());
                }

                return XMLString;
            }
            catch (Exception ex)
            {
                m_ScanEngineUtils.WriteToFile(string.Format(
                   "{0} : Error while CreateFalsePostiveXml : {1} ",
                    this.ToString(), ex.Message));
                return string.Empty;
            }
        }

        /// <summary>
        /// Produces a SubmitSample document whose header carries the common tags plus the
        /// URL-encoded email, description and file name; it returns an empty string on error.
        /// </summary>
        public string CreateSubmitSampleXml(string sFileName, string sEmailaddress, string sDescription)
        {
            try
            {
                StringWriter stringWriter = new StringWriter(new StringBuilder());
                UTF8Encoding utf8EncodingNoBOM = new UTF8Encoding(false);  // No BOM

                XmlWriterSettings xmlSettings = new XmlWriterSettings { Indent = true, Encoding = utf8EncodingNoBOM };

                string XMLString = string.Empty;

                using (MemoryStream memoryStream = new MemoryStream())
                {
                    XmlWriter writer = XmlWriter.Create(memoryStream, xmlSettings);
                    writer.WriteStartDocument(true);
                    writer.WriteStartElement("SubmitSample");

                    writer.WriteStartElement("AntiVirus_Scan_Details");
                    CreateCommonXMLTags(ref writer);

                    writer.WriteElementString("MailAddress", System.Web.HttpUtility.UrlEncode(sEmailaddress));
                    writer.WriteElementString("Description", System.Web.HttpUtility.UrlEncode(sDescription));
                    writer.WriteElementString("FileName", System.Web.HttpUtility.UrlEncode(sFileName));


                    writer.WriteEndElement();
                    // Close also ends the SubmitSample root that was left open.
                    writer.Close();

                    XMLString = utf8EncodingNoBOM.GetString(memoryStream.ToArray());
                }

                return XMLString;
            }
            catch (Exception ex)
            {
                m_ScanEngineUtils.WriteToFile(string.Format(
                   "{0} : Error while CreateSubmitSampleXml : {1} ",
                    this.ToString(), ex.Message));
                return string.Empty;
            }
        }

        /// <summary>
        /// Writes the header elements shared by the activation, false-positive and sample documents
        /// into the caller's currently open element. Errors are logged and swallowed, so the caller
        /// continues with however many elements were already written. These tags differ from
        /// CreateXml's, for example "LicenseKey" here versus "LicenceKey" there.
        /// </summary>
        public void CreateCommonXMLTags(ref XmlWriter writer)
        {
            try
            {
                string IP = string.Empty;
                string LicenseKey = cGlobal.cRegDetails.Key;


                // Formatting with the culture's DateTimeFormat uses its general pattern, so the
                // text differs from machine to machine, unlike CreateXml's fixed pattern.
                writer.WriteElementString("ScanDateTime", System.DateTime.Now.ToString(CultureInfo.CurrentCulture.DateTimeFormat));
                writer.WriteElementString("LicenseKey", LicenseKey);
                writer.WriteElementString("SystemLocale", CultureInfo.CurrentCulture.EnglishName);
                writer.WriteElementString("Version", string.Format("{0} ({1}) - {2}", ScanEngine.Utils.OSInfo.Name,
                    cWin32APIs.GetPlatform() == cEnums.Platform.X64 ? "x64" : "x86", Environment.OSVersion.VersionString));

                writer.WriteElementString("iDefSQLiteVersion", cGlobal.DATABASE_VERSION.ToString());


                writer.WriteElementString("ApplicationName", cGlobal.GetProductNameFromDesc());
                writer.WriteElementString("ApplicationCompanyName", cGlobal.GetCompanyName());
                writer.WriteElementString("ApplicationVersion", cGlobal.GetApplicationVersion());
            }
            catch (Exception ex)
            {
                m_ScanEngineUtils.WriteToFile(string.Format(
                   "{0} : Error while CreateCommonXMLTags : {1} ",
                    this.ToString(), ex.Message));
            }
        }

        #endregion

        #region Serialize-DeSerialize Object To Xml/Xml To Object
        /// <summary>
        /// Serializes any object with XmlSerializer into a compact fragment that has no declaration
        /// and no indentation. It returns null on any failure, including a null item, since GetType
        /// would then throw.
        /// </summary>
        public static string SerializeObjectToXML(Object item)
        {
            try
            {
                XmlWriterSettings xws = new XmlWriterSettings();
                xws.OmitXmlDeclaration = true;
                xws.Indent = false;

                // The serializer is built for the runtime type, so a subclass is written with its
                // own members and root name.
                XmlSerializer xs = new XmlSerializer(item.GetType());    
                
                StringWriter sw = new StringWriter();

                using (XmlWriter writer = XmlWriter.Create(sw, xws))
                {

                    XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                    // An empty prefix mapped to an empty namespace stops the serializer from
                    // adding the default xmlns:xsi and xmlns:xsd attributes to the root.
                    ns.Add("", "");

                    xs.Serialize(writer,
                        item, ns);

                    return sw.ToString();

                } //end using

            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion

        #region Feedback Notifier

        /// <summary>
        /// Sends caller-supplied feedback XML synchronously and returns the service's result.
        /// Exceptions are reported only through sErrors and are not written to the log file.
        /// </summary>
        public bool SendFeedback(string UncompressedXML, out string sErrors)
        {
            bool bResult = false;
            sErrors = string.Empty;

            try
            {

                // Uses a fresh local proxy instead of the shared Program instance, so no
                // completion handlers are involved.
                ASP.AspManager.cAspManager oAspManager = new ASP.AspManager.cAspManager();
                oAspManager.Proxy = cGlobal.oScanSettings.LoadProxySettings();
                oAspManager.Timeout = cGlobal.nServiceCallTimeout;

                string sLicenseKey = cGlobal.cRegDetails.Key;



                // The XML is compressed as given, without a wrapper or HTML encoding, and no
                // connectivity check is made first.
                bResult = oAspManager.SendFeedback(cStringCompression.Compress(UncompressedXML),
                    sLicenseKey, out sErrors);


            }
            catch (Exception ex)
            {
                sErrors = ex.Message;

            }
            return bResult;
        }
        #endregion

        #region Image File Exisits
        /// <summary>
        /// Checks whether a URL answers a HEAD request with status 200. Redirects are followed by
        /// default, so the final response's status is the one tested.
        /// </summary>
        public bool DoesImageExistRemotely(string uriToImage)
        {
            // Create runs outside the try, so a malformed or unsupported URI throws to the caller
            // instead of returning false.
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(uriToImage);
            // HEAD asks only for headers, so the image body is not downloaded.
            request.Method = "HEAD";
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    // Any success status other than 200, such as 204, yields false.
                    return response.StatusCode == HttpStatusCode.OK;
                }
            }
            catch (WebException)
            {
                // GetResponse throws WebException for error statuses such as 404 and for network
                // failures, so all of these return false.
                return false;
            }
            catch
            {
                return false;
            }
        }
        #endregion

    }
}
