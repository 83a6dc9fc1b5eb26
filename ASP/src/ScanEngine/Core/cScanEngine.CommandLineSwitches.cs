/*
 * Turns one command-line argument into scan-engine state: the scan type, which scan parts run,
 * quarantine and verification actions, log, report and memory-dump output paths, and archive
 * passwords. The method returns true when the argument matches a known switch and any value it
 * carries passes validation, and false otherwise; an exception is written to the log and also ends
 * in false. Several branches read flags left by earlier calls (m_ScanType, CreateLogInFile,
 * KillPermittedQProcess, IgnoreQuarantine), so the result depends on the order in which arguments
 * are passed in. The caller's argument list is used only for its count, to refuse switches that
 * must stand alone. Besides its own fields, the method writes shared state in cGlobal,
 * cGlobal.cScanParams and LoadDatabase.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ScanEngine.Core
{
    public partial class cScanEngine
    {
        #region *** IsValidArgument ***
        /// <summary>
        /// Tests the branches in order and stops at the first whose name test matches. A match can
        /// still return false when its value is missing or invalid, or when earlier arguments
        /// conflict. Many branches set flags before they check the value, so a false result does
        /// not mean nothing was changed.
        /// </summary>
        private bool IsValidArgument(string _argument, List<string> _argumentList)
        {
            // Any exception thrown below, from path checks, file access or string work, is caught
            // at the end, logged, and turned into a false return.
            try
            {
                int valueIndex;
                string switchValue;
                // The password branches read their value from this unchanged copy, because the
                // working copy is lower-cased on the next line and would lose the password's case.
                string argumentAsGiven = _argument;

                // Switches are matched without regard to case, so any value taken from after the
                // separator (paths, process lists) is lower-cased as well. Passwords keep their case.
                _argument = _argument.ToLower();

                // When the argument begins with the string tested here, its first character is
                // replaced with another prefix, so the comparisons below see one prefix form. The
                // extra ToLower has no effect, because the argument is already lower case.
                if (_argument.IndexOf(StringDecoder.Decode(-370716931 ^ -1930687403 ^ 1696480322)) == 0)
                {
                    _argument = StringDecoder.Decode(1422572412 ^ 1423838836) + _argument.Substring(1).ToLower();
                }

                // Branches tested through IsValidParam go on to look for a value after the
                // separator, while branches tested with Equals take the argument as a whole and
                // carry no value.
                if (IsValidParam(_argument, StringDecoder.Decode(-1057532355 ^ -1059014549), StringDecoder.Decode(~-977893054 ^ 979278043)))
                #region Load Configuration
                {
                    // IndexOf finds the first separator, and Substring(valueIndex + 1) keeps
                    // everything after it. So a value that contains the separator again keeps it:
                    // name, separator, "a", separator, "b" gives a value of "a", separator, "b".
                    valueIndex = _argument.IndexOf(StringDecoder.Decode(771561922 ^ 770194666));

                    if (valueIndex != -1)
                    {
                        switchValue = _argument.Substring(valueIndex + 1);

                        // Only these two values change cGlobal.SType. Any other value, or a switch
                        // with no separator, reaches the false return below and leaves SType as it
                        // was.
                        if (switchValue == StringDecoder.Decode(unchecked(1286565217 - -693399553) ^ 1979962920))
                        {
                            cGlobal.SType = cEnums.eLoadConfiguration.BEST_SYSTEM_PERFORMANCE;

                            return true;
                        }
                        else if (switchValue == StringDecoder.Decode(-421386344 ^ -421385016))
                        {
                            cGlobal.SType = cEnums.eLoadConfiguration.BEST_APPLICATION_PERFORMANCE;
                            return true;
                        }
                    }

                    return false;
                }
                #endregion

                #region Perform Deep Scan
                else if (_argument.Equals(StringDecoder.Decode(852102032 << 6 ^ -1298855292)) ||
                         _argument.Equals(StringDecoder.Decode(-1013665321 ^ -1014800563)))
                {
                    // Deep scan turns on file logging and all three scan kinds together. If the
                    // environment variable is not set, GetEnvironmentVariable returns null, and
                    // string concatenation treats null as empty, so the path is just the suffix.
                    this.m_ScanType = cEnums.eScanType.DeepScan;
                    this.m_LogInFile = this.m_AllowMemScan = this.m_AllowRootkitScan = this.m_AllowDiskScan = true;
                    this.m_ScanPath = Environment.GetEnvironmentVariable(StringDecoder.Decode(2103547359 ^ 2104819245)) + StringDecoder.Decode(872769242 ^ 872771710);

                    // The result is whatever ValidatePath reports, and through its out parameter
                    // it also sets m_ScanInfinityLoop.
                    return cHelper.ValidatePath(this.m_ScanPath, out this.m_ScanInfinityLoop);
                }
                #endregion
                #region Perform Definition Update Only
                else if (_argument.Equals(StringDecoder.Decode(171726644 ^ 170637712)) ||
                         _argument.Equals(StringDecoder.Decode(823446777 ^ 822288981)))
                {
                    // Scan type None together with the update-only flag means no scan is
                    // requested, only the definition update.
                    this.m_ScanType = cEnums.eScanType.None;
                    this.m_UpdateDefinitionOnly = true;

                    return true;
                }
                #endregion

                #region Perform Combination of Multiple Scan
                else if (_argument.Equals(StringDecoder.Decode(1470400210 ^ 1471375468)) || _argument.Equals(StringDecoder.Decode(-127386213 ^ -125840547)))
                {
                    // The next three branches each set CustomScan and switch on one scan part.
                    // They only set flags to true and never clear the others, so combining them
                    // across arguments adds parts together. For example, the disk and memory
                    // switches together leave both m_AllowDiskScan and m_AllowMemScan true.
                    this.m_ScanType = cEnums.eScanType.CustomScan;
                    this.m_AllowDiskScan = true;

                    return true;
                }

                else if (_argument.Equals(StringDecoder.Decode(852102032 << 6 ^ -1298855208)) || _argument.Equals(StringDecoder.Decode(-127240286 ^ -1337050385 ^ 1211343789)))
                {
                    this.m_ScanType = cEnums.eScanType.CustomScan;
                    this.m_AllowRootkitScan = true;

                    return true;
                }
                else if (_argument.Equals(StringDecoder.Decode(-941800079 ^ -943019131)) || _argument.Equals(StringDecoder.Decode(-238135452 ^ -237389416)))
                {
                    this.m_ScanType = cEnums.eScanType.CustomScan;
                    this.m_AllowMemScan = true;

                    return true;
                }
                else if (_argument.Equals(StringDecoder.Decode(-127240286 ^ -1337050385 ^ 1211343455)) || _argument.Equals(StringDecoder.Decode(unchecked(-1550998325 + 1994799788) ^ 442773611)))
                {
                    // The chained assignment sets both the local and the field to CustomScan. The
                    // local is then copied into the global scan parameters, so the engine field
                    // and cGlobal.cScanParams agree.
                    cEnums.eScanType ScanType = this.m_ScanType = cEnums.eScanType.CustomScan;

                    cGlobal.cScanParams.ScanType = ScanType;
                    this.m_LogInFile = this.m_AllowMemScan = this.m_AllowRootkitScan = this.m_AllowDiskScan = true;
                    cGlobal.cScanParams.ScanCookies = cGlobal.cScanParams.ScanMemory = cGlobal.cScanParams.ScanFileSystem = cGlobal.cScanParams.ScanWindowsSettings = cGlobal.cScanParams.ScanRegistry = true;
                    // ToArray takes a snapshot of the directory list. Later changes to
                    // QuickScanDirectoryList do not reach CustomFilePathList.
                    this.CustomFilePathList = this.QuickScanDirectoryList.ToArray();

                    return true;
                }
                #endregion

                #region Perform Deep Scan on Single File
                else if (IsValidParam(_argument, StringDecoder.Decode(-1383952478 >> 5 ^ -42206391), StringDecoder.Decode(711120845 ^ 712392507)))
                {
                    // Logging is switched on in both this object and LoadDatabase before the value
                    // is checked. A switch without a value returns false but leaves logging
                    // enabled.
                    this.m_ScanType = cEnums.eScanType.SingleFileScan;
                    valueIndex = _argument.IndexOf(StringDecoder.Decode(-1428534436 >> 4 ^ -88571491));

                    this.m_LogInFile = this.LoadDatabase.AllowStoreLogInFile = true;

                    if (valueIndex != -1)
                    {
                        this.m_ScanPath = _argument.Substring(valueIndex + 1);

                        // A single target is checked with ValidateFilePath, not ValidatePath. The
                        // path has been lower-cased along with the rest of the argument.
                        return cHelper.ValidateFilePath(this.m_ScanPath, out this.m_ScanInfinityLoop);
                    }

                    return false;
                }
                #endregion
                #region Perform Deep Scan on Folder
                else if (IsValidParam(_argument, StringDecoder.Decode(unchecked(2106724764 - -2019959394) ^ -168829758), StringDecoder.Decode(-1186427794 ^ -1184931030)))
                {
                    // Folder scan uses CustomScan, not DeepScan. Only the scan type and the
                    // logging flags are set here, and no scan-part flags are changed.
                    this.m_ScanType = cEnums.eScanType.CustomScan;
                    valueIndex = _argument.IndexOf(StringDecoder.Decode(-2049222392 ^ -2050065376));

                    this.m_LogInFile = this.LoadDatabase.AllowStoreLogInFile = true;

                    if (valueIndex != -1)
                    {
                        this.m_ScanPath = _argument.Substring(valueIndex + 1);

                        return cHelper.ValidatePath(this.m_ScanPath, out this.m_ScanInfinityLoop);
                    }

                    // Without a value, the folder falls back to an environment-variable path plus
                    // a suffix, the same way deep scan builds its path.
                    this.m_ScanPath = Environment.GetEnvironmentVariable(StringDecoder.Decode(-1883532264 ^ -1884356630)) + StringDecoder.Decode(unchecked(-1160610222 + 343204730) ^ -817399960);

                    return cHelper.ValidatePath(this.m_ScanPath, out this.m_ScanInfinityLoop);
                }

                #endregion

                #region Request Quarantine Related
                else if ((_argument.Equals(StringDecoder.Decode(unchecked(-502446338 - 1737064397) ^ 2056530019)) ||
                          _argument.Equals(StringDecoder.Decode(259822052 ^ 258703032))) && this.ShowQuarantineOptions)
                {
                    // Listing the quarantine is refused when an earlier argument already chose a
                    // scan type and more than one argument was given. Otherwise the scan type is
                    // reset to None. If ShowQuarantineOptions is false, this and the other
                    // quarantine branches are skipped and the argument goes on to the remaining
                    // tests.
                    if (this.m_ScanType != cEnums.eScanType.None && _argumentList.Count > 1)
                    {
                        return false;
                    }
                    else
                    {
                        this.m_ScanType = cEnums.eScanType.None;
                        this.QuarantineList = true;

                        return true;
                    }
                }
                else if (IsValidParam(_argument, StringDecoder.Decode(852102032 << 6 ^ -1298855042), StringDecoder.Decode(-1666077320 ^ -1666825474)) && this.ShowQuarantineOptions)
                {
                    // This branch and the ignore-quarantine branch below exclude each other.
                    // Whichever arrives first sets its flag, and the other then returns false.
                    if (this.IgnoreQuarantine)
                    {
                        return false;
                    }
                    else if (this.m_ScanType != cEnums.eScanType.None && _argumentList.Count > 1)
                    {
                        return false;
                    }
                    else
                    {
                        this.m_ScanType = cEnums.eScanType.None;

                        this.KillPermittedQProcess = true;
                        // The process list is optional. Without a separator it becomes an empty
                        // string rather than null, so later readers can test it for length without
                        // a null check.
                        valueIndex = _argument.IndexOf(StringDecoder.Decode(1470400210 ^ 1471259642));

                        if (valueIndex != -1)
                        {
                            this.KillProcessList = _argument.Substring(valueIndex + 1);
                        }
                        else
                        {
                            this.KillProcessList = string.Empty;
                        }
                        return true;
                    }
                }
                else if (IsValidParam(_argument, StringDecoder.Decode(1938701503 ^ 1939460883), StringDecoder.Decode(-79101228 ^ -77664928)) && this.ShowQuarantineOptions)
                {
                    // This branch is stricter than the kill branch: it refuses any scan type
                    // chosen earlier, whatever the number of arguments.
                    if (this.KillPermittedQProcess)
                    {
                        return false;
                    }
                    else if (this.m_ScanType != cEnums.eScanType.None)
                    {
                        return false;
                    }
                    else
                    {
                        this.m_ScanType = cEnums.eScanType.None;
                        this.IgnoreQuarantine = true;

                        valueIndex = _argument.IndexOf(StringDecoder.Decode(-470862722 ^ -470150826));

                        if (valueIndex != -1)
                        {
                            // The value is kept exactly as it follows the separator, lower-cased,
                            // with no path check.
                            this.RemoveQuarantine = _argument.Substring(valueIndex + 1);
                        }
                        else
                        {
                            this.RemoveQuarantine = string.Empty;
                        }
                        return true;
                    }
                }
                else if (IsValidParam(_argument, StringDecoder.Decode(1195357783 >> 1 ^ 596129011), StringDecoder.Decode(-519730429 << 5 ^ 547786686)) && this.ShowQuarantineOptions)
                {
                    // Restoring files needs a scan type chosen by an earlier argument. So the scan
                    // switch must come before this one in the argument order, or the method
                    // returns false.
                    if (this.m_ScanType == cEnums.eScanType.None)
                    {
                        return false;
                    }
                    else
                    {
                        this.UnQuarantineFiles = true;
                        valueIndex = _argument.IndexOf(StringDecoder.Decode(823446777 ^ 822208977));

                        if (valueIndex != -1)
                        {
                            this.UnQuarantineToFolder = _argument.Substring(valueIndex + 1);

                            // With an explicit folder, the result comes from the three-argument
                            // ValidatePath overload. UnQuarantineFiles has already been set to
                            // true even if that check fails.
                            return cHelper.ValidatePath(this.UnQuarantineToFolder, true, 0);
                        }
                        else
                        {
                            // Without a value, files go back to cGlobal.QuarantinePath, and no
                            // path check is made.
                            this.UnQuarantineToFolder = cGlobal.QuarantinePath;

                            return true;
                        }
                    }
                }
                else if ((_argument.Equals(StringDecoder.Decode(-1713395304 ^ 128666477 ^ -1637675773)) ||
                          _argument.Equals(StringDecoder.Decode(-443967993 ^ -442598919))) && this.ShowQuarantineOptions)
                {
                    // The confirmation flag is accepted with no order or count check, as long as
                    // quarantine options are shown.
                    this.UnQuarantineConfirmation = true;

                    return true;
                }
                #endregion
                else if (IsValidParam(_argument, StringDecoder.Decode(-1572039277 ^ -1571068541),
                                  StringDecoder.Decode(-1572039277 ^ -1571068493)))
                {
                    // File verification is accepted only as the sole argument. Any second argument
                    // makes it fail, whatever its order.
                    if (_argumentList.Count > 1)
                    {
                        return false;
                    }
                    else
                    {
                        this.m_ScanType = cEnums.eScanType.None;

                        valueIndex = _argument.IndexOf(StringDecoder.Decode(2016477902 ^ -547169534 ^ -1488519964));

                        if (valueIndex != -1)
                        {
                            // VerifyFile is set before the path check, so it stays true even when
                            // ValidateFilePath returns false. The out parameter fills
                            // VerifyDirectory.
                            this.VerifyFile = true;

                            return cHelper.ValidateFilePath(_argument.Substring(valueIndex + 1), out this.VerifyDirectory);
                        }
                        else
                        {
                            this.VerifyFile = true;

                            return true;
                        }
                    }
                }

                else if (IsValidParam(_argument, StringDecoder.Decode(-127386213 ^ -125841953),
                    StringDecoder.Decode(unchecked(-1550998325 + 1994799788) ^ 442773285)))
                {
                    // Folder verification follows the same sole-argument rule. Its path check
                    // writes VerifyDirectoryAuthNEntropy through the out parameter.
                    if (_argumentList.Count > 1)
                    {
                        return false;
                    }
                    else
                    {
                        this.m_ScanType = cEnums.eScanType.None;

                        valueIndex = _argument.IndexOf(StringDecoder.Decode(-767649685 ^ -768885437));

                        if (valueIndex != -1)
                        {
                            this.VerifyFolder = true;

                            return cHelper.ValidatePath(_argument.Substring(valueIndex + 1), out this.VerifyDirectoryAuthNEntropy);
                        }
                        else
                        {
                            this.VerifyFolder = true;

                            return true;
                        }
                    }
                }
                else if (IsValidParam(_argument, StringDecoder.Decode(unchecked(771501344 - -1042954463) ^ 1815188863), StringDecoder.Decode(671882308 ^ 672918738)))
                {
                    // This switch carries no value, and it must be the only argument.
                    if (_argumentList.Count > 1)
                    {
                        return false;
                    }

                    else
                    {
                        this.m_ScanType = cEnums.eScanType.None;
                        this.ApplyAuthNEncoding = true;

                        return true;
                    }
                }
                else if (_argument.Equals(StringDecoder.Decode(unchecked(-394994952 + 234105553) ^ -159451777)) ||
                         _argument.Equals(StringDecoder.Decode(unchecked(898870951 - 260848809) ^ 638615858)))
                {
                    // Like the previous switch, this one takes no value and must be the only
                    // argument.
                    if (_argumentList.Count > 1)
                    {
                        return false;
                    }
                    else
                    {
                        this.m_ScanType = cEnums.eScanType.None;
                        this.VerifyMD5 = true;

                        return true;
                    }
                }
                else if (IsValidParam(_argument, StringDecoder.Decode(unchecked(2106724764 - -2019959394) ^ -168836346),
                    StringDecoder.Decode(unchecked(-438769567 - -989188028) ^ 551110939)))
                {
                    // Adding a file to the ignore list must be the only argument and needs a
                    // value.
                    if (_argumentList.Count > 1)
                    {
                        return false;
                    }
                    else
                    {
                        // The scan type is reset to None before the value is checked, so a missing
                        // value returns false but still leaves the scan type at None.
                        this.m_ScanType = cEnums.eScanType.None;
                        valueIndex = _argument.IndexOf(StringDecoder.Decode(-127386213 ^ -126019405));

                        if (valueIndex != -1)
                        {
                            this.srcIgnoreFilePath = _argument.Substring(valueIndex + 1);
                            this.AddIgnoreFileList = true;

                            return true;
                        }
                        else
                        {
                            // There is no default path for the ignore file, unlike the report and
                            // log switches.
                            return false;
                        }
                    }
                }
                else if (IsValidParam(_argument, StringDecoder.Decode(-941800079 ^ -943016849),
                    StringDecoder.Decode(unchecked(-438769567 - -989188028) ^ 551110967)))
                {
                    // Works the same way as the ignore-file branch, but stores a folder path and
                    // sets the folder flag.
                    if (_argumentList.Count > 1)
                    {
                        return false;
                    }
                    else
                    {
                        this.m_ScanType = cEnums.eScanType.None;
                        valueIndex = _argument.IndexOf(StringDecoder.Decode(-1485153344 ^ -99951926 ^ 1566942242));

                        if (valueIndex != -1)
                        {
                            this.srcIgnoreFolderPath = _argument.Substring(valueIndex + 1);
                            this.AddIgnoreFolderList = true;

                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else if (IsValidParam(_argument, StringDecoder.Decode(-1145465081 ^ -1146198453), StringDecoder.Decode(667957534 ^ 1766365791 ^ 1318015509)))
                {
                    valueIndex = _argument.IndexOf(StringDecoder.Decode(1011811099 ^ 1012540979));

                    // GenerateScanReports is set before the path is checked, so it stays true even
                    // when the given path is refused.
                    this.GenerateScanReports = true;

                    if (valueIndex != -1)
                    {
                        this.PathToGenerateReport = _argument.Substring(valueIndex + 1);

                        if (cHelper.ValidatePath(this.PathToGenerateReport, true, 1))
                        {
                            // An existing report file is cut to zero length by opening it with
                            // FileMode.Truncate and closing it at once. If that fails, the error
                            // is logged and the switch still counts as valid.
                            if (File.Exists(this.PathToGenerateReport))
                            {
                                try
                                {
                                    new FileStream(this.PathToGenerateReport, FileMode.Truncate, FileAccess.ReadWrite, FileShare.Read).Close();
                                }
                                catch (Exception ex)
                                {
                                    cHelper.WriteToFile(String.Format(StringDecoder.Decode(171726644 ^ 170632784), this, _argument, ex.Message));
                                }
                            }
                            return true;
                        }

                        else
                            return false;
                    }

                    else
                    {
                        // The default report path joins an environment-variable folder with a file
                        // name made of a prefix, the current local time in a fixed format, and a
                        // suffix. So each run at a different time gets its own name.
                        this.PathToGenerateReport = Path.Combine(Environment.GetEnvironmentVariable(StringDecoder.Decode(2016477902 ^ -547169534 ^ -1488539074)) + StringDecoder.Decode(-1080047736 ^ -1080045268), StringDecoder.Decode(2103547359 ^ 2104910875) + DateTime.Now.ToString(StringDecoder.Decode(unchecked(-438769567 - -989188028) ^ 551111115)) + StringDecoder.Decode(738548383 ^ 739370897));

                        return true;
                    }
                }
                else if (IsValidParam(_argument, StringDecoder.Decode(-370716931 ^ -1930687403 ^ 1696379728), StringDecoder.Decode(-91065474 ^ -91913858)))
                {
                    // The two log switches share CreateLogInFile, so only one log switch is
                    // accepted. A second one, of either kind, returns false.
                    if (this.CreateLogInFile)
                    {
                        return false;
                    }

                    int valueIndxs = _argument.IndexOf(StringDecoder.Decode(-1151103840 >> 2 ^ -288504320));

                    this.CreateLogInFile = this.LoadDatabase.AllowStoreLogInFile = true;
                    // AppendDetails false means an existing log is cut to zero length below. The
                    // append form sets it to true and keeps the content of an existing file.
                    this.AppendDetails = false;

                    if (valueIndxs != -1)
                    {
                        // The path is stored both here and in LoadDatabase, so both parts write to
                        // the same log file.
                        this.CustomLogFilePath = this.LoadDatabase.CustomLogFilePath = _argument.Substring(valueIndxs + 1);

                        if (cHelper.ValidatePath(this.CustomLogFilePath, true, 1))
                        {
                            if (File.Exists(this.CustomLogFilePath))
                            {
                                try
                                {
                                    // Unlike the report and memory-dump files, the log is
                                    // truncated with FileShare.ReadWrite. An open failure is
                                    // logged and does not reject the switch.
                                    new FileStream(this.CustomLogFilePath, FileMode.Truncate, FileAccess.ReadWrite, FileShare.ReadWrite).Close();
                                }
                                catch (Exception ex)
                                {
                                    cHelper.WriteToFile(String.Format(StringDecoder.Decode(1409457621 << 6 ^ 11568164), this, _argument, ex.Message));
                                }
                            }

                            return true;
                        }
                        else
                            return false;
                    }
                    else
                    {
                        // Default log path, built like the report default: an environment-variable
                        // folder, plus a name with a prefix, a timestamp and a suffix.
                        this.CustomLogFilePath = this.LoadDatabase.CustomLogFilePath = Path.Combine(Environment.GetEnvironmentVariable(StringDecoder.Decode(unchecked(-1367986671 - -1195638321) ^ -173062224)) + StringDecoder.Decode(-1743702417 ^ -1743707957), StringDecoder.Decode(-343762099 ^ -342529399) + DateTime.Now.ToString(StringDecoder.Decode(344880603 ^ 345605133)) + StringDecoder.Decode(unchecked(-502446338 - 1737064397) ^ 2056533289));
                        return true;
                    }
                }
                else if (IsValidParam(_argument, StringDecoder.Decode(unchecked(1426240080 + 1260482447) ^ -1607216133), StringDecoder.Decode(-2037473911 ^ -2036737151)))
                {
                    // valueIndex is computed before the duplicate check. On a duplicate the index
                    // is simply unused, because the method returns false.
                    valueIndex = _argument.IndexOf(StringDecoder.Decode(-2049222392 ^ -2050065376));

                    if (this.CreateLogInFile)
                    {
                        return false;
                    }

                    this.CreateLogInFile = this.LoadDatabase.AllowStoreLogInFile = true;
                    this.AppendDetails = true;

                    if (valueIndex != -1)
                    {
                        this.CustomLogFilePath = this.LoadDatabase.CustomLogFilePath = _argument.Substring(valueIndex + 1);

                        if (cHelper.ValidatePath(this.CustomLogFilePath, true, 1))
                        {
                            if (File.Exists(this.CustomLogFilePath))
                            {
                                try
                                {
                                    // FileMode.Open leaves an existing log's content in place.
                                    // Opening and closing it here only checks that the file can be
                                    // opened, and a failure is logged without rejecting the
                                    // switch.
                                    new FileStream(this.CustomLogFilePath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite).Close();
                                }
                                catch (Exception ex)
                                {
                                    cHelper.WriteToFile(String.Format(StringDecoder.Decode(-1503152969 ^ -1502591533), this, _argument, ex.Message));
                                }
                            }

                            return true;
                        }
                        else
                            return false;
                    }
                    else
                    {
                        // Default append-log path, built from the same parts as the other
                        // timestamped defaults.
                        this.CustomLogFilePath = this.LoadDatabase.CustomLogFilePath = Path.Combine(Environment.GetEnvironmentVariable(StringDecoder.Decode(-253411986 ^ -252684644)) + StringDecoder.Decode(852102032 << 6 ^ -1300041052), StringDecoder.Decode(-941800079 ^ -943016779) + DateTime.Now.ToString(StringDecoder.Decode(1011811099 ^ 1012462285)) + StringDecoder.Decode(-1383952478 >> 5 ^ -42211739));

                        return true;
                    }
                }

                else if (IsValidParam(_argument, StringDecoder.Decode(-1096277310 ^ -1094725400),
                                 StringDecoder.Decode(unchecked(-394994952 + 234105553) ^ -159451165)))
                {
                    // The file password is refused only when a scan type has already been chosen
                    // and the list holds fewer than two arguments. In every other case it is
                    // processed.
                    if (this.m_ScanType != cEnums.eScanType.None && _argumentList.Count < 2)
                    {
                        return false;
                    }
                    else
                    {
                        valueIndex = _argument.IndexOf(StringDecoder.Decode(-1096277310 ^ -1094907926));

                        if (valueIndex != -1)
                        {
                            // The presence of a value is checked on the lower-cased copy, but the
                            // value is taken from argumentAsGiven at its own first separator, so
                            // the password keeps its original case. The text then passes through
                            // ConvertListToRegexPattern before it is stored.
                            string password = argumentAsGiven.Substring(argumentAsGiven.IndexOf(StringDecoder.Decode(-1096277310 ^ -1094907926)) + 1);
                            this._ZipFilePassword = cHelper.ConvertListToRegexPattern(password);

                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else if (IsValidParam(_argument, StringDecoder.Decode(-1073021280 ^ -1071837982), StringDecoder.Decode(-1883532264 ^ -1884527014)))
                {
                    // Archive passwords need a scan type chosen by an earlier argument. Their
                    // value is read from the copy that keeps its case, the same way as the file
                    // password.
                    if (this.m_ScanType == cEnums.eScanType.None)
                    {
                        return false;
                    }
                    else
                    {
                        valueIndex = _argument.IndexOf(StringDecoder.Decode(-1678505463 ^ -1679741151));

                        if (valueIndex != -1)
                        {
                            string zpassword = argumentAsGiven.Substring(argumentAsGiven.IndexOf(StringDecoder.Decode(-1678505463 ^ -1679741151)) + 1);
                            this._ZipArchivePasswords = cHelper.ConvertListToRegexPattern(zpassword);

                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else if (_argument.Equals(StringDecoder.Decode(500094941 ^ 500770193)))
                {
                    // This flag also needs a scan type chosen by an earlier argument, and it takes
                    // no value.
                    if (this.m_ScanType == cEnums.eScanType.None)
                    {
                        return false;
                    }
                    else
                    {
                        this.BlazeScan = true;

                        return true;
                    }
                }
                else if (IsValidParam(_argument, StringDecoder.Decode(-1743702417 ^ -1744387067), StringDecoder.Decode(771561922 ^ 770370480)))
                {
                    valueIndex = _argument.IndexOf(StringDecoder.Decode(-421386344 ^ -420019536));

                    // DumpScanMemoryAllocations is set before the path is checked. An existing
                    // file at the given path is truncated as the report file is, and a failure is
                    // only logged.
                    this.DumpScanMemoryAllocations = true;

                    if (valueIndex != -1)
                    {
                        this.PathToExportMemoryAllocation = _argument.Substring(valueIndex + 1);

                        if (cHelper.ValidatePath(this.PathToExportMemoryAllocation, true, 1))
                        {
                            if (File.Exists(this.PathToExportMemoryAllocation))
                            {
                                try
                                {
                                    new FileStream(this.PathToExportMemoryAllocation, FileMode.Truncate, FileAccess.ReadWrite, FileShare.Read).Close();
                                }
                                catch (Exception ex)
                                {
                                    cHelper.WriteToFile(String.Format(StringDecoder.Decode(132520241 ^ 133294165), this, _argument, ex.Message));
                                }
                            }

                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // Default dump path, built like the report and log defaults: an
                        // environment-variable folder plus a timestamped file name.
                        this.PathToExportMemoryAllocation = Path.Combine(Environment.GetEnvironmentVariable(StringDecoder.Decode(33758317 ^ -1555286518 ^ -1587920491)) + StringDecoder.Decode(328398774 ^ 328392978), StringDecoder.Decode(-2049222392 ^ -2050185012) + DateTime.Now.ToString(StringDecoder.Decode(1326395928 ^ 1327023054)) + StringDecoder.Decode(unchecked(-502446338 - 1737064397) ^ 2056533429));

                        return true;
                    }
                }

                else
                {
                    // An argument that matches none of the branches is rejected, with no state
                    // changed after the prefix normalisation.
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged. Control then falls through to the false
                // return below, so the caller cannot tell a failure from an unknown switch.
                cHelper.WriteToFile(String.Format(StringDecoder.Decode(1019600526 ^ 1020406812), ex.Message));
            }

            return false;
        }
        #endregion
    }
}
