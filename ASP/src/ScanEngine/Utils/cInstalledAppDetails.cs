/*
 * Collects installed-program entries from the registry Uninstall keys into a list of name,
 * version, product-ID and install-path records, then renders that list as an XML fragment string.
 * GetInstalledProducts creates the list and has GetAddRemoveEntries fill it. GetAddRemoveEntries
 * reads both registry views on x64 and only one otherwise, strips digits from display names and
 * skips names already listed. GenerateAddRemoveLogXML takes the resulting list and builds a
 * PRODUCTS wrapper around one PRODUCT element per entry. Errors are written to the global log
 * rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using ScanEngine;
using System.Xml;
using System.Text.RegularExpressions;


namespace ScanEngine.Utils
{
    public class cInstalledAppDetails
    {
        /// <summary>
        /// Returns the filled list, or whatever part was added before a failure. Errors are logged,
        /// not thrown, so callers get a list, possibly empty, rather than an exception.
        /// </summary>
        public List<cInstalledProduct> GetInstalledProducts()
        {
            List<cInstalledProduct> lstAddRemove = null;

            try
            {
                lstAddRemove = new List<cInstalledProduct>();
                GetAddRemoveEntries(lstAddRemove);

            }
            catch (Exception ex)
            {
                cGlobal.glfgLoggingMain.WriteToFile(String.Format("{0} getAddRemovedetails Error: {1}", this, ex.Message));
            }
            return lstAddRemove;
        }

       

        void GetAddRemoveEntries(List<cInstalledProduct> lstAddRemove)
        {
            try
            {
                RegistryKey[] AddRemoveReg;

                // On x64 the 64-bit view is opened first and the default view second. Because
                // duplicates are skipped, an entry present in both views is taken from the 64-bit
                // key.
                if (ScanEngine.Core.cWin32APIs.GetPlatform() == ScanEngine.Core.cEnums.Platform.X64)
                {
                    AddRemoveReg = new RegistryKey[]
                    {
                        RegistryOperation._openSubKey(Registry.LocalMachine,@"Software\Microsoft\Windows\CurrentVersion\Uninstall",false,RegistryOperation.RegWow64Options.KEY_WOW64_64KEY),
                        Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall")
                    };
                }
                else
                {
                    AddRemoveReg = new RegistryKey[]
                    {
                        Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall")
                    };
                }

                // Every run of digits is removed from display names. For example, "Tool 2.5
                // Update" becomes "Tool . Update", so entries that differ only by numbers collapse
                // into one.
                Regex IdPattern = new Regex("[0-9]+");

                for (int i = 0; i < AddRemoveReg.Length; i++)
                {
                    // Disposes each root key after its subkeys are read. A null key would throw
                    // here, and the outer catch would end the scan for any keys not yet read.
                    using (RegistryKey currentKey = AddRemoveReg[i])
                    {
                        foreach (string subKeyName in currentKey.GetSubKeyNames())
                        {
                            using (RegistryKey subKey = currentKey.OpenSubKey(subKeyName))
                            {
                                try
                                {
                                    // Missing values default to an empty string. Entries with no
                                    // DisplayName are skipped entirely.
                                    string name = subKey.GetValue("DisplayName", string.Empty).ToString();
                                    string productId = subKey.GetValue("ProductID", string.Empty).ToString();
                                    string installLocation = subKey.GetValue("InstallLocation", string.Empty).ToString();
                                    if (!string.IsNullOrEmpty(name))
                                    {
                                        name = IdPattern.Replace(name, "");
                                        // The first check skips any name already listed, compared
                                        // trimmed and case-insensitively, so the first entry seen
                                        // for a name is kept.
                                        if ((lstAddRemove.Where(x => x.Name.Trim().ToLower() == name.Trim().ToLower()).Count() == 0) && (lstAddRemove.Find(x => x.Name.ToLower() == name.ToLower() && x.Vendor.ToLower() == productId.ToLower()) == null))
                                        {
                                            // The ProductID value is stored in Vendor. The version
                                            // is read only for entries that are actually added.
                                            lstAddRemove.Add(new cInstalledProduct
                                            {
                                                Name = name,
                                                Vendor = productId,
                                                Version = subKey.GetValue("DisplayVersion", string.Empty).ToString(),
                                                InstalledPath = installLocation
                                            });
                                        }

                                    }
                                }
                                catch (Exception)
                                {
                                    // A failing subkey, for example one that cannot be opened, is
                                    // skipped so the remaining entries are still read.
                                    continue;
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                cGlobal.glfgLoggingMain.WriteToFile(String.Format("{0} getAddRemovedetails Error: {1}", this, ex.Message));
            }
        }

        /// <summary>
        /// The XmlDocument is used only to create nodes. Each node's OuterXml is appended as text,
        /// so InnerText escapes special characters in names and paths.
        /// </summary>
        public string GenerateAddRemoveLogXML(List<cInstalledProduct> lstAddRemove)
        {
            string strAddRemove = string.Empty;
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                strAddRemove += "<PRODUCTS>";
                foreach (cInstalledProduct product in lstAddRemove)
                {
                    XmlNode node = xmlDoc.CreateNode(XmlNodeType.Element, "PRODUCT", null);
                    XmlNode NameNode = xmlDoc.CreateNode(XmlNodeType.Element, "NAME", null);
                    NameNode.InnerText = product.Name;
                    node.AppendChild(NameNode);

                    XmlNode VersionNode = xmlDoc.CreateNode(XmlNodeType.Element, "VERSION", null);
                    VersionNode.InnerText = product.Version;
                    node.AppendChild(VersionNode);

                    XmlNode VendorNode = xmlDoc.CreateNode(XmlNodeType.Element, "VENDOR", null);
                    VendorNode.InnerText = product.Vendor;
                    node.AppendChild(VendorNode);

                    XmlNode InstallationFolderNode = xmlDoc.CreateNode(XmlNodeType.Element, "INSTALLEDFOLDER", null);
                    InstallationFolderNode.InnerText = product.InstalledPath;
                    node.AppendChild(InstallationFolderNode);

                    // The fragment is built by string concatenation, once per product, inside a
                    // single PRODUCTS root.
                    strAddRemove += node.OuterXml;
                }
                strAddRemove += "</PRODUCTS>";
            }
            catch (Exception e)
            {
                // After a failure, the string built so far is returned and may lack the closing
                // PRODUCTS tag. A null list fails at the loop and returns only the opening tag.
                cGlobal.glfgLoggingMain.WriteToFile("GenerateAddRemoveLogXML Error:" + e.Message);
            }
            // This only clears the local parameter. The caller's list is unchanged.
            lstAddRemove = null;
            return strAddRemove;
        }
    }

    /// <summary>
    /// Plain data holder filled by GetAddRemoveEntries. Vendor holds the registry ProductID value,
    /// not a publisher name.
    /// </summary>
    public class cInstalledProduct
    {
        private string _name;
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        private string _version;
        public string Version
        {
            get
            {
                return _version;
            }
            set
            {
                _version = value;
            }
        }

        private string _vendor;
        public string Vendor
        {
            get
            {
                return _vendor;
            }
            set
            {
                _vendor = value;
            }
        }

        private string _installedPath;
        public string InstalledPath
        {
            get
            {
                return _installedPath;
            }
            set
            {
                _installedPath = value;
            }
        }
    }
}
