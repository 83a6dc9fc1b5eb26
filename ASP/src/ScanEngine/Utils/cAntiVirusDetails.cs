/*
 * Gathers two kinds of security information about the local machine: the antivirus products
 * registered in the SecurityCenter WMI namespace, each marked up to date or out of date, and the
 * items listed in XML scan result logs under the common application data folder. GetWMIAntiVirus
 * picks the namespace by OS major version, queries AntiVirusProduct and maps each productState to
 * eUpdateState. getMBMDetails deserializes every log into mbamlog, merges its items into per-kind
 * lists on one cMbamDetails, lower-cases and normalises paths, drops duplicates, and removes files
 * and processes that lie inside reported folders. Both methods log exceptions through
 * CUtils.WriteToFile instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Linq;
using ScanEngine.Core;

namespace ScanEngine.Utils
{
    /// <summary>
    /// WMI utils functions.
    /// </summary>
    public class cAntiVirusDetails
    {
        /// <summary>
        /// Utils class instance.
        /// </summary>
        private CUtils m_oUtils;

        /// <summary>
        /// Only two states exist, so any productState outside the two accepted values is reported
        /// as OutOfDate rather than as unknown.
        /// </summary>
        public enum eUpdateState
        {
            OutOfDate = 0, 
            UpToDate = 1
        }

        public cAntiVirusDetails()
        {
            // This CUtils instance is used only to write exception messages from both methods.
            m_oUtils = new CUtils();
        }

        /// <summary>
        /// AntiVirus info.
        /// </summary>
        public class cAntiVirusItem
        {
            /// <summary>
            /// AntiVirus name.
            /// </summary>
            private string m_sAntiVirusName;

            /// <summary>
            /// Update state.
            /// </summary>
            private eUpdateState m_enumUpdateState;

            public string AntiVirusName
            {
                get { return m_sAntiVirusName; }
                set { m_sAntiVirusName = value; }
            }

            public eUpdateState UpdateState
            {
                get { return m_enumUpdateState; }
                set { m_enumUpdateState = value; }
            }
        }

        /// <summary>
        /// Check the update state on the anti viruses.
        /// </summary>
        /// <returns></returns>
        public List<cAntiVirusItem> GetWMIAntiVirus()
        {
            // This list is never reassigned and is returned on every path, so callers get an empty
            // list, not null, when the query fails or finds nothing.
            List<cAntiVirusItem> lsDetails = new List<cAntiVirusItem>();

            try
            {
                ConnectionOptions oOptions = new ConnectionOptions();
                oOptions.EnablePrivileges = true;

                //select impersonation to enable the remote running
                oOptions.Impersonation = System.Management.ImpersonationLevel.Impersonate;

                // The {0} placeholder is filled with Environment.MachineName below, so the scope
                // always points at the machine the process runs on.
                string sFormat = "\\\\{0}\\root\\SecurityCenter";
                // On OS major versions above 5 the products are registered in the SecurityCenter2
                // namespace.
                if (Environment.OSVersion.Version.Major > 5)
                    sFormat = "\\\\{0}\\root\\SecurityCenter2";

                //  Connect to system using ConnectionOptions object
                ManagementScope oScope = new ManagementScope(
                    String.Format(sFormat, Environment.MachineName), oOptions);

                //WMI connection to the ManagementScope
                oScope.Connect();

                //Create ObjectQuery to get the anti virus products
                ObjectQuery oQuery = new ObjectQuery("SELECT * FROM AntiVirusProduct");

                //Create the ManagementObjectSearcher object init with ManagementScope and ObjectQuery
                ManagementObjectSearcher oSearcher = new ManagementObjectSearcher(oScope, oQuery);

                //Execute the query and get the results or the collection
                ManagementObjectCollection oCollection = oSearcher.Get();
                // An empty collection skips the loop and leaves the list empty.
                if (oCollection.Count > 0)
                {
                    //WMI collection with results:
                    foreach (ManagementObject oObject in oCollection)
                    {
                        // Convert.ToInt32 turns a missing (null) productState into 0, which maps
                        // to OutOfDate.
                        int iState = Convert.ToInt32(oObject["productState"]);
                        // Only the exact values 266240 and 262144 count as UpToDate; any other
                        // value, for example 266256, gives OutOfDate.
                        eUpdateState enumUpdateState = ((iState == 266240 || iState == 262144) ? eUpdateState.UpToDate : eUpdateState.OutOfDate);

                        // One item is added per WMI object in collection order, with no merging of
                        // duplicate names; a null displayName becomes an empty string through
                        // Convert.ToString.
                        lsDetails.Add(new cAntiVirusItem()
                        {
                            AntiVirusName = Convert.ToString(oObject["displayName"]),
                            UpdateState = enumUpdateState
                        });
                    }
                }
            }
            catch (Exception e)
            {
                // Items added before the failure stay in the list that is returned after this log
                // line.
                m_oUtils.WriteToFile(String.Format("Exception:{0}, {1}", this, e.Message));
            }

            return lsDetails;
        }

        /// <summary>
        /// Return the MBAM details, if any exists.
        /// </summary>
        /// <returns></returns>
        public cMbamDetails getMBMDetails()
        {
            // Stays null when the folder is missing, and is set back to null when nothing is found
            // or any exception occurs.
            cMbamDetails details = null;
            mbamlog mbamlogFile = null;
            cFileCacheManagerNew oFileReg = null;

            try
            {
                string mbamPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Malwarebytes\MBAMService\ScanResults");

                //No logs in the mbam folder
                if (Directory.Exists(mbamPath) == false)
                    return details;

                //Create an instance
                details = new cMbamDetails();
                // All six lists must exist before the file loop, because each log is merged into
                // them with AddRange and every list is read by the steps after the loop.
                details.lsAllFolders = new List<mbamlogItemsFolder>();
                details.lsAllFile = new List<mbamlogItemsFile>();
                details.lsAllRegKeys = new List<mbamlogItemsKey>();
                details.lsAllRegValues = new List<mbamlogItemsValue>();
                details.lsAllRegValuesData = new List<mbamlogItemsData>();
                details.lsAllProcess = new List<mbamlogItemsProcess>();
                // Provides checkEnvironmentVar, used below to rewrite file, folder and process
                // paths.
                oFileReg = new cFileCacheManagerNew();

                //Loop all the files in this folder and deserialize
                foreach (string sPath in Directory.GetFiles(mbamPath, "*.xml"))
                {
                    // GetFiles without a search option reads only *.xml files directly in the
                    // folder; each file's items are appended to the same lists, so all logs are
                    // merged.
                    using (TextReader reader = new StreamReader(sPath))
                    {
                        using (XmlReader xmlReader = XmlReader.Create(reader))
                        {
                            // A new serializer is created per file; a log that does not
                            // deserialize throws into the catch, so one bad file makes the whole
                            // method return null.
                            XmlSerializer serializer = new XmlSerializer(typeof(mbamlog));
                            mbamlogFile = (mbamlog)serializer.Deserialize(xmlReader);
                            if (mbamlogFile != null && mbamlogFile.Items.Length > 0)
                            {
                                // All is used here as a loop: the lambda always returns true, so
                                // every element is visited, and elements that are not mbamlogItems
                                // are ignored.
                                mbamlogFile.Items.All(x =>
                                {
                                    if (x is mbamlogItems)
                                    {
                                        mbamlogItems oItems = x as mbamlogItems;
                                        // Any category array can be absent in an entry, so each
                                        // one is null-checked before merging.
                                        if(oItems.process != null)
                                            details.lsAllProcess.AddRange(oItems.process);

                                        if (oItems.file != null)
                                            details.lsAllFile.AddRange(oItems.file);

                                        if (oItems.folder != null)
                                            details.lsAllFolders.AddRange(oItems.folder);

                                        if (oItems.key != null)
                                            details.lsAllRegKeys.AddRange(oItems.key);

                                        if (oItems.value != null)
                                            details.lsAllRegValues.AddRange(oItems.value);

                                        if (oItems.data != null)
                                            details.lsAllRegValuesData.AddRange(oItems.data);
                                    }
                                    return true;
                                });
                            }
                        }
                    }
                }

                //Make all path on the logs as lower and simple
                //------------------------------------------------------------
                details.lsAllFile = details.lsAllFile
                .Select(x =>
                {
                    // The path is lower-cased before checkEnvironmentVar and the item is changed
                    // in place; GroupBy on path then keeps the first item read, so two entries
                    // whose paths differ only in case become one.
                    x.path = oFileReg.checkEnvironmentVar(x.path.ToLower());
                    string sHash = x.hash.ToLower();
                    return x;
                })
                .GroupBy(test => test.path)
                .Select(group => group.First()).ToList();
                //------------------------------------------------------------
                details.lsAllFolders = details.lsAllFolders
                .Select(x =>
                {
                    x.path = oFileReg.checkEnvironmentVar(x.path.ToLower());
                    // Grouping uses the path only, so among folders sharing a path the first one
                    // read is kept along with its hash.
                    x.hash = x.hash.ToLower();
                    return x;
                })
                .GroupBy(test => test.path)
                .Select(group => group.First()).ToList();
                //------------------------------------------------------------
                details.lsAllRegKeys = details.lsAllRegKeys
                .Select(x =>
                {
                    // Key paths are lower-cased and passed through cGlobal.ReplaceRegSID before
                    // deduplicating by path.
                    x.path = cGlobal.ReplaceRegSID(x.path.ToLower());
                    return x;
                })
                .GroupBy(test => test.path)
                .Select(group => group.First()).ToList();
                //------------------------------------------------------------
                details.lsAllRegValues = details.lsAllRegValues
                .Select(x =>
                {
                    // Values are duplicates only when both path and value name match, so the same
                    // value name under two keys stays twice; valuedata is lower-cased but not part
                    // of the key.
                    x.path = cGlobal.ReplaceRegSID(x.path.ToLower());
                    x.valuename = x.valuename.ToLower();
                    x.valuedata = x.valuedata.ToLower();
                    return x;
                })
                .GroupBy(test => new { test.path, test.valuename })
                .Select(group => group.First()).ToList();
                //------------------------------------------------------------
                details.lsAllRegValuesData = details.lsAllRegValuesData
                .Select(x =>
                {
                    // Data entries are duplicates only when all four lower-cased fields match.
                    x.path = cGlobal.ReplaceRegSID(x.path.ToLower());
                    x.valuename = x.valuename.ToLower();
                    x.valuedata = x.valuedata.ToLower();
                    x.baddata = x.baddata.ToLower();
                    return x;
                })
                .GroupBy(test => new { test.path, test.valuedata, test.valuename, test.baddata })
                .Select(group => group.First()).ToList();
                //------------------------------------------------------------
                details.lsAllProcess = details.lsAllProcess
                .Select(x => {
                    // Processes get the same path normalisation and path-only deduplication as
                    // files.
                    x.path = oFileReg.checkEnvironmentVar(x.path.ToLower());
                    string sHash = x.hash.ToLower();
                    return x;
                })
                .GroupBy(test => test.path)
                .Select(group => group.First()).ToList();

                //Remove files located in malware folders
                //------------------------------------------------------------
                if (details.lsAllFolders.Count > 0)
                {
                    // A file is removed when its path contains any folder path, for example folder
                    // c:\bad removes c:\bad\x.dll; Contains matches anywhere in the string, and it
                    // relies on both lists having been lower-cased and normalised above.
                    details.lsAllFile.RemoveAll(x => {
                        // All stops with false at the first folder path found in the file path,
                        // and that false is turned into true so RemoveAll drops the file.
                        if (details.lsAllFolders.All(y => { if (x.path.Contains(y.path)) return false; return true; }) == false)
                            return true;
                        return false;
                    });
                }

                //Remove processes in malware folders
                //------------------------------------------------------------
                if (details.lsAllProcess.Count > 0)
                {
                    // The guard here is on the process count; with an empty folder list All
                    // returns true for every process, so none is removed.
                    details.lsAllProcess.RemoveAll(x => {
                        if (details.lsAllFolders.All(y => { if (x.path.Contains(y.path)) return false; return true; }) == false)
                            return true;
                        return false;
                    });
                }

                //No logs? Return null then
                if (details.lsAllProcess.Count == 0 &&
                    details.lsAllFile.Count == 0 &&
                    details.lsAllFolders.Count == 0 &&
                    details.lsAllRegKeys.Count == 0 &&
                    details.lsAllRegValues.Count == 0 &&
                    details.lsAllRegValuesData.Count == 0)
                    details = null;

                // Null is returned when all six lists ended up empty, so a non-null result always
                // carries at least one item.
                return details;
            }
            catch (Exception e)
            {
                // The error is logged and not rethrown. details is set to null so that lists
                // that may be partly filled or not yet normalised are not returned.
                m_oUtils.WriteToFile(String.Format("Exception:{0}, {1}", this, e.Message));
                details = null;
            }

            // Reached only after the catch, so details is null here.
            return details;
        }
    }
}
