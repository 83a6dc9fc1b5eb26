/*
 * Turns scan findings into actions and keeps the ignore list. Windows-setting registry findings
 * are copied into the keyed final result dictionary. The shared oFinalResultList and
 * iTotalItemsFound are then passed to the quarantine or delete handler, and eCurrentActionValue is
 * set just before either one starts, so results must be merged before either removal method is
 * called. The ignore list lives in an SQLite table reached through the shared oSQliteFunction, and
 * each ignore-list method opens that connection itself before querying. A spyware name can also be
 * looked up in the database file chosen by its data type.
 */
#define VS2005compiler
#define TRIAL
#define ErrorOffline
#define OtherAV_NeedToIncludeScanner
#define SupportNew64View
#define SupportNew64View_ShowMessage
#define SecurityFix
#define NotifyOnActiveKeylogger
#define AppInitDllsCureFix
#define RegValueTempPerAction
#define NetworkConnection
#define Use_PreventLiveRansomware_BehaviorBlocker
#define UseAutoScan
#define SecurityDriverIntegration
#define SourceCodeWindows
#define RemoveTestFolder
#define TestEnvironment
#undef TestEnvironment
#define UseInCloudFlare
#define ForceSystemCritical
#define NotforCloudFlare
#define useWebcamMonitor
#undef CoreMD
#undef SupportNew64View_ShowMessage
#undef SupportNew64View
#undef ForceSystemCritical
#undef NotificationWindow_Suspension
#undef Use_PreventLiveRansomware_BehaviorBlocker
#undef NotifyOnActiveKeylogger
#undef UseAutoScan
#undef SecurityFix
#undef SourceCodeWindows
#undef RegValueTempPerAction
#undef v2012
#undef stat
#undef TRIAL
#undef TrialAlert
#define FORMATTED_XML

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using ScanEngine;
using ScanEngine.RegistryUtils;
using ScanEngine.Data;
using ScanEngine.Actions;
using System.Security.Principal;

namespace ScanEngine.Core
{
    /// <summary>
    /// Main Class which have malware scanning implementation
    /// </summary>
    public partial class cScanEngine
    {
    #region CustomMethods

        /// <summary>
        /// Add Items to Final List for Windows Settings
        /// </summary>
        /// <param name="dFinalResultList">Output Parameter Action</param>
        /// <returns>True : Windows Setting Threats Found | false : No Windows Setting Threats</returns>
        public bool Merge_WindowsSettings_ResultIn_FinalList(ref Dictionary<string, List<cFoundItems>> dFinalResultList)
        {
            // Stays false when there are no registry findings or when any step throws, so callers
            // can treat false as "nothing was merged".
            bool isWindowsSettingsMergeDone = false;
            try
            {
                // Reset on every call, so after a call it holds only the number of items built by
                // that call.
                WindowsSettingInfectionCount = 0;
                // With an empty findings list nothing is added to the dictionary, no key is
                // created and the method returns false.
                if (cRegistrySections.lstErrorRegDetails.Count > 0)
                {
                    
                    // Capacity is preset to the findings count because exactly one item is built
                    // per registry detail.
                    List<cFoundItems> lstWindowsSettingFoundItems = new List<cFoundItems>(cRegistrySections.lstErrorRegDetails.Count);
                    foreach (cRegistryDetails result in cRegistrySections.lstErrorRegDetails)
                    {
                        cFoundItems item = new cFoundItems();
                        item.Value_1 = result.RootKey;
                        item.Value_2 = result.RegKey;
                        item.Value_3 = result.RegValueName;
                        item.Value_5 = result.RegDefaultValueData;
                        item.WindowsSettingSection = result.Section;
                        item.FoundArea = cEnums.eScanArea.WindowsSettings;
                        item.FoundType = cEnums.eDbType.Registry;
                        item.ActionPerformed = result.Action;
                        item.ActionToPerform = result.ActionToPerform;
                        // Every Windows-setting item gets the same fixed threat level of 5,
                        // whatever its registry section.
                        item.ThreatLevel = 5;
                        item.IsParentId = true;
                        item.RebootType = result.RebootType;
                        item.ScanIn64View = result.ScanIn64View;
                        item.Category = (int)cEnums.eCriticalCategory.WindowsSettingThreat;
                        // All items share one spyware name, and that name is also the single
                        // dictionary key used below, so every Windows-setting finding sits under
                        // one entry.
                        item.SpywareName = cRegistrySections.MalwareName_For_WindowsSettings;
                        WindowsSettingInfectionCount++;
                        lstWindowsSettingFoundItems.Add(item);
                    }
                    // Dictionary.Add throws ArgumentException if the key is already present, for
                    // example when merging twice into the same dictionary. The catch below then
                    // returns false, but WindowsSettingInfectionCount still holds the count just
                    // built.
                    dFinalResultList.Add(cRegistrySections.MalwareName_For_WindowsSettings, lstWindowsSettingFoundItems);
                    isWindowsSettingsMergeDone = true;
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, and the caller sees false.
                oUtil.WriteToFile(string.Format("Exception in Merge_WindowsSettings_ResultIn_FinalList :{0}", ex.Message));
            }
            return isWindowsSettingsMergeDone;
        }

        /// <summary>
        /// Adds one found item under a key, creating the dictionary when it is null; ref lets the
        /// caller receive that new instance. Returns true when the item was added, or false when
        /// the key's list already holds an equal item by the list's Contains check. Errors from the
        /// key conversion are not caught here.
        /// </summary>
        public bool AddFoundItemsInGenericArray<TKey>(ref Dictionary<TKey, List<cFoundItems>> oResultDict, object oKeyItem, cFoundItems oFoundItems)
        {
            bool is_Items_Added_Successfully = false;
            if (oResultDict == null)
            {
                oResultDict = new Dictionary<TKey, List<cFoundItems>>();
            }
            // The key arrives as object and is converted with Convert.ChangeType. For example, an
            // int 7 with TKey string becomes "7". A value that cannot be converted throws
            // InvalidCastException or FormatException to the caller.
            TKey key = (TKey)Convert.ChangeType(oKeyItem, typeof(TKey));
            if (!oResultDict.ContainsKey(key))
            {
                List<cFoundItems> lstFoundItem = new List<cFoundItems>();
                lstFoundItem.Add(oFoundItems);
                oResultDict.Add(key, lstFoundItem);
                is_Items_Added_Successfully = true;
            }
            else
            {
                // A duplicate item under an existing key is skipped, which gives the false return.
                if (!oResultDict[key].Contains(oFoundItems))
                {
                    oResultDict[key].Add(oFoundItems);
                    is_Items_Added_Successfully = true;
                }
            }
            return is_Items_Added_Successfully;
        }

        /// <summary>
        /// Removes detected spywares
        /// </summary>
        /// <param name="nShowConfirm">Ask for confirmation before deleting</param>
        public void RemoveSpywares(bool nShowConfirm = true)
        {
            try
            {
                // Quarantine is checked first, so when both bAllowQuarantine and bAllowDelete are
                // set the delete branch never runs. When neither is set the method does nothing.
                if (bAllowQuarantine)
                {
                    if (oFinalResultList.Count > 0)
                    {
                        bool isYesClick = false;
                        // Without a confirmation handler, quarantine goes ahead without asking.
                        // nShowConfirm is not consulted in this branch.
                        if (oAskForConfirmationEvent != null)
                        {
                            isYesClick = oAskForConfirmationEvent(cResourceManager.LoadString("strConfirmationToRemoveSpyware"));
                        }
                        else
                        {
                            isYesClick = true;
                        }
                        if (isYesClick)
                        {
                            // Clears a leftover abort flag so that a previously aborted quarantine
                            // does not stop this run at once.
                            if (oQuarantine.AbortQuarantine)
                            {
                                oQuarantine.AbortQuarantine = false;
                            }
                            string sCompanyName = Path.Combine(oUtil.GetCompanyName(), oUtil.GetProductName());
                            // Quarantined items go into QuarantineFolderName under the
                            // application's app-data path.
                            oQuarantine.QuarantineLocation = Path.Combine(oUtil.getAppDataApplicationPath(), this.QuarantineFolderName);

                            // The current action is set before the call, so anything reading
                            // eCurrentActionValue during quarantine sees it as in progress.
                            eCurrentActionValue = cEnums.eCurrentAction.Quarantine_In_Progress;
                            // Passes the whole final result list by reference with the flag true;
                            // RemoveOptionalSpywares passes a filtered copy with false.
                            oQuarantine.QuarantineItem(ref oFinalResultList, iTotalItemsFound, true);
                        }
                        else
                        {
                            Console.WriteLine(cResourceManager.LoadString("strQuarentineRemoveOperationCancelled"));
                        }
                    }
                    else
                    {
                        // Reached when the scan left no result groups to act on.
                        Console.WriteLine(cResourceManager.LoadString("strDeleteOperationNotGetDetected"));
                    }
                }
                else if (bAllowDelete)
                {
                    if (oFinalResultList.Count > 0)
                    {
                        bool isYesClick = false;
                        if (oAskForConfirmationEvent != null)
                        {
                            // With a handler and nShowConfirm false, deletion proceeds without
                            // prompting.
                            if (nShowConfirm)
                            {
                                isYesClick = oAskForConfirmationEvent(cResourceManager.LoadString("strMoreConfirmation"));
                            }
                            else
                            {
                                isYesClick = true;
                            }
                        }
                        else
                        {
                            // With no handler, the prompt is written to the console. The
                            // lowercased reply must equal the literal below exactly. A null reply
                            // at end of input throws inside ToLower, and the outer catch logs it.
                            Console.WriteLine(cResourceManager.LoadString("strMoreConfirmation"));
                            isYesClick = (Console.ReadLine().ToLower().Equals("strConfirmLetterYes"));
                        }

                        if (isYesClick)
                        {
                            // Clears a stop request left from an earlier run so the delete action
                            // is not cut short immediately.
                            if (oDeleteSpyware.bStopScan)
                            {
                                oDeleteSpyware.bStopScan = false;
                            }
                            string sCompanyName = Path.Combine(oUtil.GetCompanyName(), oUtil.GetProductName());
                            // Completion, progress and confirmation callbacks are attached before
                            // the action starts, so events raised during SQLiteScanThreatAction
                            // reach this class.
                            oDeleteSpyware.oEventScanCompleted += new cThreatActionHandler.delScanCompleted(OnDeleteProgressFinished);
                            oDeleteSpyware.oEventProgressChanged += new cThreatActionHandler.delProgressChanged(OnDeleteProgress);
                            oDeleteSpyware.oEventUserConfirmation += new cThreatActionHandler.delUserConfirmation(OnDeleteAskForConfirmation);
                            eCurrentActionValue = cEnums.eCurrentAction.Delete_In_Progress;
                            // Acts on the full result list, using the total found count for
                            // progress.
                            oDeleteSpyware.SQLiteScanThreatAction(ref oFinalResultList, iTotalItemsFound);
                        }
                        else
                        {
                            Console.WriteLine(cResourceManager.LoadString("strDeleteOperationCancelled"));
                        }
                    }
                    else
                    {
                        Console.WriteLine(cResourceManager.LoadString("strDeleteOperationNotGetDetected"));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in either branch is only logged, and nothing is reported back to the
                // caller.
                oUtil.WriteToFile(String.Format("RemoveSpywares :{0}", ex.Message));
            }
        }

        /// <summary>
        /// Removes detected spywares, leaving out Windows modifications and Windows setting threats when quarantining
        /// </summary>
        public void RemoveOptionalSpywares()
        {
            // Same flow as RemoveSpywares, except that quarantine works on a filtered copy. The
            // delete branch always prompts when a handler exists, because there is no nShowConfirm
            // here, and it still acts on the whole unfiltered list.
            try
            {
                if (bAllowQuarantine)
                {
                    if (oFinalResultList.Count > 0)
                    {
                        bool isYesClick = false;
                        if (oAskForConfirmationEvent != null)
                        {
                            isYesClick = oAskForConfirmationEvent(cResourceManager.LoadString("strConfirmationToRemoveSpyware"));
                        }
                        else
                        {
                            isYesClick = true;
                        }
                        if (isYesClick)
                        {
                            if (oQuarantine.AbortQuarantine)
                            {
                                oQuarantine.AbortQuarantine = false;
                            }
                            string sCompanyName = Path.Combine(oUtil.GetCompanyName(), oUtil.GetProductName());
                            oQuarantine.QuarantineLocation = Path.Combine(oUtil.getAppDataApplicationPath(), this.QuarantineFolderName);
                            // Copies the dictionary so that the filtering below leaves
                            // oFinalResultList's keys untouched. The List values are the same
                            // instances, not copies.
                            Dictionary<string, List<cFoundItems>> dDuplicateSpywares = oFinalResultList.ToDictionary(x => x.Key, x => x.Value);
                            // A whole key is dropped if any of its items is a Windows modification
                            // or Windows-setting threat. For example, a key holding three items,
                            // one categorised WindowsModification, is excluded entirely, including
                            // its other two items.
                            dDuplicateSpywares = dDuplicateSpywares.Where(x => {
                                var lst = x.Value.Select(q => q.Category);
                                return !(lst.Contains((int)cEnums.eCriticalCategory.WindowsModification) || lst.Contains((int)cEnums.eCriticalCategory.WindowsSettingThreat));
                                }).ToDictionary(x => x.Key, x => x.Value);

                            eCurrentActionValue = cEnums.eCurrentAction.Quarantine_In_Progress;
                            // Only the filtered copy is quarantined, with the flag false, while
                            // iTotalItemsFound still reflects the full result list.
                            oQuarantine.QuarantineItem(ref dDuplicateSpywares, iTotalItemsFound, false);
                        }
                        else
                        {
                            Console.WriteLine(cResourceManager.LoadString("strQuarentineRemoveOperationCancelled"));
                        }
                    }
                    else
                    {
                        Console.WriteLine(cResourceManager.LoadString("strDeleteOperationNotGetDetected"));
                    }
                }
                else if (bAllowDelete)
                {
                    if (oFinalResultList.Count > 0)
                    {
                        bool isYesClick = false;
                        if (oAskForConfirmationEvent != null)
                        {
                            // Unlike RemoveSpywares, the prompt here cannot be skipped when a
                            // handler is present.
                            isYesClick = oAskForConfirmationEvent(cResourceManager.LoadString("strMoreConfirmation"));
                        }
                        else
                        {
                            Console.WriteLine(cResourceManager.LoadString("strMoreConfirmation"));
                            isYesClick = (Console.ReadLine().ToLower().Equals("strConfirmLetterYes"));
                        }

                        if (isYesClick)
                        {
                            if (oDeleteSpyware.bStopScan)
                            {
                                oDeleteSpyware.bStopScan = false;
                            }
                            string sCompanyName = Path.Combine(oUtil.GetCompanyName(), oUtil.GetProductName());
                            oDeleteSpyware.oEventScanCompleted += new cThreatActionHandler.delScanCompleted(OnDeleteProgressFinished);
                            oDeleteSpyware.oEventProgressChanged += new cThreatActionHandler.delProgressChanged(OnDeleteProgress);
                            oDeleteSpyware.oEventUserConfirmation += new cThreatActionHandler.delUserConfirmation(OnDeleteAskForConfirmation);
                            eCurrentActionValue = cEnums.eCurrentAction.Delete_In_Progress;
                            // The delete path is not filtered: Windows modifications and
                            // Windows-setting threats are acted on too.
                            oDeleteSpyware.SQLiteScanThreatAction(ref oFinalResultList, iTotalItemsFound);
                        }
                        else
                        {
                            Console.WriteLine(cResourceManager.LoadString("strDeleteOperationCancelled"));
                        }
                    }
                    else
                    {
                        Console.WriteLine(cResourceManager.LoadString("strDeleteOperationNotGetDetected"));
                    }
                }
            }
            catch (Exception ex)
            {
                // The log prefix matches RemoveSpywares, so entries from the two methods cannot be
                // told apart by prefix.
                oUtil.WriteToFile(String.Format("RemoveSpywares :{0}", ex.Message));
            }
        }

        /// <summary>
        /// Adds items to inore list
        /// </summary>
        /// <param name="m_IgnoreList">Changed Items from ignore list view</param>
        /// <param name="oIgnoreListType">Point which Ignore list was selected</param>
        /// <returns>True if Items added to ignore list / False on Error</returns>
        public bool AddToIgnoreList(string m_IgnoreList, cEnums.eIgnoreListType oIgnoreListType, bool bValidatePath, out bool SkippedAsDuplicate)
        {
            // Set first so that every return path, including the early false returns and
            // exceptions, leaves the out value defined.
            SkippedAsDuplicate = false;
            try
            {
                // Opens the connection to the ignore database in the app-data path before any
                // reads or writes.
                oSQliteFunction.CreateConnection(oUtil.getAppDataApplicationPath(), Source.SCF_IGNORE, false, true);
                // The cached signatures table is cleared before any entry is validated, so it is
                // already empty even if the method later returns false.
                oSQliteFunction.deleteData(Source.CACHED_SIGNATURES);

                // Entries are separated by ';', so "a;b" gives two entries. A trailing ';' yields
                // an empty last entry that is handled like any other; with path validation on, an
                // empty file entry fails File.Exists and the method returns false.
                string[] sIgnoreItemCollection = m_IgnoreList.Split(new char[] { ';' });
                for (int cnt = 0; cnt < sIgnoreItemCollection.Length; cnt++)
                {
                    string sParentMalwareName = string.Empty;
                    switch (oIgnoreListType)
                    {
                        case cEnums.eIgnoreListType.Files:
                            // With validation on, the first missing path stops the loop and
                            // returns false, while entries before it have already been inserted.
                            // Without validation, any text is accepted.
                            if (bValidatePath && !File.Exists(sIgnoreItemCollection[cnt]))
                            {
                                if (oAddtoIgnoreList_Updating != null)
                                {
                                    oAddtoIgnoreList_Updating(string.Format(cResourceManager.LoadString("strIfSpecifiedFilesAvaliable"), sIgnoreItemCollection[cnt]));
                                }
                                return false;
                            }
                            break;
                        case cEnums.eIgnoreListType.Folder:
                            if (bValidatePath && !Directory.Exists(sIgnoreItemCollection[cnt]))
                            {
                                if (oAddtoIgnoreList_Updating != null)
                                {
                                    oAddtoIgnoreList_Updating(string.Format(cResourceManager.LoadString("strIfSpecifiedFolderAvaliable"), sIgnoreItemCollection[cnt]));
                                }
                                return false;
                            }
                            break;
                        case cEnums.eIgnoreListType.Spyware:
                            // A name carrying an architecture suffix is split in two. For "Foo -
                            // Win64", IndexOf("-") is 4, so the parent name becomes " Win64" and
                            // the entry becomes "Foo". A name with an earlier hyphen, such as "A-B
                            // - Win32", gives the parent "B - Win32".
                            if (sIgnoreItemCollection[cnt].Contains(" - Win64"))
                            {
                                sParentMalwareName = sIgnoreItemCollection[cnt].Substring(sIgnoreItemCollection[cnt].IndexOf("-") + 1);
                                sIgnoreItemCollection[cnt] = sIgnoreItemCollection[cnt].Substring(0, sIgnoreItemCollection[cnt].IndexOf(" - Win64"));
                            }
                            else if (sIgnoreItemCollection[cnt].Contains(" - Win32"))
                            {
                                sParentMalwareName = sIgnoreItemCollection[cnt].Substring(sIgnoreItemCollection[cnt].IndexOf("-") + 1);
                                sIgnoreItemCollection[cnt] = sIgnoreItemCollection[cnt].Substring(0, sIgnoreItemCollection[cnt].IndexOf(" - Win32"));
                            }
                            break;
                    }
                    // Entries are stored lowercased and passed through EncryptString, so this
                    // lookup matches existing rows regardless of case, filtered also by the
                    // numeric list type.
                    DataSet insert_dsTable = oSQliteFunction.SelectData(Source.SCF_IGNORE, "DATA,TYPE", new string[] { "DATA", "TYPE" }, new byte[] { 1, 2 }, new string[] { oUtil.EncryptString(sIgnoreItemCollection[cnt].ToLower()), ((int)oIgnoreListType).ToString() });
                    if (insert_dsTable.Tables[0].Rows.Count == 0)
                    {
                        // The parent malware name is stored with the entry; for files and folders
                        // it stays empty.
                        oSQliteFunction.insertData(Source.SCF_IGNORE, new string[] { "DATA", "TYPE", "strSQLiteParentMalwareName" }, new byte[] { 1, 2, 1 }, new string[] { oUtil.EncryptString(sIgnoreItemCollection[cnt].ToLower()), ((int)oIgnoreListType).ToString(), sParentMalwareName });
                    }
                    else
                    {
                        // A duplicate is skipped but does not stop the loop, and the method still
                        // returns true.
                        SkippedAsDuplicate = true;
                    }
                    insert_dsTable.Dispose();
                }
                if (oAddtoIgnoreList_Updating != null)
                {
                    // The reported count is the number of split entries, including any skipped as
                    // duplicates.
                    oAddtoIgnoreList_Updating(string.Format(cResourceManager.LoadString("strAddItemToIgnoreList"), sIgnoreItemCollection.Length));
                }
                return true;
            }
            catch (Exception ex)
            {
                // On any exception the listener gets a generic error message, the details are
                // logged, and false is returned; rows inserted before the failure remain.
                if (oAddtoIgnoreList_Updating != null)
                {
                    oAddtoIgnoreList_Updating(cResourceManager.LoadString("strErrorOnIgnoringItemsFromSpywareList"));
                }
                oUtil.WriteToFile(String.Format("Function : AddToIgnoreList({0},{1}) Error: {2}", m_IgnoreList, oIgnoreListType.ToString(), ex.Message));
                return false;
            }

        }
        /// <summary>
        /// Gets ignore list
        /// </summary>
        /// <param name="oIgnoreListType">Files | Folders | Spywares</param>
        /// <returns>List of Items Avaliable in ignore list</returns>
        public List<string> GetFromIgnoreList(cEnums.eIgnoreListType oIgnoreListType)
        {
            List<string> Ignore_lstItems = new List<string>();
            try
            {
                // The filter is formed by appending the enum's numeric value to the text shown, so
                // it differs for each list type.
                string whereclause = "strType" + (int)oIgnoreListType;
                oSQliteFunction.CreateConnection(oUtil.getAppDataApplicationPath(), Source.SCF_IGNORE, false, true);
                // If the table does not exist the method returns an empty list rather than
                // failing.
                if (oSQliteFunction.doesTableExist(Source.SCF_IGNORE))
                {
                    DataSet dsIgnore = oSQliteFunction.SelectData("select DATA from " + Source.SCF_IGNORE + " where " + whereclause);
                    for (int nIndex = 0; nIndex < dsIgnore.Tables[0].Rows.Count; nIndex++)
                    {
                        // Each stored DATA value is passed through EncryptString and then
                        // lowercased, so the returned items are always lower case.
                        Ignore_lstItems.Add(oUtil.EncryptString(dsIgnore.Tables[0].Rows[nIndex]["Data"].ToString()).ToLower());
                    }
                    dsIgnore.Dispose();
                }
            }
            catch (Exception ex)
            {
                // On error the items collected before the failure are still returned.
                oUtil.WriteToFile(String.Format("GetFromIgnoreList :{0}", ex.Message));
            }
            return Ignore_lstItems;
        }

        /// <summary>
        /// Get Dataset from ignore list
        /// </summary>
        /// <param name="oIgnoreListType">Files|Folders|Spywares</param>
        /// <returns>Dataset containing ignore list information</returns>
        public DataSet GetDataSetFromIgnoreList(cEnums.eIgnoreListType oIgnoreListType)
        {
            // If the table is missing or the query fails, this DataSet is returned with no tables,
            // so callers must check Tables.Count before using Tables[0].
            DataSet dsIgnore = new DataSet();
            try
            {
                string whereclause = "strType" + (int)oIgnoreListType;
                oSQliteFunction.CreateConnection(oUtil.getAppDataApplicationPath(), Source.SCF_IGNORE, false, true);
                if (oSQliteFunction.doesTableExist(Source.SCF_IGNORE))
                {
                    dsIgnore = oSQliteFunction.SelectData("select DATA from " + Source.SCF_IGNORE + " where " + whereclause);
                    for (int nIndex = 0; nIndex < dsIgnore.Tables[0].Rows.Count; nIndex++)
                    {
                        // Rewrites the first column in place through EncryptString. Unlike
                        // GetFromIgnoreList, no lowercasing is applied.
                        dsIgnore.Tables[0].Rows[nIndex][0] = oUtil.EncryptString(dsIgnore.Tables[0].Rows[nIndex][0].ToString()); ;
                    }
                }
            }
            catch (Exception ex)
            {
                oUtil.WriteToFile(String.Format("GetDataSetFromIgnoreList :{0}", ex.Message));
            }
            return dsIgnore;
        }

        /// <summary>
        /// Remove item from ignore list
        /// </summary>
        /// <param name="RemoveItemList">The file name|folder name to be removed. Send null if to remove all</param>
        /// <param name="oIgnoreListType">Type of ignore list to for removing files|folders</param>
        /// <returns>returns true on removing files else false</returns>
        public bool RemoveFromIgnoreList(string[] RemoveItemList, cEnums.eIgnoreListType oIgnoreListType)
        {
            bool bSucceed = false;
            uint nRowsAffected = 0;
            try
            {
                string whereclause = string.Empty;
                StringBuilder deleteQuery = new StringBuilder();
                // For All the filter stays empty, so rows of every list type are targeted.
                if (oIgnoreListType != cEnums.eIgnoreListType.All)
                {
                    whereclause = "strWhereClauseTypeCl" + (int)oIgnoreListType;
                }
                // Opens the same ignore database, with false as the last argument where the other
                // ignore-list methods pass true.
                oSQliteFunction.CreateConnection(oUtil.getAppDataApplicationPath(), Source.SCF_IGNORE, false, false);
                if (oSQliteFunction.doesTableExist(Source.SCF_IGNORE))
                {
                    // A non-null array removes only the named entries in one delete statement. A
                    // null array means "remove everything" and requires confirmation.
                    if (RemoveItemList != null)
                    {
                        for (int nIndex = 0; nIndex < RemoveItemList.Length; nIndex++)
                        {
                            // Each name is lowercased and passed through EncryptString to match
                            // how it was stored, and single quotes are doubled so the value stays
                            // inside its SQL string literal.
                            deleteQuery.Append("strSpace" + oUtil.EncryptString(RemoveItemList[nIndex].ToLower()).Replace("'", "''") + "strComma");
                        }

                        // An empty array builds nothing, so no delete runs and zero affected rows
                        // are still reported to the listener.
                        if (deleteQuery.ToString().EndsWith("strComma"))
                        {
                            // Drops one trailing character before the statement pieces and type
                            // filter are joined and run; the returned count is the number of rows
                            // deleted.
                            deleteQuery.Remove(deleteQuery.Length - 1, 1);
                            nRowsAffected = oSQliteFunction.deleteData("strForSQLiteQueryFromIgnoreDatabase" + deleteQuery.ToString() + "strSQLiteCutClosingBrace" + whereclause);
                        }
                        if (oRemoveFromIgnoreList_Updating != null)
                        {
                            oRemoveFromIgnoreList_Updating(string.Format(cResourceManager.LoadString("strNoOfItemUpdated"), nRowsAffected));
                        }
                    }
                    else if (OnAskForConfirmation(cResourceManager.LoadString("strConfirmForRemoveAll")))
                    {
                        // Deletes all rows, of all types or of one type, after removing "AND" from
                        // the filter text.
                        nRowsAffected = oSQliteFunction.deleteData(Source.SCF_IGNORE + whereclause.Replace("AND", string.Empty));
                        if (oRemoveFromIgnoreList_Updating != null)
                        {
                            oRemoveFromIgnoreList_Updating(string.Format(cResourceManager.LoadString("strAllItemUpdated"), nRowsAffected));
                        }
                    }
                    else if (oRemoveFromIgnoreList_Updating != null)
                    {
                        // Reached when the user declines removing everything; nothing is deleted.
                        oRemoveFromIgnoreList_Updating(cResourceManager.LoadString("strOperationCancelled"));
                    }
                }
                // True also when the table is missing or the user cancelled; false means only that
                // an exception occurred.
                bSucceed = true;
            }
            catch (Exception ex)
            {
                bSucceed = false;
                oUtil.WriteToFile(String.Format("RemoveFromIgnoreList :{0}", ex.Message));
            }
            return bSucceed;
        }

        /// <summary>
        /// Query and retrieve spyware Name from respective Database for Realtime Resident
        /// </summary>
        /// <param name="key">Data Id in the Corresponding Database</param>
        /// <param name="oDataType">Database Type</param>
        /// <returns>Spyware Name with Category (Used in the Resident Notification)</returns>
        public string QuerySpywareName(Object key, cEnums.eDbType oDataType)
        {
            // Returns the name for a database id, passed through EncryptString. Exceptions are not
            // caught here, and a null key fails at GetType.
            string sMalwareInformation = string.Empty;

            // The database file is chosen from the data type, and the table name below is the
            // enum's name.
            oSQliteFunction.CreateConnection(EnumUtils.DBFileNameValueOf(oDataType));
            // Long ids are inserted unquoted. For example, 42L with Registry gives "Select Name
            // from Registry where ID=42". Any other key is quoted, with its single quotes doubled.
            if (key.GetType() == typeof(long))
            {
                sMalwareInformation = oSQliteFunction.getScalarString(string.Format("Select Name from {0} where ID={1}", oDataType.ToString(), (long)key));
            }
            else
            {
                sMalwareInformation = oSQliteFunction.getScalarString(string.Format("Select Name from {0} where ID='{1}'", oDataType.ToString(), key.ToString().Replace("'", "''")));
            }
            // The scalar name is passed through EncryptString before being returned to the
            // resident notification.
            return oUtil.EncryptString(sMalwareInformation);
        }
    }
    #endregion
}
