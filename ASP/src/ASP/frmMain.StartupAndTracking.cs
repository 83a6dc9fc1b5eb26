/*
 * Handles startup chores and usage tracking for the main window: removing leftover configurator
 * folders, running launch-time and utility-kit checks on background workers, and sending analytics
 * event hits. Tracking goes either through FireEventTrackingPixelInThread, which queues
 * FireEventTrackingPixel on the thread pool, or through FireEventTracking and URLTracker, which
 * post TrackUrlEvent to the form's UI thread with BeginInvoke. PopulateItems reads hardware
 * details once and, depending on command-line flags, records install dates and opens the
 * after-install address through FireAfterInstallURL. InitializeComponent builds the form, tray
 * icon and menus and wires each background worker and the timer to its handler. Most handlers
 * catch exceptions and write them to cGlobal.Logger.
 */
using ASP;
using Microsoft.Win32;
using ScanEngine;
using ScanEngine.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Threading;
using System.Timers;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Windows.Forms;

namespace ASP
{
	public partial class frmMain : Form
	{
		private void CleanConfiguratorFolders()
		{
			try
			{
				// Each name is joined to the common application data folder plus the company name;
				// folders that exist are deleted recursively and missing ones are skipped.
				List<string> folders = new List<string>
				{
					"92ee133e-1f57-499c-b1d5-54ac952fed88",
					"56ca399e-81c2-43ec-81b4-bb3b6dd2c974",
					"9564b195-e276-43cb-a2fb-c19016020c24",
					"2CA2FEE6-D0CB-73B1-666D-E4A6CF804446",
					"40095570-7a94-4ae8-9416-b1d9bd2a0dd5",
					"FF928FFB-D4E8-2259-4C90-CA7CF1F7A834"
				};
				string rootConfiguratorFldr = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), cGlobal.GetCompanyName());
				using (List<string>.Enumerator enumerator = folders.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						string subRoot = enumerator.Current;
						string foldername = Path.Combine(rootConfiguratorFldr, subRoot);
						if (Directory.Exists(foldername))
						{
							// If a file inside is locked, the exception leaves the loop, so the
							// remaining folders in the list stay and only the message is logged.
							Directory.Delete(foldername, true);
						}
					}
				}
				rootConfiguratorFldr = string.Empty;
			}
			catch (Exception ex)
			{
				cGlobal.Logger.WriteToFile(string.Format("{0} -> Exception in Clean : {1}", Name, ex.Message));
			}
		}

		private void ResetToShowcase()
		{
			try
			{
				if (cGlobal.bResetToShowcase)
				{
					webMainWindow.UIThread(new Action(ShowPowerBundleTab));
				}
			}
			catch (Exception ex)
			{
				cGlobal.Logger.WriteToFile(string.Format("{0} -> ResetToShowcase : {1}", Name, ex.Message));
			}
		}

		private void bgWorkerOnLaunch_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				// Runs on bgWorkerOnLaunch's worker thread; when offline the utility-kit check is
				// skipped entirely and nothing is logged.
				if (cWin32APIs.IsInternetConnected())
				{
					oSettingsUI.oUpdator.Check_Utility_kit();
				}
			}
			catch (Exception ex)
			{
				cGlobal.Logger.WriteToFile(string.Format("{0} -> Exception in DoWork_venyUes5 : {1}", Name, ex.Message));
			}
		}

		private void bgWorkerOnLaunch_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			try
			{
			}
			catch (Exception ex)
			{
				cGlobal.Logger.WriteToFile(string.Format("{0} -> Exception in RunWorkerCompleted_eMYHXcfZm5 : {1}", Name, ex.Message));
			}
		}

		public void FireEventTrackingPixelInThread(string format, params object[] args)
		{
			try
			{
				// The lambda captures format and args, so the caller returns at once; this try
				// only covers queueing, and exceptions thrown inside the work item are not caught
				// here.
				ThreadPool.QueueUserWorkItem(state => FireEventTrackingPixel(format, args));
			}
			catch (Exception ex)
			{
				cGlobal.Logger.WriteToFile(string.Format("{0} -> Exception in FireEventTrackingPixelInThread : {1}", Name, ex.Message));
			}
		}

		private void FireEventTracking(string format, params object[] args)
		{
			try
			{
				// A format whose placeholders need more args than given throws FormatException,
				// which is logged instead of reaching URLTracker.
				string asowinapp = string.Format(format, args);
				URLTracker(asowinapp, "asowinapp", "btnclick", 1);
			}
			catch (Exception ex)
			{
				cGlobal.Logger.WriteToFile(string.Format("{0} -> Exception in startScanningProcessAfterRegistration {1}", Name, ex.Message));
			}
		}

		private void URLTracker(string eventLabel, string eventCategory = "asowinapp", string eventAction = "btnclick", int eventValue = 1)
		{
			try
			{
				// BeginInvoke queues the call on the form's UI thread without waiting; if the
				// window handle does not exist yet it throws, and the error is logged.
				BeginInvoke(new Action(() => TrackUrlEvent(eventLabel, eventCategory, eventAction, eventValue)));
			}
			catch (Exception ex)
			{
				cGlobal.Logger.WriteToFile(string.Format("{0} -> Exception in URLTracker : {1}", Name, ex.Message));
			}
		}

		public static string ReturnFormattedPixelURL(string eventLabel, string eventCategory = "asowinapp", string eventAction = "btnclick", int eventValue = 1)
		{
			try
			{
				// Placeholders are filled with Replace, not string.Format, so values go in
				// verbatim without URL encoding and both {5} slots get the MAC address; with the
				// defaults the query reads ec=asowinapp&ea=btnclick&...&ev=1.
				string pixelURL = "https://www.google-analytics.com/collect?v=1&a=1877561718&t=event&ec={0}&ea={1}&el={2}&ev={3}&_u={4}&z={5}&tid=UA-00000000-0&cn=peldavex&cs=peldavex&cm=pc&cid={5}";
				pixelURL = pixelURL.Replace("{4}", cGlobal.ASP_GA_ID).Replace("{5}", ScanEngine.Utils.CUtils.MacAddress)
					.Replace("{0}", eventCategory)
					.Replace("{1}", eventAction)
					.Replace("{2}", eventLabel)
					.Replace("{3}", eventValue.ToString());
				return pixelURL;
			}
			catch (Exception)
			{
				// Any failure yields an empty string, so callers must allow for a blank URL.
				return string.Empty;
			}
		}

		public void ThanksGiving()
		{
			// While the app is busy neither the hit nor the page is sent.
			if (cGlobal.IsAppBusy())
				return;
			// Registered and not expired picks the registered event; an unregistered or expired
			// copy picks the trial event. The hit is queued before the page opens.
			if (!cGlobal.cRegDetails.IsExpired && cGlobal.cRegDetails.IsRegistered)
			{
				Program.MainForm.FireEventTrackingPixelInThread("https://www.google-analytics.com/collect?v=1&a=1877561718&t=event&ec=btnclick&ea={0}&el=Scan Screen&ep=user_id&ev=1&_u={1}&z=1877561718&tid=UA-00000000-0&cn=peldavex&cs=peldavex&cm=pc&cid=1877561718", new object[]
				{
					cEnums.eUTM_BTN_TYPE.SHOWCASE_REGISTERED_CLICK_fifteen.ToString(),
					"aAZSC54EX2"
				});
			}
			else
			{
				Program.MainForm.FireEventTrackingPixelInThread("https://www.google-analytics.com/collect?v=1&a=1877561718&t=event&ec=btnclick&ea={0}&el=Scan Screen&ep=user_id&ev=1&_u={1}&z=1877561718&tid=UA-00000000-0&cn=peldavex&cs=peldavex&cm=pc&cid=1877561718", new object[]
				{
					cEnums.eUTM_BTN_TYPE.SHOWCASE_TRAIL_CLICK_fifteen.ToString(),
					"aAZSC54EX2"
				});
			}
			// Not inside a try, so a failure to start the default handler reaches the caller.
			Process.Start(cGlobal.THANKS_GIVING);
		}

		private void frmMain_Move(object sender, EventArgs e)
		{
		}

		private void lblFrmHeader_MouseMove(object sender, MouseEventArgs e)
		{
		}

		private void tmrRestartUTM_Elapsed(object sender, ElapsedEventArgs e)
		{
			try
			{
				// System.Timers.Timer raises Elapsed on a pool thread here, since no
				// SynchronizingObject is set; stopping on the first tick makes it fire once per
				// start.
				if (this.tmrRestartUTM != null)
				{
					this.tmrRestartUTM.Stop();
					this.tmrRestartUTM.Enabled = false;
				}
			}
			catch (Exception ex)
			{
				cGlobal.Logger.WriteToFile(string.Format("{0} -> Exception in RestartUTMApp : {1}", Name, ex.Message));
			}
		}

		public void StartupProtection()
		{
			try
			{
			}
			catch (Exception ex)
			{
				cGlobal.Logger.WriteToFile(string.Format("{0} -> Exception in StartupProtection : {1}", Name, ex.Message));
			}
		}

		private void bgWorkerKitAndUpdateCheck_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				// The control is shown first and hidden below when the kit turns out to be
				// unavailable.
				webMainWindow.UIThread(new Action(ShowUtilityKitUiControl));
				string utilityDBPath = Path.Combine(cGlobal.Logger.getAppDataApplicationPath(), "UtilitiesDetails.ini");
				bool kitexists = true;
				// The updater check runs only when UtilitiesDetails.ini is absent; when the file
				// exists kitexists stays true and dicUtilities alone decides.
				if (!System.IO.File.Exists(utilityDBPath))
				{
					kitexists = oSettingsUI.oUpdator.Check_Utility_kit();
				}
				// For example, the file present but dicUtilities null or empty leads to the hide
				// branch.
				if (kitexists && cGlobal.dicUtilities != null && cGlobal.dicUtilities.Count > 0)
				{
					webMainWindow.UIThread(new Action(CallFakeAntivirusORProtectPC));
					Program.MainForm.FireEventTrackingPixelInThread("https://www.google-analytics.com/collect?v=1&a=1877561718&t=event&ec=btnclick&ea={0}&el=utility tab loaded&ep=user_id&ev=1&_u={1}&z=utility tab loaded&tid=UA-00000000-0&cn=peldavex&cs=peldavex&cm=pc&cid=1877561718", new object[]
					{
						cEnums.eUTM_BTN_TYPE.UIUtilityTab.ToString(),
						"aAZSC54EX2"
					});
				}
				else
				{
					webMainWindow.UIThread(new Action(HideUtilityKitUiControl));
				}
			}
			catch (Exception ex)
			{
				cGlobal.Logger.WriteToFile(string.Format("{0} -> Exception in bgWorker1_DoWork : {1}", Name, ex.Message));
			}
		}

		private void bgWorkerKitAndUpdateCheck_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			try
			{
			}
			catch (Exception ex)
			{
				cGlobal.Logger.WriteToFile(string.Format("{0} -> Exception in bgWorker1_RunWorkerCompleted : {1}", Name, ex.Message));
			}
		}

		public static void PopulateItems(bool b25PerClenDone)
		{
			try
			{
				// All work, hardware lookups included, runs only while bItemsPopulated is false.
				if (!bItemsPopulated)
				{
					cGlobal.sRam = cGlobal.GetRam();
					cGlobal.sModelNo = cGlobal.GetModelNo();
					cGlobal.sProcessorName = cGlobal.GetProcessorName();
					HHash.GetHardwareHash();
					// A first-install flag without A_RECORD_ALREADY stores the install date as
					// dd/MM/yyyy and UTC ticks; otherwise OVERWRITE passes the date to
					// cGlobal.xWudVBhMWk. Both branches open the after-install address.
					if (cGlobal.lsCommandLineArgs.Contains("q2bmMcI04q") && !cGlobal.lsCommandLineArgs.Contains("A_RECORD_ALREADY"))
					{
						cGlobal.oRegistrySettings.FirstInstallDate = DateTime.Now.ToString("dd/MM/yyyy");
						cRegistrySettings.utmInstalledDate = DateTime.UtcNow.Ticks.ToString();
						FireAfterInstallURL(Convert.ToString(System.Configuration.ConfigurationManager.AppSettings["AfterInstallAddress"]));
					}
					else if (cGlobal.lsCommandLineArgs.Contains("OVERWRITE"))
					{
						cGlobal.xWudVBhMWk(DateTime.Now.ToString("dd/MM/yyyy"));
						FireAfterInstallURL(Convert.ToString(System.Configuration.ConfigurationManager.AppSettings["AfterInstallAddress"]));
					}
				}
			}
			catch (Exception ex)
			{
				cGlobal.Logger.WriteToFile(string.Format("{0} -> Exception in PopulateItems : {1}", "frmMain", ex.Message));
			}
		}

		public static void FireAfterInstallURL(string surl)
		{
			try
			{
				// The key is opened read-only under the app's registry path and is null when
				// absent.
				RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(cGlobal.GetAppRegKeyPath() + "\\7u04Lq4OdbVyaENALx", false);
				if (key != null)
				{
					Convert.ToString(key.GetValue("OTPCollectionDone", string.Empty));
				}
				key = null;
				// The URL gets tracking parameters added and is opened with the default handler;
				// any failure here is swallowed without a log entry.
				Process.Start(cGlobal.AddTrackingParams(surl, ""));
			}
			catch (Exception)
			{
			}
		}

		protected override void Dispose(bool disposing)
		{
			// components owns the context menus, notify icon and image list created with it, so
			// disposing it releases them together.
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The browser control is fixed at 1070x685 inside a borderless 1072x687 client area, and
		/// the tray icon is visible as soon as it is built.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
			this.webMainWindow = new System.Windows.Forms.WebBrowser();
			this.NotifyIconContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem2 = new System.Windows.Forms.ToolStripMenuItem();
			this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
			this.bgWorker1 = new System.ComponentModel.BackgroundWorker();
			this.bgWorker2 = new System.ComponentModel.BackgroundWorker();
			this.bgWorker3 = new System.ComponentModel.BackgroundWorker();
			this.bgWorker4 = new System.ComponentModel.BackgroundWorker();
			this.bgWorker5 = new System.ComponentModel.BackgroundWorker();
			this.bgWorker6 = new System.ComponentModel.BackgroundWorker();
			this.bgWorker7 = new System.ComponentModel.BackgroundWorker();
			this.cmsMain = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.imgLanguage = new System.Windows.Forms.ImageList(this.components);
			this.tmrRestartUTM = new System.Timers.Timer();
			this.oBgUpdater = new System.ComponentModel.BackgroundWorker();
			this.bgWorkerOnLaunch = new System.ComponentModel.BackgroundWorker();
			this.lbDistribution = new ScanEngine.UIControls.TransparentLabel();
			this.lbStatus = new ScanEngine.UIControls.TransparentLabel();
			this.bgWorkerKitAndUpdateCheck = new System.ComponentModel.BackgroundWorker();
			this.NotifyIconContextMenu.SuspendLayout();
			base.SuspendLayout();
			this.webMainWindow.Location = new System.Drawing.Point(1, 1);
			this.webMainWindow.Margin = new System.Windows.Forms.Padding(0);
			this.webMainWindow.MaximumSize = new System.Drawing.Size(1070, 685);
			this.webMainWindow.MinimumSize = new System.Drawing.Size(1070, 685);
			this.webMainWindow.Name = "webMainWindow";
			this.webMainWindow.ScrollBarsEnabled = false;
			this.webMainWindow.Size = new System.Drawing.Size(1070, 685);
			this.webMainWindow.TabIndex = 0;
			this.webMainWindow.VisibleChanged += new System.EventHandler(this.webMainWindow_VisibleChanged);
			this.webMainWindow.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.webMainWindow_PreviewKeyDown);
			this.NotifyIconContextMenu.Font = new System.Drawing.Font("Segoe UI", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.NotifyIconContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
			{
				this.menuItem1,
				this.menuSeparator,
				this.menuItem2
			});
			this.NotifyIconContextMenu.Name = "RightClick";
			this.NotifyIconContextMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.NotifyIconContextMenu.Size = new System.Drawing.Size(239, 54);
			this.menuItem1.Name = "menuItem1";
			this.menuItem1.Size = new System.Drawing.Size(238, 22);
			this.menuItem1.Text = "Show Welviria Antivirus";
			this.menuItem1.Click += new System.EventHandler(this.ShowOfflineUIMenu_Click);
			this.menuSeparator.Name = "menuSeparator";
			this.menuSeparator.Size = new System.Drawing.Size(235, 6);
			this.menuItem2.Name = "killScanProcessNotifyicon";
			this.menuItem2.Size = new System.Drawing.Size(238, 22);
			this.menuItem2.Text = "Stop ongoing process";
			this.menuItem2.Click += new System.EventHandler(this.remScanProcessNotifyicon_Click);
			this.notifyIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			this.notifyIcon.ContextMenuStrip = this.NotifyIconContextMenu;
			this.notifyIcon.Icon = (System.Drawing.Icon)componentResourceManager.GetObject("NotifyIconEvent.Icon");
			this.notifyIcon.Visible = true;
			this.notifyIcon.BalloonTipClicked += new System.EventHandler(this.NotifyIconEvent_BalloonTipClicked);
			this.notifyIcon.DoubleClick += new System.EventHandler(this.NotifyIconEvent_DoubleClick);
			this.bgWorker1.WorkerReportsProgress = true;
			this.bgWorker1.WorkerSupportsCancellation = true;
			this.bgWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwClean_DoWork);
			this.bgWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwClean_RunWorkerCompleted);
			this.bgWorker2.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwOptionalClean_DoWork);
			this.bgWorker2.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwOptionalClean_RunWorkerCompleted);
			this.bgWorker3.DoWork += new System.ComponentModel.DoWorkEventHandler(this.SendScanLog);
			this.bgWorker3.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.sendLogWorker_Completed);
			this.bgWorker5.DoWork += new System.ComponentModel.DoWorkEventHandler(this.Worker_DoWork);
			this.bgWorker5.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.Worker_RunWorkerCompleted);
			this.bgWorker6.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bWorker_2_DoWork);
			this.bgWorker7.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bWorker_1_DoWork);
			this.bgWorker7.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bWorker_3_RunWorkerCompleted);
			this.cmsMain.ImageList = this.imgLanguage;
			this.cmsMain.Name = "cmsMain";
			this.cmsMain.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.ChangeUILanguage);
			this.tmrRestartUTM.Elapsed += new System.Timers.ElapsedEventHandler(this.tmrRestartUTM_Elapsed);
			this.bgWorker4.WorkerReportsProgress = true;
			this.bgWorker4.WorkerSupportsCancellation = true;
			this.bgWorker4.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorkerTimerScanExecuter_DoWork);
			this.oBgUpdater.WorkerReportsProgress = true;
			this.oBgUpdater.WorkerSupportsCancellation = true;
			this.oBgUpdater.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorkerProgressUpd_DoWork);
			this.oBgUpdater.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.TasktCompleted);
			this.bgWorkerOnLaunch.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerOnLaunch_DoWork);
			this.bgWorkerOnLaunch.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorkerOnLaunch_RunWorkerCompleted);
			this.lbDistribution.Location = new System.Drawing.Point(6, 2);
			this.lbDistribution.Name = "lbDistribution";
			this.lbDistribution.Size = new System.Drawing.Size(865, 45);
			this.lbDistribution.TabIndex = 1;
			this.lbDistribution.TabStop = false;
			this.lbDistribution.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblProdName_MouseDown);
			this.lbDistribution.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblFrmHeader_MouseMove);
			this.lbStatus.Location = new System.Drawing.Point(23, 24);
			this.lbStatus.Name = "lbStatus";
			this.lbStatus.Size = new System.Drawing.Size(75, 23);
			this.lbStatus.TabIndex = 2;
			this.lbStatus.TabStop = false;
			this.bgWorkerKitAndUpdateCheck.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerKitAndUpdateCheck_DoWork);
			this.bgWorkerKitAndUpdateCheck.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorkerKitAndUpdateCheck_RunWorkerCompleted);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.FromArgb(89, 89, 105);
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			base.ClientSize = new System.Drawing.Size(1072, 687);
			base.Controls.Add(this.lbDistribution);
			base.Controls.Add(this.webMainWindow);
			base.Controls.Add(this.lbStatus);
			this.Font = new System.Drawing.Font("Segoe UI", 10f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			base.Icon = (System.Drawing.Icon)componentResourceManager.GetObject("$Icon");
			this.KeyPreview = true;
			base.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.MinimumSize = new System.Drawing.Size(1072, 685);
			base.Name = "Welviria Antivirus";
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Welviria Antivirus";
			base.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
			base.Load += new System.EventHandler(this.frmMain_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.wm_help_Click);
			base.Move += new System.EventHandler(this.frmMain_Move);
			this.NotifyIconContextMenu.ResumeLayout(false);
			base.ResumeLayout(false);
		}
	}
}
