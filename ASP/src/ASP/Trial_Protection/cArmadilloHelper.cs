/*
 * Wraps a licensing library: registration, trial days, expiry status, key installation and key
 * checks are delegated to KeyValidator calls. ActivateOnline fills an ACTIVATION_DATA block from
 * the global registration details and passes it by reference, with a hardware hash, to
 * KVO.STCheckProductGenuineness_. It then reads the key and client statuses back from the block
 * and parses them into eKeyActionToTake values. The mapping methods turn such values into expire,
 * register and message decisions. Most public methods catch exceptions, log the message and return
 * a default value instead of throwing.
 */
using System;
using System.Runtime.InteropServices;

namespace ASP.Trial_Protection
{
    public class cArmadilloHelper
    {
        /// <summary>
        /// ActivateOnline writes the same numbers 0, 1 and 2 as literals into its
        /// eServiceReturnStatus out parameter rather than using these constants.
        /// </summary>
        public const int ACTIVATION_CHECK_FAILED = 0;

        public const int ACTIVATION_CHECK_SUCCESS = 1;

        public const int ACTIVATION_VERIFICATION_IN_PROCESS = 2;

        /// <summary>
        /// Block passed by reference to the native genuineness check, so field order, types and
        /// sizes make up the binary layout, and reordering or retyping a field shifts every later
        /// field. Booleans marshal as 4-byte Win32 BOOL values. Each ByValTStr string is an inline
        /// Unicode buffer of SizeConst characters including the terminator, so a longer value is
        /// cut to SizeConst minus one characters (95 for str_RegisteredKey).
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct ACTIVATION_DATA
        {
            public IntPtr hwnd;

            [MarshalAs(UnmanagedType.Bool)]
            public bool b_forceActivationCheck;

            [MarshalAs(UnmanagedType.Bool)]
            public bool b_forceTakeAction;

            /// <summary>
            /// Narrowed to short when passed to KVO, so values above 32767 wrap in the default
            /// unchecked context.
            /// </summary>
            public int app_identifier;

            public int LanguageID;

            public int nRequestFlags;

            /// <summary>
            /// ActivateOnline tests this field again after the native call returns, so it sees
            /// whatever value the call left in the block.
            /// </summary>
            public int REGISTRATION_STATUS;

            /// <summary>
            /// ClientStatus, KeyStatus and msgid are read back after the call; ActivateOnline
            /// parses the two statuses as eKeyActionToTake and copies msgid to nMsgid.
            /// </summary>
            public int ClientStatus;

            public int KeyStatus;

            public int GetNewActivationKey;

            public int nDaysRemaining;

            public int kti;

            public int rid;

            public int msgid;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 96)]
            public string str_RegisteredKey;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string str_Version;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 96)]
            public string str_NewActivationKey;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string str_AppRegistryPath;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string str_UserActivationCode;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string str_UserEmailAddress;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string str_AppDataFolder;
        }

        /// <summary>
        /// Returns the result of KeyValidator.ST_IsRegisteredVersion2, or false when that call
        /// throws; the log text uses a different class name from the other methods.
        /// </summary>
        public bool IsRegistered()
        {
            var result = false;
            try
            {
                result = KeyValidator.ST_IsRegisteredVersion2();
            }
            catch (Exception ex)
            {
                ScanEngine.cGlobal.Logger.WriteToFile("cAppReg.IsRegistered :[" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Reads the key from the "RegisteredKey" registry value first. The call to
        /// KeyValidator.GetLastRegKey is a fallback, made only when that value is empty and
        /// IsRegistered reports true. Any exception leaves the empty string.
        /// </summary>
        public string UserKey()
        {
            var result = string.Empty;
            try
            {
                result = Convert.ToString(ScanEngine.cGlobal.GetRegistryValue("RegisteredKey"));
                if (string.IsNullOrEmpty(result) && IsRegistered())
                {
                    result = KeyValidator.GetLastRegKey();
                }
            }
            catch (Exception ex)
            {
                ScanEngine.cGlobal.Logger.WriteToFile("cArmadilloHelper.UserKey :[" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Passes through KeyValidator.ST_GetTotalAllowedTrialPeriod2 widened from int to long; an
        /// exception yields 0, which callers cannot tell apart from zero days.
        /// </summary>
        public long DaysLeft()
        {
            var result = 0;
            try
            {
                result = KeyValidator.ST_GetTotalAllowedTrialPeriod2();
            }
            catch (Exception ex)
            {
                ScanEngine.cGlobal.Logger.WriteToFile("cArmadilloHelper.DaysLeft :[" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Only the two expired statuses give true. Activation-failed, remaining statuses, any
        /// status not listed, and an exception all give false.
        /// </summary>
        public bool Expired()
        {
            var result = false;
            try
            {
                switch (KeyValidator.ST_XGetRegStatus())
                {
                    case KeyValidator.SYS_TRIAL_VERSION_STATUS.STATUS_SUBSCRIPTION_EXPIRED:
                    case KeyValidator.SYS_TRIAL_VERSION_STATUS.STATUS_EVAL_VERSION_EXPIRED:
                        result = true;
                        break;
                    case KeyValidator.SYS_TRIAL_VERSION_STATUS.STATUS_SUBSCRIPTION_ACTIVATION_FAILED:
                        result = false;
                        break;
                    case KeyValidator.SYS_TRIAL_VERSION_STATUS.STATUS_EVAL_PERIOD_REMAINING:
                    case KeyValidator.SYS_TRIAL_VERSION_STATUS.STATUS_SUBSCRIPTION_REMAINING:
                        result = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                ScanEngine.cGlobal.Logger.WriteToFile("cArmadilloHelper.GetExpireStatus :[" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Expires the current key first and then reads the registration status again; the status
        /// read afterwards is discarded here.
        /// </summary>
        public bool SetExpireKey(bool bForcefully = false)
        {
            var result = false;
            try
            {
                KeyValidator.ExpireCurrentKey(bForcefully);
                KeyValidator.ST_XGetRegStatus();
            }
            catch (Exception ex)
            {
                ScanEngine.cGlobal.Logger.WriteToFile("cArmadilloHelper.SetExpireKey :[" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// True only when KeyValidator.ST_InstallArmadilloCode2 returns a positive number; zero, a
        /// negative result or an exception give false.
        /// </summary>
        public bool InstallKey(string sName, string sKey, bool bInstallOnExit)
        {
            var result = false;
            try
            {
                result = KeyValidator.ST_InstallArmadilloCode2(sKey) > 0;
            }
            catch (Exception ex)
            {
                ScanEngine.cGlobal.Logger.WriteToFile("cArmadilloHelper.InstallKey :[" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// True only when KeyValidator.ST_VerifyArmadilloKey2 returns a positive number; zero, a
        /// negative result or an exception give false.
        /// </summary>
        public bool IsValidKey(string sName, string sKey, bool bUpdateEnvironment)
        {
            var result = false;
            try
            {
                result = KeyValidator.ST_VerifyArmadilloKey2(sKey) > 0;
            }
            catch (Exception ex)
            {
                ScanEngine.cGlobal.Logger.WriteToFile("cArmadilloHelper.IsValidKey :[" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Has no try block, so any exception from the hash or the native call reaches the caller;
        /// ActivateOnline catches it in its outer handler and returns 0. The hardware hash is
        /// logged before the call and passed alongside the struct's own fields.
        /// </summary>
        internal bool CheckProductGenuineness(ref ACTIVATION_DATA d)
        {
            var text = HHash.GetHardwareHash().ToString();
            ScanEngine.cGlobal.Logger.WriteToFile(string.Format("cArmadilloHelper.CheckProductGenuineness:[HWID:{0}]", text));
            return KVO.STCheckProductGenuineness_(ref d, (short)d.app_identifier, (short)d.LanguageID, d.str_UserEmailAddress, d.str_RegisteredKey, text.ToString(), d.str_AppRegistryPath, d.str_AppDataFolder, d.REGISTRATION_STATUS, d.b_forceActivationCheck, d.b_forceTakeAction);
        }

        /// <summary>
        /// Upper-cases the key and strips at most one of each prefix, in the order EVL, ASP, PRO.
        /// EVL removes three characters; ASP and PRO remove four, the prefix plus the character
        /// after it. Example: "evlASP-1234" becomes "EVLASP-1234", then "ASP-1234", then "1234". A
        /// key equal to a bare prefix is kept, because of the length checks. sKey must not be null,
        /// since ToUpper runs before the try.
        /// </summary>
        public string CheckAndRemovePrependedKey(string sKey)
        {
            var result = sKey.ToUpper();
            try
            {
                if (result.StartsWith("EVL") && result.Length > 3)
                {
                    result = result.Substring(3);
                }
                if (result.StartsWith("ASP") && result.Length > 4)
                {
                    result = result.Substring(4);
                }
                if (result.StartsWith("PRO") && result.Length > 4)
                {
                    result = result.Substring(4);
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// The return value and eServiceReturnStatus mostly agree. Register with an empty key gives
        /// 0 for both. A non-Register check on an install that is neither registered nor expired
        /// gives 1 for both, without going online. With no connection the method returns 0 while
        /// eServiceReturnStatus stays 2. A failed genuineness check gives 0 for both, and a passed
        /// check gives 1 for both. An exception returns 0 and leaves eServiceReturnStatus at
        /// whatever value it held.
        /// </summary>
        public int ActivateOnline(string sKey, IntPtr oHandle, int LanguageID, ScanEngine.Core.cEnums.eVerificationTime oVerificationTime, out eKeyActionToTake oKeyStatus, out int eServiceReturnStatus, out int nMsgid)
        {
            nMsgid = 0;
            oKeyStatus = eKeyActionToTake.KEY_RESERVED;
            eServiceReturnStatus = 2;
            try
            {
                if (oVerificationTime == ScanEngine.Core.cEnums.eVerificationTime.Register)
                {
                    if (string.IsNullOrEmpty(sKey))
                    {
                        ScanEngine.cGlobal.Logger.WriteToFile("Empty Key");
                        eServiceReturnStatus = 0;
                        return eServiceReturnStatus;
                    }
                }
                else if (!ScanEngine.cGlobal.cRegDetails.IsRegistered && !ScanEngine.cGlobal.cRegDetails.IsExpired)
                {
                    eServiceReturnStatus = 1;
                    return eServiceReturnStatus;
                }
                ScanEngine.cGlobal.Logger.WriteToFile("cArmadilloHelper.ActivateOnline");
                // Prefixes are stripped only after the empty-key check, so a key that is only a
                // prefix such as "EVL" passes that check and is sent unchanged.
                sKey = CheckAndRemovePrependedKey(sKey);
                var num = 0;
                if (ScanEngine.Core.cWin32APIs.IsInternetConnected())
                {
                    var b_forceActivationCheck = oVerificationTime == ScanEngine.Core.cEnums.eVerificationTime.Register;
                    ACTIVATION_DATA d;
                    d.hwnd = oHandle;
                    d.b_forceActivationCheck = b_forceActivationCheck;
                    d.b_forceTakeAction = false;
                    d.app_identifier = 13236;
                    d.LanguageID = LanguageID;
                    d.nRequestFlags = 0;
                    // Chooses REGISTERED only when the install is registered and not expired;
                    // otherwise EXPIRED wins over TRIAL_VERSION. Example: registered but expired
                    // gives EXPIRED.
                    d.REGISTRATION_STATUS = (int)((!ScanEngine.cGlobal.cRegDetails.IsRegistered || ScanEngine.cGlobal.cRegDetails.IsExpired) ? (ScanEngine.cGlobal.cRegDetails.IsExpired ? ScanEngine.Core.cEnums.eREG_STATUS.EXPIRED : ScanEngine.Core.cEnums.eREG_STATUS.TRIAL_VERSION) : ScanEngine.Core.cEnums.eREG_STATUS.REGISTERED);
                    d.ClientStatus = 0;
                    d.KeyStatus = 0;
                    d.GetNewActivationKey = 0;
                    d.nDaysRemaining = Convert.ToInt32(ScanEngine.cGlobal.cRegDetails.DaysLeft);
                    d.kti = 0;
                    d.rid = 0;
                    d.msgid = 0;
                    d.str_RegisteredKey = sKey;
                    // The version string is sent only for registered installs; trial and expired
                    // installs send an empty string.
                    d.str_Version = (ScanEngine.cGlobal.cRegDetails.IsRegistered ? ScanEngine.cGlobal.cAppVersion.ToString() : string.Empty);
                    d.str_NewActivationKey = string.Empty;
                    // Lower-cases the path and removes every "software\\" occurrence, so
                    // "SOFTWARE\\X\\Y" becomes "x\\y".
                    d.str_AppRegistryPath = ScanEngine.cGlobal.GetAppRegistryPath().ToLower().Replace("software\\", "");
                    d.str_UserActivationCode = string.Empty;
                    d.str_UserEmailAddress = string.Empty;
                    d.str_AppDataFolder = ScanEngine.cGlobal.Logger.getCommonAppDataApplicationPath();
                    if (!CheckProductGenuineness(ref d))
                    {
                        eServiceReturnStatus = 0;
                    }
                    else
                    {
                        nMsgid = d.msgid;
                        // Enum.Parse on the numeric string also accepts a number that names no
                        // member. Such a value falls through to the default branch in
                        // GetKeyErrorMessage and is treated as not-expire by IsKeyNeedToExpire.
                        oKeyStatus = (eKeyActionToTake)Enum.Parse(typeof(eKeyActionToTake), d.KeyStatus.ToString());
                        var clientStatus = (eKeyActionToTake)Enum.Parse(typeof(eKeyActionToTake), d.ClientStatus.ToString());
                        eServiceReturnStatus = 1;
                        num = 1;
                        if (oVerificationTime == ScanEngine.Core.cEnums.eVerificationTime.Register)
                        {
                            num = 1;
                        }
                        else if (d.REGISTRATION_STATUS != 0 && ScanEngine.cGlobal.cRegDetails.IsExpired && (IsKeyNeedToExpire(clientStatus) || IsKeyNeedToExpire(oKeyStatus)) && ScanEngine.cGlobal.cRegDetails.App_Activation_Status == ScanEngine.Core.cEnums.ACTIVATION_STATUS.ONLINE_ACTIVATION_NEEDED)
                        {
                            // Reporting has its own try block, so a reporting failure is only
                            // logged and the key is still expired below.
                            try
                            {
                                var reasonStr = string.Format("ClientStatus: {0}, ClientStatusExpire: {1}, KeyStatus: {2}, KeyStatusExpire: {3}", clientStatus, IsKeyNeedToExpire(clientStatus), oKeyStatus, IsKeyNeedToExpire(oKeyStatus));
                                KVO.ReportExpireCurrentKeyReason(ScanEngine.cGlobal.ProductId, reasonStr, KVO.ReportExpireCurrentKeyReasonType.StoreProductExpiryInfo);
                            }
                            catch (Exception ex)
                            {
                                ScanEngine.cGlobal.Logger.WriteToFile("cArmadilloHelper.ExpireKey :[" + ex.Message);
                            }
                            KeyValidator.ExpireCurrentKey(false);
                        }
                    }
                }
                else
                {
                    num = 0;
                }
                return num;
            }
            catch (Exception ex2)
            {
                ScanEngine.cGlobal.Logger.WriteToFile("cArmadilloHelper.ActivateOnline :[" + ex2.Message);
            }
            return 0;
        }

        /// <summary>
        /// True only for the five KEY_BAD_EXPIRE_IT variants and
        /// KEY_GOOD_BUT_DO_NOT_ALLOW_REGISTRATION. Every other value, including ones not listed,
        /// gives false.
        /// </summary>
        public bool IsKeyNeedToExpire(eKeyActionToTake nReturnStatus)
        {
            var result = false;
            try
            {
                switch (nReturnStatus)
                {
                    case eKeyActionToTake.KEY_RESERVED:
                    case eKeyActionToTake.KEY_EVERYTHING_OK:
                    case eKeyActionToTake.KEY_GOOD_CONTINUE:
                    case eKeyActionToTake.KEY_BAD_DO_NOTHING:
                    case eKeyActionToTake.KEY_BAD_ONLY_SHOW_MSG:
                    case eKeyActionToTake.KEY_BAD_ONLY_OPEN_BROWSER:
                    case eKeyActionToTake.KEY_BAD_DOWNLOAD_EXE_AND_EXEC_SILENT:
                    case eKeyActionToTake.INSTALL_A_NEW_KEY:
                    case eKeyActionToTake.SET_DEFAULT_KEY:
                    case eKeyActionToTake.GET_AND_INSTALL_A_NEW_KEY_ONBASEOF_CURRENT_KEY:
                    case eKeyActionToTake.EXTEND_KEY_EXPIRY_DAYS:
                        result = false;
                        break;
                    case eKeyActionToTake.KEY_BAD_EXPIRE_IT:
                    case eKeyActionToTake.KEY_BAD_EXPIRE_IT_SHOW_MSG:
                    case eKeyActionToTake.KEY_BAD_EXPIRE_IT_SHOW_MSG_OPEN_BROWSER:
                    case eKeyActionToTake.KEY_BAD_EXPIRE_IT_OPEN_BROWSER:
                    case eKeyActionToTake.KEY_BAD_EXPIRE_IT_DOWNLOAD_EXE_AND_EXEC_SILENT:
                    case eKeyActionToTake.KEY_GOOD_BUT_DO_NOT_ALLOW_REGISTRATION:
                        result = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                ScanEngine.cGlobal.Logger.WriteToFile("cArmadilloHelper.IsKeyNeedToExpire :[" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Starts at true, so a value not listed is allowed. Every bad status and the blocked
        /// status refuse registration, whether or not they expire the key.
        /// </summary>
        public bool IsKeyAllowedToRegister(eKeyActionToTake nReturnStatus)
        {
            var result = true;
            try
            {
                switch (nReturnStatus)
                {
                    case eKeyActionToTake.KEY_RESERVED:
                    case eKeyActionToTake.KEY_EVERYTHING_OK:
                    case eKeyActionToTake.KEY_GOOD_CONTINUE:
                    case eKeyActionToTake.INSTALL_A_NEW_KEY:
                    case eKeyActionToTake.SET_DEFAULT_KEY:
                    case eKeyActionToTake.GET_AND_INSTALL_A_NEW_KEY_ONBASEOF_CURRENT_KEY:
                    case eKeyActionToTake.EXTEND_KEY_EXPIRY_DAYS:
                        result = true;
                        break;
                    case eKeyActionToTake.KEY_BAD_EXPIRE_IT:
                    case eKeyActionToTake.KEY_BAD_DO_NOTHING:
                    case eKeyActionToTake.KEY_BAD_ONLY_SHOW_MSG:
                    case eKeyActionToTake.KEY_BAD_EXPIRE_IT_SHOW_MSG:
                    case eKeyActionToTake.KEY_BAD_EXPIRE_IT_SHOW_MSG_OPEN_BROWSER:
                    case eKeyActionToTake.KEY_BAD_ONLY_OPEN_BROWSER:
                    case eKeyActionToTake.KEY_BAD_EXPIRE_IT_OPEN_BROWSER:
                    case eKeyActionToTake.KEY_BAD_DOWNLOAD_EXE_AND_EXEC_SILENT:
                    case eKeyActionToTake.KEY_BAD_EXPIRE_IT_DOWNLOAD_EXE_AND_EXEC_SILENT:
                    case eKeyActionToTake.KEY_GOOD_BUT_DO_NOT_ALLOW_REGISTRATION:
                        result = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                ScanEngine.cGlobal.Logger.WriteToFile("IsKeyAllowedToRegister.IsKeyAllowedToRegister :[" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Differs from IsKeyAllowedToRegister only for the four bad statuses that do not expire
        /// the key, such as KEY_BAD_ONLY_SHOW_MSG: the client is still allowed here. Values not
        /// listed also default to true.
        /// </summary>
        public bool IsClientAllowedToRegister(eKeyActionToTake nReturnStatus)
        {
            var result = true;
            try
            {
                switch (nReturnStatus)
                {
                    case eKeyActionToTake.KEY_RESERVED:
                    case eKeyActionToTake.KEY_EVERYTHING_OK:
                    case eKeyActionToTake.KEY_GOOD_CONTINUE:
                    case eKeyActionToTake.INSTALL_A_NEW_KEY:
                    case eKeyActionToTake.SET_DEFAULT_KEY:
                    case eKeyActionToTake.GET_AND_INSTALL_A_NEW_KEY_ONBASEOF_CURRENT_KEY:
                    case eKeyActionToTake.EXTEND_KEY_EXPIRY_DAYS:
                        result = true;
                        break;
                    case eKeyActionToTake.KEY_BAD_DO_NOTHING:
                    case eKeyActionToTake.KEY_BAD_ONLY_SHOW_MSG:
                    case eKeyActionToTake.KEY_BAD_ONLY_OPEN_BROWSER:
                    case eKeyActionToTake.KEY_BAD_DOWNLOAD_EXE_AND_EXEC_SILENT:
                        result = true;
                        break;
                    case eKeyActionToTake.KEY_BAD_EXPIRE_IT:
                    case eKeyActionToTake.KEY_BAD_EXPIRE_IT_SHOW_MSG:
                    case eKeyActionToTake.KEY_BAD_EXPIRE_IT_SHOW_MSG_OPEN_BROWSER:
                    case eKeyActionToTake.KEY_BAD_EXPIRE_IT_OPEN_BROWSER:
                    case eKeyActionToTake.KEY_BAD_EXPIRE_IT_DOWNLOAD_EXE_AND_EXEC_SILENT:
                    case eKeyActionToTake.KEY_GOOD_BUT_DO_NOT_ALLOW_REGISTRATION:
                        result = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                ScanEngine.cGlobal.Logger.WriteToFile("cArmadilloHelper.IsClientAllowedToRegister :[" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Bad statuses share the not-valid message and the blocked status has its own message. The
        /// listed good statuses return an empty string. The default branch, which covers any other
        /// value, loads the generic activation-failed message; where default sits among the case
        /// labels does not change matching.
        /// </summary>
        public string GetKeyErrorMessage(eKeyActionToTake nReturnStatus)
        {
            var result = string.Empty;
            try
            {
                switch (nReturnStatus)
                {
                    case eKeyActionToTake.KEY_BAD_EXPIRE_IT:
                    case eKeyActionToTake.KEY_BAD_DO_NOTHING:
                    case eKeyActionToTake.KEY_BAD_ONLY_SHOW_MSG:
                    case eKeyActionToTake.KEY_BAD_EXPIRE_IT_SHOW_MSG:
                    case eKeyActionToTake.KEY_BAD_EXPIRE_IT_SHOW_MSG_OPEN_BROWSER:
                    case eKeyActionToTake.KEY_BAD_ONLY_OPEN_BROWSER:
                    case eKeyActionToTake.KEY_BAD_EXPIRE_IT_OPEN_BROWSER:
                    case eKeyActionToTake.KEY_BAD_DOWNLOAD_EXE_AND_EXEC_SILENT:
                    case eKeyActionToTake.KEY_BAD_EXPIRE_IT_DOWNLOAD_EXE_AND_EXEC_SILENT:
                        result = ScanEngine.Core.cResourceManager.LoadString("kACTIVATION_ERROR_KEY_NOT_VALID");
                        break;
                    case eKeyActionToTake.KEY_GOOD_BUT_DO_NOT_ALLOW_REGISTRATION:
                        result = ScanEngine.Core.cResourceManager.LoadString("kMSG_KEY_BLOCKED");
                        break;
                    default:
                        result = ScanEngine.Core.cResourceManager.LoadString("kACTIVATION_FAILED_MSG");
                        break;
                    case eKeyActionToTake.KEY_RESERVED:
                        break;
                    case eKeyActionToTake.KEY_EVERYTHING_OK:
                        break;
                    case eKeyActionToTake.KEY_GOOD_CONTINUE:
                        break;
                    case eKeyActionToTake.INSTALL_A_NEW_KEY:
                        break;
                    case eKeyActionToTake.SET_DEFAULT_KEY:
                        break;
                    case eKeyActionToTake.GET_AND_INSTALL_A_NEW_KEY_ONBASEOF_CURRENT_KEY:
                        break;
                    case eKeyActionToTake.EXTEND_KEY_EXPIRY_DAYS:
                        break;
                }
            }
            catch (Exception ex)
            {
                ScanEngine.cGlobal.Logger.WriteToFile("cArmadilloHelper.GetKeyErrorMessage :[" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// There is no default branch, so an unlisted message value returns the empty string, as do
        /// the three good-key values. MSG_KEY_REFUND reuses the blocked text rather than the
        /// kMSG_REFUND text used by MSG_REFUND.
        /// </summary>
        public string GetActivationMessege(ScanEngine.Core.cEnums.ACTIVATION_MESSAGES oMsg)
        {
            var result = string.Empty;
            try
            {
                switch (oMsg)
                {
                    case ScanEngine.Core.cEnums.ACTIVATION_MESSAGES.MSG_KEY_RESERVED:
                    case ScanEngine.Core.cEnums.ACTIVATION_MESSAGES.MSG_KEY_EVERYTHING_OK:
                    case ScanEngine.Core.cEnums.ACTIVATION_MESSAGES.MSG_KEY_GOOD_CONTINUE:
                        result = string.Empty;
                        break;
                    case ScanEngine.Core.cEnums.ACTIVATION_MESSAGES.MSG_KEY_PIRATED:
                        result = ScanEngine.Core.cResourceManager.LoadString("kMSG_KEY_PIRATED");
                        break;
                    case ScanEngine.Core.cEnums.ACTIVATION_MESSAGES.MSG_KEY_FALSE:
                        result = ScanEngine.Core.cResourceManager.LoadString("kACTIVATION_ERROR_KEY_NOT_VALID");
                        break;
                    case ScanEngine.Core.cEnums.ACTIVATION_MESSAGES.MSG_KEY_BLOCKED:
                        result = ScanEngine.Core.cResourceManager.LoadString("kMSG_KEY_BLOCKED");
                        break;
                    case ScanEngine.Core.cEnums.ACTIVATION_MESSAGES.MSG_KEY_REFUND:
                        result = ScanEngine.Core.cResourceManager.LoadString("kMSG_KEY_BLOCKED");
                        break;
                    case ScanEngine.Core.cEnums.ACTIVATION_MESSAGES.MSG_KEY_EXPIRED:
                        result = ScanEngine.Core.cResourceManager.LoadString("kMSG_KEY_EXPIRED");
                        break;
                    case ScanEngine.Core.cEnums.ACTIVATION_MESSAGES.MSG_KEY_LIMIT_EXCEEDED:
                        result = ScanEngine.Core.cResourceManager.LoadString("kMSG_KEY_LIMIT_EXCEEDED");
                        break;
                    case ScanEngine.Core.cEnums.ACTIVATION_MESSAGES.MSG_KEY_ALREADY_NOT_IN_DB:
                        result = ScanEngine.Core.cResourceManager.LoadString("kMSG_KEY_ALREADY_NOT_IN_DB");
                        break;
                    case ScanEngine.Core.cEnums.ACTIVATION_MESSAGES.MSG_KEY_FOUND_FOR_OTHER_PRODUCT:
                        result = ScanEngine.Core.cResourceManager.LoadString("kMSG_KEY_FOUND_FOR_OTHER_PRODUCT");
                        break;
                    case ScanEngine.Core.cEnums.ACTIVATION_MESSAGES.MSG_AUTO_EXPIRE_AFTER_TIME:
                        result = ScanEngine.Core.cResourceManager.LoadString("kMSG_AUTO_EXPIRE_AFTER_TIME");
                        break;
                    case ScanEngine.Core.cEnums.ACTIVATION_MESSAGES.MSG_REFUND:
                        result = ScanEngine.Core.cResourceManager.LoadString("kMSG_REFUND");
                        break;
                    case ScanEngine.Core.cEnums.ACTIVATION_MESSAGES.MSG_CHARGEBACK:
                        result = ScanEngine.Core.cResourceManager.LoadString("kMSG_CHARGEBACK");
                        break;
                    case ScanEngine.Core.cEnums.ACTIVATION_MESSAGES.MSG_EXCEED_DOWNLOAD:
                        result = ScanEngine.Core.cResourceManager.LoadString("kMSG_EXCEED_DOWNLOAD");
                        break;
                    case ScanEngine.Core.cEnums.ACTIVATION_MESSAGES.MSG_MISUSED:
                        result = ScanEngine.Core.cResourceManager.LoadString("kMSG_MISUSED");
                        break;
                }
            }
            catch (Exception ex)
            {
                ScanEngine.cGlobal.Logger.WriteToFile("cArmadilloHelper.GetActivationMessage :[" + ex.Message);
            }
            return result;
        }
    }
}
