using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.Win32;

namespace ScanEngine.Core
{
    /// <summary>
    /// Takes ownership of files and registry keys and grants rights on keys, through the
    /// framework's access-control classes. Where the platform has no ACLs these throw, and the
    /// callers log the failure and go on.
    /// </summary>
    public class cSecurity
    {
        /// <summary>
        /// Values are the hive handles, equal to RegistryHive.
        /// </summary>
        public enum ROOT_KEY
        {
            HKEY_CLASSES_ROOT = RegistryHive.ClassesRoot,
            HKEY_CURRENT_USER = RegistryHive.CurrentUser,
            HKEY_LOCAL_MACHINE = RegistryHive.LocalMachine,
            HKEY_USERS = RegistryHive.Users,
            HKEY_CURRENT_CONFIG = RegistryHive.CurrentConfig
        }

        public enum SE_OBJECT_TYPE
        {
            SE_UNKNOWN_OBJECT_TYPE = 0,
            SE_FILE_OBJECT,
            SE_SERVICE,
            SE_PRINTER,
            SE_REGISTRY_KEY,
            SE_LMSHARE,
            SE_KERNEL_OBJECT,
            SE_WINDOW_OBJECT,
            SE_DS_OBJECT,
            SE_DS_OBJECT_ALL,
            SE_PROVIDER_DEFINED_OBJECT,
            SE_WMIGUID_OBJECT,
            SE_REGISTRY_WOW64_32KEY
        }

        public enum EXTENDED_NAME_FORMAT
        {
            NameUnknown = 0,
            NameFullyQualifiedDN = 1,
            NameSamCompatible = 2,
            NameDisplay = 3,
            NameUniqueId = 6,
            NameCanonical = 7,
            NameUserPrincipal = 8,
            NameCanonicalEx = 9,
            NameServicePrincipal = 10,
            NameDnsDomain = 12
        }

        public enum eRegistryAccess
        {
            Registry_Read = RegistryRights.ReadKey,
            Registry_Write = RegistryRights.WriteKey,
            Registry_Full_Control = RegistryRights.FullControl
        }

        public enum eAccessType
        {
            Access_Allowed = AccessControlType.Allow,
            Access_Denied = AccessControlType.Deny
        }

        public enum eInheritenceFlags
        {
            No_Inheritence = InheritanceFlags.None,
            Container_Inherit = InheritanceFlags.ContainerInherit,
            Object_Inherit = InheritanceFlags.ObjectInherit,
            Container_And_Object_Inherit = InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit
        }

        /// <summary>
        /// The logged-on user's name.
        /// </summary>
        public string UserName()
        {
            return Environment.UserName;
        }

        /// <summary>
        /// The user's name in the given form: DOMAIN\user for NameSamCompatible, the plain name for
        /// NameDisplay; null for a form that can't be had.
        /// </summary>
        public string UserName(EXTENDED_NAME_FORMAT eFormat)
        {
            switch (eFormat)
            {
                case EXTENDED_NAME_FORMAT.NameSamCompatible:
                    return Environment.UserDomainName + @"\" + Environment.UserName;
                case EXTENDED_NAME_FORMAT.NameDisplay:
                    return Environment.UserName;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Makes the current user the owner of a registry key (HIVE\key path) or of a file or
        /// folder (any other type).
        /// </summary>
        public void ChangeObjectOwnership(string sObjectName, SE_OBJECT_TYPE eObjectType)
        {
            SecurityIdentifier oOwner = WindowsIdentity.GetCurrent().User;
            if (eObjectType == SE_OBJECT_TYPE.SE_REGISTRY_KEY)
            {
                int iSlash = sObjectName.IndexOf('\\');
                ROOT_KEY eRoot = (ROOT_KEY)Enum.Parse(typeof(ROOT_KEY), sObjectName.Substring(0, iSlash));
                using (RegistryKey oKey = RegistryKey.OpenBaseKey((RegistryHive)eRoot, RegistryView.Default).OpenSubKey(sObjectName.Substring(iSlash + 1), RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.TakeOwnership))
                {
                    RegistrySecurity oSecurity = oKey.GetAccessControl(AccessControlSections.Owner);
                    oSecurity.SetOwner(oOwner);
                    oKey.SetAccessControl(oSecurity);
                }
            }
            else if (Directory.Exists(sObjectName))
            {
                DirectorySecurity oSecurity = Directory.GetAccessControl(sObjectName, AccessControlSections.Owner);
                oSecurity.SetOwner(oOwner);
                Directory.SetAccessControl(sObjectName, oSecurity);
            }
            else
            {
                FileSecurity oSecurity = File.GetAccessControl(sObjectName, AccessControlSections.Owner);
                oSecurity.SetOwner(oOwner);
                File.SetAccessControl(sObjectName, oSecurity);
            }
        }

        /// <summary>
        /// Adds a rule for the user to the key's access list.
        /// </summary>
        public void ChangeKeyPermissions(ROOT_KEY eRootKey, string sKeyPath, string sUserName, eRegistryAccess eAccess, eAccessType eType, eInheritenceFlags eInherit)
        {
            using (RegistryKey oKey = RegistryKey.OpenBaseKey((RegistryHive)eRootKey, RegistryView.Default).OpenSubKey(sKeyPath, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.ChangePermissions | RegistryRights.ReadKey))
            {
                RegistrySecurity oSecurity = oKey.GetAccessControl();
                oSecurity.AddAccessRule(new RegistryAccessRule(sUserName, (RegistryRights)eAccess, (InheritanceFlags)eInherit, PropagationFlags.None, (AccessControlType)eType));
                oKey.SetAccessControl(oSecurity);
            }
        }
    }
}
