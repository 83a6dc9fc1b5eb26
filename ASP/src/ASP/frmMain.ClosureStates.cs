/*
 * Small holder classes nested in the main form each keep an owner reference and a few captured
 * values, and expose one or two parameterless methods that act on the form. Those methods push
 * scan and clean progress into the embedded browser pages or WinForms controls, show yes/no
 * prompts, drive the settings screen's update download, read the window handle, and fill in
 * found-item names and paths. A caller fills the public fields first and then invokes the method,
 * so every field a method reads must already be set. The file ends with the numbering of the main
 * screen tabs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.ServiceProcess;
using System.Web;
using System.Web.Security;
using System.Windows.Forms;
using libyaraNET;
using Microsoft.Win32;
using ScanEngine;
using ScanEngine.Core;
using ScanEngine.Utils;

namespace ASP
{
	public partial class frmMain : Form
	{
		private sealed partial class ScanTrackingState
		{
			public frmMain Owner;

			public int mK8OcWoG9L8;

			public int Y2eOcGYeaVo;

			internal void SendScanTracking()
			{
				// The sum of the two counters is passed first and each counter follows on its own,
				// so values 3 and 5 send 8, then 5, then 3; the infection counts are read from the
				// owner's scan engine when the call runs.
				Owner.LoadUrlForTrackingSilently(cGlobal.ReportOnlineScanRecorder(StringDecoder.Decode(unchecked(-(-2018462617)) ^ 2019108999), Owner.oScannerUI.oScanEngine.CookiesInfectionCount, Owner.oScannerUI.oScanEngine.MemoryInfectionCount, Owner.oScannerUI.oScanEngine.RegistryInfectionCount, Owner.oScannerUI.oScanEngine.FileInfectionCount, Owner.oScannerUI.oScanEngine.WindowsSettingInfectionCount, mK8OcWoG9L8 + Y2eOcGYeaVo, Owner.oScannerUI.oScanEngine.TotalCategoriesScanned, Y2eOcGYeaVo, mK8OcWoG9L8));
			}
		}

		private sealed class ScanPromptState
		{
			public DialogResult Result;

			public ScanTrackingState Scan;

			public ScanPromptState()
			{
				QSWFnGOjBFrQjiIExa6l.wNX6XROjAHZToBA2Y9Ch.UPbOgXZSkUw();
			}

			/// <summary>
			/// Result holds the Yes or No answer for the caller to read after the call, and
			/// Scan.Owner is used as the dialog's parent window.
			/// </summary>
			internal void ShowPrompt()
			{
				Result = cMessageBox.Show(Scan.Owner, global::ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(-333013728 ^ -331432076)), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.YesNo, cMessageBox.CMIcon.Information);
			}
		}

		private sealed class HandleState
		{
			public uint WindowHandle;

			public frmMain Owner;

			public HandleState()
			{
				QSWFnGOjBFrQjiIExa6l.wNX6XROjAHZToBA2Y9Ch.UPbOgXZSkUw();
			}

			internal void ReadHandle()
			{
				// The IntPtr-to-int conversion throws OverflowException for a handle outside the
				// 32-bit range, and the int-to-uint cast then reinterprets negatives in the
				// default unchecked context, so -1 becomes 4294967295.
				WindowHandle = (uint)(int)Owner.Handle;
			}
		}

		private sealed class SpywareNameState
		{
			public KeyValuePair<string, List<cFoundItems>> Entry;

			public SpywareNameState()
			{
				QSWFnGOjBFrQjiIExa6l.wNX6XROjAHZToBA2Y9Ch.UPbOgXZSkUw();
			}

			/// <summary>
			/// Copies the entry's key into the item as its name; Windows-settings items are also
			/// forced to NoActionTaken, while items from other areas keep their action.
			/// </summary>
			internal void ApplyName(cFoundItems Item)
			{
				Item.SpywareName = Entry.Key;
				if (Item.FoundArea == cEnums.eScanArea.WindowsSettings)
				{
					Item.ActionPerformed = cEnums.eActionType.NoActionTaken;
				}
			}
		}

		private sealed class ResultSpywareNameState
		{
			public KeyValuePair<string, List<cFoundItems>> Entry;

			public ResultSpywareNameState()
			{
				QSWFnGOjBFrQjiIExa6l.wNX6XROjAHZToBA2Y9Ch.UPbOgXZSkUw();
			}

			/// <summary>
			/// Applies the same rule as SpywareNameState.ApplyName to the item it is given.
			/// </summary>
			internal void ApplyName(cFoundItems Item)
			{
				Item.SpywareName = Entry.Key;
				if (Item.FoundArea == cEnums.eScanArea.WindowsSettings)
				{
					Item.ActionPerformed = cEnums.eActionType.NoActionTaken;
				}
			}
		}

		private sealed class EnvVarsState
		{
			public cFileCacheManager CacheManager;

			/// <summary>
			/// Neither delegate field is assigned or called in these classes.
			/// </summary>
			public Action<cFoundItems> ExpandAction;

			public Action<cFoundItems> ExpandResultAction;

			public EnvVarsState()
			{
				QSWFnGOjBFrQjiIExa6l.wNX6XROjAHZToBA2Y9Ch.UPbOgXZSkUw();
			}

			/// <summary>
			/// Only Memory, FileSystem and Cookies items change; registry or Windows-settings items
			/// pass through untouched. A FileSystem item whose PackedType is not CompressedZip has
			/// its DisplayValue cleared to the empty string, while a CompressedZip item gets its
			/// DisplayValue expanded like Value_1.
			/// </summary>
			internal void ExpandPaths(cFoundItems x)
			{
				if (x.FoundArea == cEnums.eScanArea.Memory || x.FoundArea == cEnums.eScanArea.FileSystem || x.FoundArea == cEnums.eScanArea.Cookies)
				{
					x.Value_1 = CacheManager.CheckForEnvVars(x.Value_1);
					x.DisplayValue = ((x.PackedType != cEnums.ePackedType.CompressedZip) ? string.Empty : CacheManager.CheckForEnvVars(x.DisplayValue));
				}
			}

			/// <summary>
			/// Applies the same path rules as ExpandPaths.
			/// </summary>
			internal void ExpandResultPaths(cFoundItems x)
			{
				if (x.FoundArea == cEnums.eScanArea.Memory || x.FoundArea == cEnums.eScanArea.FileSystem || x.FoundArea == cEnums.eScanArea.Cookies)
				{
					x.Value_1 = CacheManager.CheckForEnvVars(x.Value_1);
					x.DisplayValue = ((x.PackedType != cEnums.ePackedType.CompressedZip) ? string.Empty : CacheManager.CheckForEnvVars(x.DisplayValue));
				}
			}
		}

		private sealed class ScanProgressState
		{
			public cProgressArgs Args;

			public frmMain Owner;

			public ScanProgressState()
			{
				QSWFnGOjBFrQjiIExa6l.wNX6XROjAHZToBA2Y9Ch.UPbOgXZSkUw();
			}

			/// <summary>
			/// The four On/Off pairs differ only in the script name they call; each sends the scan
			/// area converted with Convert.ToString plus 1 for On or 0 for Off, whereas
			/// UpdateStatus sends the area cast to int.
			/// </summary>
			internal void ScriptAreaOn1()
			{
				Owner.oScannerUI.webScaner.Document.InvokeScript(StringDecoder.Decode(-1568416047 ^ -1567159217), new object[2]
				{
					Convert.ToString(Args.ScanArea),
					1
				});
			}

			internal void ScriptAreaOff1()
			{
				Owner.oScannerUI.webScaner.Document.InvokeScript(StringDecoder.Decode(unchecked(-1160610222 + 343204730) ^ -816598190), new object[2]
				{
					Convert.ToString(Args.ScanArea),
					0
				});
			}

			internal void ScriptAreaOn2()
			{
				Owner.oScannerUI.webScaner.Document.InvokeScript(StringDecoder.Decode(1085409886 ^ 1084676288), new object[2]
				{
					Convert.ToString(Args.ScanArea),
					1
				});
			}

			internal void ScriptAreaOff2()
			{
				Owner.oScannerUI.webScaner.Document.InvokeScript(StringDecoder.Decode(unchecked(1426240080 + 1260482447) ^ -1607404735), new object[2]
				{
					Convert.ToString(Args.ScanArea),
					0
				});
			}

			internal void ScriptAreaOn3()
			{
				Owner.oScannerUI.webScaner.Document.InvokeScript(StringDecoder.Decode(-79101228 ^ -77737910), new object[2]
				{
					Convert.ToString(Args.ScanArea),
					1
				});
			}

			internal void ScriptAreaOff3()
			{
				Owner.oScannerUI.webScaner.Document.InvokeScript(StringDecoder.Decode(851971016 ^ 853334358), new object[2]
				{
					Convert.ToString(Args.ScanArea),
					0
				});
			}

			internal void ScriptAreaOn4()
			{
				Owner.oScannerUI.webScaner.Document.InvokeScript(StringDecoder.Decode(1814829144 ^ 1815661254), new object[2]
				{
					Convert.ToString(Args.ScanArea),
					1
				});
			}

			internal void ScriptAreaOff4()
			{
				Owner.oScannerUI.webScaner.Document.InvokeScript(StringDecoder.Decode(1211126853 ^ 1210353371), new object[2]
				{
					Convert.ToString(Args.ScanArea),
					0
				});
			}
		}

		private sealed class ScanStatusState
		{
			public int ProgressValue;

			public ScanProgressState Progress;

			public ScanStatusState()
			{
				QSWFnGOjBFrQjiIExa6l.wNX6XROjAHZToBA2Y9Ch.UPbOgXZSkUw();
			}

			internal void UpdateStatus()
			{
				// The script gets five arguments in a fixed order: message, area as int, total
				// items found, ProgressValue and file scan count. ProgressValue comes from this
				// holder and not from Args.Progress.
				Progress.Owner.oScannerUI.webScaner.Document.InvokeScript(StringDecoder.Decode((-1383952478 >> 5) ^ -42383087), new object[5]
				{
					Progress.Args.CustomMessage,
					(int)Progress.Args.ScanArea,
					Progress.Owner.oScannerUI.oScanEngine.TotalItemsFound,
					ProgressValue,
					Progress.Owner.oScannerUI.oScanEngine.FileScanCount
				});
			}
		}

		private sealed class CleanProgressState
		{
			public cProgressArgs Args;

			public frmMain Owner;

			public CleanProgressState()
			{
				QSWFnGOjBFrQjiIExa6l.wNX6XROjAHZToBA2Y9Ch.UPbOgXZSkUw();
			}

			internal void UpdateProgressBar()
			{
				Owner.oCleanerUI.prgBarClean.Style = ProgressBarStyle.Continuous;
				// Maximum must be set before Value, because ProgressBar.Value throws
				// ArgumentOutOfRangeException outside Minimum..Maximum; with an old Maximum of 100
				// and new values 500 and 300, setting Value first would throw.
				Owner.oCleanerUI.prgBarClean.Maximum = Args.MaxCount;
				Owner.oCleanerUI.prgBarClean.Value = Args.Progress;
			}

			internal void UpdateLabel()
			{
				Owner.oCleanerUI.clblCleanItem.Text = Args.CustomMessage;
			}
		}

		private sealed class ProgressMessageState
		{
			public string Message;

			public frmMain Owner;

			public ProgressMessageState()
			{
				QSWFnGOjBFrQjiIExa6l.wNX6XROjAHZToBA2Y9Ch.UPbOgXZSkUw();
			}

			internal void ShowProgress()
			{
				// The progress window's Owner is set before Show so it is tied to the main form
				// when it appears.
				Owner.oShowProgressTrans.Owner = Owner;
				Owner.oShowProgressTrans.Show(Owner, Message);
			}
		}

		private sealed class BrowserReadyState
		{
			public bool IsComplete;

			public frmMain Owner;

			public BrowserReadyState()
			{
				QSWFnGOjBFrQjiIExa6l.wNX6XROjAHZToBA2Y9Ch.UPbOgXZSkUw();
			}

			internal void CheckReady()
			{
				// Only Complete yields true; Loading, Loaded or Interactive all give false.
				IsComplete = (Owner.webMainWindow.ReadyState == WebBrowserReadyState.Complete);
			}
		}

		private sealed class UpdateNowState
		{
			public bool StartScanAfterUpdate;

			public bool ShowUpdateMessage;

			public object Sender;

			public EventArgs Args;

			public frmMain Owner;

			public UpdateNowState()
			{
				QSWFnGOjBFrQjiIExa6l.wNX6XROjAHZToBA2Y9Ch.UPbOgXZSkUw();
			}

			internal void ApplyStartScan()
			{
				Owner.oSettingsUI.StartScanAfterUpdate = StartScanAfterUpdate;
			}

			/// <summary>
			/// The flag and tab index 4 are set before the click handler is called, so the handler
			/// runs with them already in place.
			/// </summary>
			internal void DownloadUpdate()
			{
				Owner.oSettingsUI.ShowUpateMSG = ShowUpdateMessage;
				Owner.oSettingsUI.cTabUpdateSettings.Checked = true;
				Owner.oSettingsUI.cTabMainSettings.SelectedIndex = 4;
				Owner.oSettingsUI.cBtnDownloadUpdateNow_Click(Sender, Args);
			}

			/// <summary>
			/// Runs the same four steps as DownloadUpdate.
			/// </summary>
			internal void DownloadUpdateAgain()
			{
				Owner.oSettingsUI.ShowUpateMSG = ShowUpdateMessage;
				Owner.oSettingsUI.cTabUpdateSettings.Checked = true;
				Owner.oSettingsUI.cTabMainSettings.SelectedIndex = 4;
				Owner.oSettingsUI.cBtnDownloadUpdateNow_Click(Sender, Args);
			}
		}

		private sealed class HandlePtrState
		{
			public IntPtr WindowHandle;

			public frmMain Owner;

			public HandlePtrState()
			{
				QSWFnGOjBFrQjiIExa6l.wNX6XROjAHZToBA2Y9Ch.UPbOgXZSkUw();
			}

			internal void ReadHandle()
			{
				// Keeps the full IntPtr, so unlike HandleState no narrowing happens; reading
				// Form.Handle creates the window handle if it does not exist yet.
				WindowHandle = Owner.Handle;
			}
		}

		private sealed class LanguageMatchState
		{
			public string DisplayName;

			public LanguageMatchState()
			{
				QSWFnGOjBFrQjiIExa6l.wNX6XROjAHZToBA2Y9Ch.UPbOgXZSkUw();
			}

			/// <summary>
			/// Case-sensitive ordinal string equality, so a null DisplayName matches only a null
			/// name.
			/// </summary>
			internal bool Matches(cLanguageSettings x)
			{
				return x.DisplayName == DisplayName;
			}
		}

		private sealed class UpdatePromptState
		{
			public DialogResult Result;

			public UpdateStatusState Status;

			public UpdatePromptState()
			{
				QSWFnGOjBFrQjiIExa6l.wNX6XROjAHZToBA2Y9Ch.UPbOgXZSkUw();
			}

			internal void ShowPrompt()
			{
				// A NewUpdateAvailable status loads the first resource string, and every other
				// status loads the second.
				Result = cMessageBox.Show(Status.Owner, global::ScanEngine.Core.cResourceManager.LoadString((Status.UpdateStatus == cEnums.eUpdateStatus.NewUpdateAvailable) ? StringDecoder.Decode(1211126853 ^ 1210383757) : StringDecoder.Decode(823446777 ^ 822931079)), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.YesNo, cMessageBox.CMIcon.Information);
			}
		}

		private sealed class UpdateStatusState
		{
			public cEnums.eUpdateStatus UpdateStatus;

			public frmMain Owner;

			public UpdateStatusState()
			{
				QSWFnGOjBFrQjiIExa6l.wNX6XROjAHZToBA2Y9Ch.UPbOgXZSkUw();
			}
		}

		private sealed class ProductUpdateState
		{
			public cEnums.ePBProducts Product;

			public frmMain Owner;

			public ProductUpdateState()
			{
				QSWFnGOjBFrQjiIExa6l.wNX6XROjAHZToBA2Y9Ch.UPbOgXZSkUw();
			}

			/// <summary>
			/// Unlike UpdateNowState, the scan-after-update flag is always false and the message
			/// flag always true, and the product value is passed as the click handler's sender with
			/// null event args.
			/// </summary>
			internal void DownloadUpdate()
			{
				Owner.oSettingsUI.StartScanAfterUpdate = false;
				Owner.oSettingsUI.ShowUpateMSG = true;
				Owner.oSettingsUI.cTabUpdateSettings.Checked = true;
				Owner.oSettingsUI.cTabMainSettings.SelectedIndex = 4;
				Owner.oSettingsUI.cBtnDownloadUpdateNow_Click(Product, null);
			}
		}

		private sealed class ScriptCallState
		{
			public string ScriptName;

			public object[] Arguments;

			public frmMain Owner;

			public ScriptCallState()
			{
				QSWFnGOjBFrQjiIExa6l.wNX6XROjAHZToBA2Y9Ch.UPbOgXZSkUw();
			}

			/// <summary>
			/// The state argument is ignored; the single object parameter fits callback delegates
			/// such as SendOrPostCallback.
			/// </summary>
			internal void CallScript(object state)
			{
				Owner.webMainWindow.Document.InvokeScript(ScriptName, Arguments);
			}
		}

		private sealed class PixelState
		{
			public string Part1;

			public string Part2;

			public string Part3;

			public int Count;

			public frmMain Owner;

			public PixelState()
			{
				QSWFnGOjBFrQjiIExa6l.wNX6XROjAHZToBA2Y9Ch.UPbOgXZSkUw();
			}

			/// <summary>
			/// A new WebBrowser is created on each call. The completion handler is attached before
			/// Navigate so the event is not missed, and script error dialogs are suppressed. Any
			/// exception from building the URL or navigating is caught and discarded, so the caller
			/// continues.
			/// </summary>
			internal void LoadPixel()
			{
				try
				{
					string url = ReturnFormattedPixelURL(Part1, Part2, Part3, Count);
					WebBrowser browser = new WebBrowser();
					browser.DocumentCompleted += Owner.webBrowser_DocumentCompleted;
					browser.ScriptErrorsSuppressed = true;
					browser.Navigate(url);
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Numbering starts at 1 and each later member adds one, so idTabButtonScan is 2 and
		/// idTabNotification is 12; the default value 0 matches no member.
		/// </summary>
		public enum eScreenName
		{
			idTabButtonHome = 1,
			idTabButtonScan,
			idTabButtonQuarantine,
			idTableShields,
			idTabButtonSettings,
			idTabButtonRegister,
			idTabPowerBundle,
			idTabASO,
			idTabButtonScanResult,
			idTabCleanScreen,
			idTabUtilitiesKit,
			idTabNotification
		}
	}
}
