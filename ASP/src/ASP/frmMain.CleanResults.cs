/*
 * Runs after a clean finishes. It recounts found items by scan area, derives threat levels from
 * the engine's final result dictionary, and writes the results to an XML log and to the last-scan
 * settings. It then adds the fixed count to a running total kept through KeyValidator and may
 * start or offer a shutdown before updating the UI. SetAllCounts runs before
 * SaveLastScanLogDetails because it refreshes TotalItemCount, which that call reads.
 * GetTotalCleanItemsCountARM reads the stored running total and also copies it into cGlobal.
 */
using System;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Security;
using System.Windows.Forms;
using ScanEngine.Core;
using ScanEngine.Utils;
using ScanEngine;
using ASP.UserControls;
using System.Linq;
using System.Linq.Expressions;
using ASP.Trial_Protection;
using System.Management;
using System.Timers;
using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;
using System.Diagnostics.Eventing.Reader;
using Task = System.Threading.Tasks.Task;

namespace ASP
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Any exception is logged with the form name and swallowed, so a failure in an early step
        /// such as serialization also skips UpdateUI.
        /// </summary>
        private void OnCleanCompleted(bool bShowResult)
        {
            try
            {
                // Counts every found item across all keys, whatever action was taken, so items
                // whose quarantine failed are included; keys holding 3 and 2 items give 5.
                int FixedCount = oScannerUI.oScanEngine.DFinalResultList.Sum(x => x.Value.Count);
                int CannotRepairCount = oScannerUI.oScanEngine.DFinalResultList.Sum(x => x.Value.Count(i => i.ActionPerformed == cEnums.eActionType.Quarantine_Failed));

                // Must come before the log details are saved, since it recomputes TotalItemCount
                // from the result list.
                SetAllCounts();

                // An existing log name is reused, so the XML is written to that path again;
                // otherwise a name under the results directory is built from the current time.
                if (string.IsNullOrEmpty(m_CurrentLogName))
                    m_CurrentLogName = cGlobal.UTILITY_SCAN_RESULTS_DIR + "\\" + "ScanLogs" + DateTime.Now.ToString("ddMMMyyyyhhmmss");
                cRegistrySettings.cleanDate = DateTime.Now.ToString("MM/dd/yyyy");

                oSerializer.SerializeToXML(oScannerUI.oScanEngine.DFinalResultList, m_CurrentLogName);
                cGlobal.oScanSettings.SaveLastScanLogDetails(m_CurrentLogName, oScannerUI.TotalItemCount, FixedCount, true,
                    oScannerUI.TotalItemCount > 0 ? oScannerUI.TotalThreatLevel : (int)cEnums.eThreatLevel.None,
                    oScannerUI.oScanEngine.FileScanCount, oScannerUI.TimeElapsed, cGlobal.GetApplicationVersion(),
                    cGlobal.appSettings.ScanType);
                // New total is the stored total plus this clean's FixedCount; a stored value of 40
                // and 5 fixed items store 45, while an unparseable stored value counts as 0.
                int iCount = Convert.ToInt32(GetTotalCleanItemsCountARM());
                iCount = iCount + FixedCount;
                KeyValidator.SetUserString(KeyValidator.USERSTRINGNUMBERS.USN_REG_ERR_COUNT, iCount.ToString());

                try
                {
                    // Shutdown handling is skipped entirely when the command line contains either
                    // RPC clean identifier.
                    if (!COMMAND_LINE_PARAM.Contains(cEnums.RpcFuncIdentifier.estartcleanrpcfunc.ToString()) &&
                        !COMMAND_LINE_PARAM.Contains(cEnums.RpcFuncIdentifier.estopcleanrpcfunc.ToString()))
                    {
                        // Auto-fix without the reboot flag requests shutdown directly, with no
                        // prompt.
                        if (cGlobal.bAutoFix == true && cGlobal.bIsAutoFixReboot == false)
                        {
                            this.UIThread(RequestShutDown);
                        }
                        else if (cGlobal.isShutDownPrompt)
                        {
                            // Starts as Cancel, so unless the dialog sets Yes the else branch
                            // runs.
                            DialogResult dlgResult = System.Windows.Forms.DialogResult.Cancel;
                            this.UIThread(() =>
                            {
                                dlgResult = ASP.cMessageBox.Show(this, cResourceManager.LoadString("RebootRequired"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.YesNo, cMessageBox.CMIcon.Information);
                            });
                            if (dlgResult == System.Windows.Forms.DialogResult.Yes)
                            {
                                utils.WriteToFile("Shutting down the system");
                                utils.SystemShutDown(4);
                            }
                            else
                            {
                                // Declining clears the flag, so later completions won't prompt
                                // while it stays false.
                                cGlobal.isShutDownPrompt = false;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Shutdown errors are caught here so the UI update below still runs.
                    utils.WriteToFile(string.Format("{0} : {1}", Name, ex.Message));
                }

                UpdateUI(cResourceManager.LoadString("CleanCompleted"), bShowResult);
            }
            catch (Exception ex)
            {
                utils.WriteToFile(string.Format("{0} : {1}", Name, ex.Message));
            }
        }

        /// <summary>
        /// TryParse leaves iCount at 0 when parsing fails. If the parsed value exceeds
        /// int.MaxValue, Convert.ToInt32 throws: the value is still returned, but cGlobal is not
        /// updated.
        /// </summary>
        public uint GetTotalCleanItemsCountARM()
        {
            uint iCount = 0;
            try
            {
                if (!uint.TryParse(KeyValidator.GetUserString(KeyValidator.USERSTRINGNUMBERS.USN_REG_ERR_COUNT), out iCount))
                {
                    utils.WriteToFile(string.Format("{0} : {1}", this , KeyValidator.USERSTRINGNUMBERS.USN_REG_ERR_COUNT ));
                }
                cGlobal.GetTotalCleanItemsCountARM = Convert.ToInt32(iCount);
            }
            catch (Exception ex)
            {
                utils.WriteToFile(string.Format("{0} : {1}", this, ex.Message));
            }
            return iCount;
        }

        /// <summary>
        /// Each area count is written both to the engine and to the scanner UI. Area counts include
        /// every item in that area. TotalItemCount counts only items whose ThreatLevel is not None.
        /// </summary>
        public void SetAllCounts()
        {
            try
            {
            	oScannerUI.oScanEngine.RegistryInfectionCount = oScannerUI.TotalRegistryFound = oScannerUI.oScanEngine.DFinalResultList.Sum(x => x.Value.Where(p => p.FoundArea == cEnums.eScanArea.Registry).Count());
            	oScannerUI.oScanEngine.CookiesInfectionCount = oScannerUI.TotalCookiesFound = oScannerUI.oScanEngine.DFinalResultList.Sum(x => x.Value.Where(p => p.FoundArea == cEnums.eScanArea.Cookies).Count());
            	oScannerUI.oScanEngine.FileInfectionCount = oScannerUI.TotalFilesFound = oScannerUI.oScanEngine.DFinalResultList.Sum(x => x.Value.Where(p => p.FoundArea == cEnums.eScanArea.FileSystem).Count());
            	oScannerUI.oScanEngine.MemoryInfectionCount = oScannerUI.TotalMemoryFound = oScannerUI.oScanEngine.DFinalResultList.Sum(x => x.Value.Where(p => p.FoundArea == cEnums.eScanArea.Memory).Count());
            	oScannerUI.oScanEngine.WindowsSettingInfectionCount = oScannerUI.TotalWindowsSettingsFound = oScannerUI.oScanEngine.DFinalResultList.Sum(x => x.Value.Where(p => p.FoundArea == cEnums.eScanArea.WindowsSettings).Count());
            	oScannerUI.oScanEngine.TotalItemsFound = oScannerUI.TotalItemCount = oScannerUI.oScanEngine.DFinalResultList.Sum(x => x.Value.Where(p => p.ThreatLevel != (int)cEnums.eThreatLevel.None).Count());

            	// Any cookie item sets a fixed Low level; no per-item level is read.
            	if (oScannerUI.oScanEngine.CookiesInfectionCount > 0)
            	{
            		oScannerUI.CookieThreatLevel = (int)cEnums.eThreatLevel.Low;
            	}

            	if (oScannerUI.oScanEngine.RegistryInfectionCount > 0)
            	{
            		// Copies the dictionary, then keeps only keys with at least one registry item.
            		// The count check above keeps this set non-empty, so Min has input and
            		// FirstOrDefault finds an item. The level is the minimum, over those keys, of
            		// each key's first registry item; first levels 3 and 1 give 1.
            		Dictionary<string, List<ScanEngine.Core.cFoundItems>> filterResult2 = oScannerUI.oScanEngine.DFinalResultList.ToDictionary(pair => pair.Key, pair => pair.Value);
            		filterResult2 = filterResult2.Where(pair => pair.Value.Where(t => t.FoundArea == cEnums.eScanArea.Registry).Count() > 0).ToDictionary(pair => pair.Key, pair => pair.Value);

            		oScannerUI.RegistryThreatLevel = filterResult2.Min(p => (short)p.Value.FirstOrDefault(t => t.FoundArea == cEnums.eScanArea.Registry).ThreatLevel);
            		filterResult2.Clear();
            		filterResult2 = null;
            	}

            	if (oScannerUI.oScanEngine.FileInfectionCount > 0)
            	{
            		// Same filtering and minimum as the registry block, for file-system items.
            		Dictionary<string, List<ScanEngine.Core.cFoundItems>> filterResult1 = oScannerUI.oScanEngine.DFinalResultList.ToDictionary(pair => pair.Key, pair => pair.Value);
            		filterResult1 = filterResult1.Where(pair => pair.Value.Where(t => t.FoundArea == cEnums.eScanArea.FileSystem).Count() > 0).ToDictionary(pair => pair.Key, pair => pair.Value);

            		oScannerUI.FileThreatLevel = filterResult1.Min(p => (short)p.Value.FirstOrDefault(t => t.FoundArea == cEnums.eScanArea.FileSystem).ThreatLevel);
            		filterResult1.Clear();
            		filterResult1 = null;
            	}
            	if (oScannerUI.oScanEngine.MemoryInfectionCount > 0)
            	{
            		// Same minimum for memory items, but the result is stored in TotalMemoryFound,
            		// replacing the count assigned above.
            		Dictionary<string, List<ScanEngine.Core.cFoundItems>> filterResult3 = oScannerUI.oScanEngine.DFinalResultList.ToDictionary(pair => pair.Key, pair => pair.Value);
            		filterResult3 = filterResult3.Where(pair => pair.Value.Where(t => t.FoundArea == cEnums.eScanArea.Memory).Count() > 0).ToDictionary(pair => pair.Key, pair => pair.Value);

            		oScannerUI.TotalMemoryFound = filterResult3.Min(p => (short)p.Value.FirstOrDefault(t => t.FoundArea == cEnums.eScanArea.Memory).ThreatLevel);
            		filterResult3.Clear();
            		filterResult3 = null;
            	}

            }
            catch (Exception ex)
            {
                // Logs the exception with the form name; counts set before the failing line keep
                // their new values.
                utils.WriteToFile(string.Format("{0} : {1}", this.Name, ex.Message));
            }
        }
    }
}
