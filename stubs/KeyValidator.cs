// Stand-in for the native licence key library (KeyValidator, KVO, HHash) and its activation
// server. Own code written from the callers. It refuses every key (verify and install fail),
// never reports the program registered, reports an unregistered trial until the program expires
// it (kept in a file in the user's application data with the user strings), and every
// activation check answers failure. The hardware hash is a stable number made from this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public static class KeyValidator
{
    /// <summary>
    /// Days of trial the stand-in reports while the trial is not expired.
    /// </summary>
    private const int TRIAL_DAYS = 30;

    private const string EXPIRED = "Expired";

    public enum SYS_TRIAL_VERSION_STATUS
    {
        STATUS_EVAL_PERIOD_REMAINING = 1,
        STATUS_EVAL_VERSION_EXPIRED = 2,
        STATUS_SUBSCRIPTION_REMAINING = 3,
        STATUS_SUBSCRIPTION_EXPIRED = 4,
        STATUS_SUBSCRIPTION_ACTIVATION_FAILED = 5
    }

    public enum USERSTRINGNUMBERS
    {
        USN_REG_ERR_COUNT = 1
    }

    public static bool ST_IsRegisteredVersion2()
    {
        return false;
    }

    /// <summary>
    /// No key was ever installed.
    /// </summary>
    public static string GetLastRegKey()
    {
        return string.Empty;
    }

    public static int ST_GetTotalAllowedTrialPeriod2()
    {
        return IsExpired() ? 0 : TRIAL_DAYS;
    }

    public static SYS_TRIAL_VERSION_STATUS ST_XGetRegStatus()
    {
        return IsExpired() ? SYS_TRIAL_VERSION_STATUS.STATUS_EVAL_VERSION_EXPIRED : SYS_TRIAL_VERSION_STATUS.STATUS_EVAL_PERIOD_REMAINING;
    }

    /// <summary>
    /// Ends the trial: from then on the status reads expired with no days left.
    /// </summary>
    public static void ExpireCurrentKey(bool bForcefully)
    {
        Dictionary<string, string> dicState = LoadState();
        dicState[EXPIRED] = "1";
        SaveState(dicState);
    }

    /// <summary>
    /// Every key is refused: 0 is "not installed".
    /// </summary>
    public static int ST_InstallArmadilloCode2(string sKey)
    {
        return 0;
    }

    /// <summary>
    /// Every key is refused: 0 is "not valid".
    /// </summary>
    public static int ST_VerifyArmadilloKey2(string sKey)
    {
        return 0;
    }

    public static void SetUserString(USERSTRINGNUMBERS nNumber, string sValue)
    {
        Dictionary<string, string> dicState = LoadState();
        dicState[nNumber.ToString()] = sValue ?? string.Empty;
        SaveState(dicState);
    }

    /// <summary>
    /// The string last set under that number; empty when none was.
    /// </summary>
    public static string GetUserString(USERSTRINGNUMBERS nNumber)
    {
        string sValue;
        return LoadState().TryGetValue(nNumber.ToString(), out sValue) ? sValue : string.Empty;
    }

    private static bool IsExpired()
    {
        return LoadState().ContainsKey(EXPIRED);
    }

    private static string StatePath
    {
        get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "KeyValidator", "State.txt"); }
    }

    /// <summary>
    /// One "name=value" per line; values are kept on one line each.
    /// </summary>
    private static Dictionary<string, string> LoadState()
    {
        Dictionary<string, string> dicState = new Dictionary<string, string>();
        if (File.Exists(StatePath))
        {
            foreach (string sLine in File.ReadAllLines(StatePath))
            {
                int nEquals = sLine.IndexOf('=');
                if (nEquals > 0)
                {
                    dicState[sLine.Substring(0, nEquals)] = sLine.Substring(nEquals + 1);
                }
            }
        }
        return dicState;
    }

    private static void SaveState(Dictionary<string, string> dicState)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(StatePath));
        File.WriteAllLines(StatePath, dicState.Select(kv => kv.Key + "=" + kv.Value.Replace("\r", " ").Replace("\n", " ")));
    }
}

/// <summary>
/// The activation side of the licence library. Its server is not reachable, so every check fails.
/// </summary>
public static class KVO
{
    public enum ReportExpireCurrentKeyReasonType
    {
        StoreProductExpiryInfo = 1
    }

    /// <summary>
    /// Fails without touching the caller's activation data.
    /// </summary>
    public static bool STCheckProductGenuineness_<TActivationData>(ref TActivationData d, short nAppIdentifier, short nLanguageID, string sUserEmailAddress, string sRegisteredKey, string sHardwareHash, string sAppRegistryPath, string sAppDataFolder, int nRegistrationStatus, bool bForceActivationCheck, bool bForceTakeAction) where TActivationData : struct
    {
        return false;
    }

    /// <summary>
    /// The report cannot be delivered: false.
    /// </summary>
    public static bool ReportExpireCurrentKeyReason(int nProductId, string sReason, ReportExpireCurrentKeyReasonType nType)
    {
        return false;
    }
}

public static class HHash
{
    /// <summary>
    /// A stable, non-negative 64-bit FNV-1a hash of this machine's name and processor count.
    /// </summary>
    public static long GetHardwareHash()
    {
        ulong nHash = 14695981039346656037UL;
        foreach (char c in Environment.MachineName + "|" + Environment.ProcessorCount)
        {
            nHash = (nHash ^ c) * 1099511628211UL;
        }
        return (long)(nHash & long.MaxValue);
    }
}
