/*
 * Shows Windows-settings scan results in a borderless dialog whose content is an HTML page hosted
 * in a WebBrowser control. The form is its own ObjectForScripting, which needs ComVisible, so page
 * script can call its public methods such as CloseMain and OpenHelpLink. When the page has loaded,
 * the handler fills two script elements, sets the language, passes a positional array of labels
 * and a count, and adds one row per found item. CloseMain then writes each row's checkbox state
 * back into the item's ActionPerformed before closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using ASP.Properties;
using ScanEngine;
using ScanEngine.Core;
using ScanEngine.Utils;

namespace ASP.Nags
{
	[ComVisible(true)]
	[PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
	public class frmWindowsSettings : Form
	{
		
		public string Windows_Suffux_for_ini_key;

		private ScanEngine.Utils.CUtils oCUtils;

		/// <summary>
		/// Only the value lists are read when building rows, counting or writing back; the keys are
		/// never displayed.
		/// </summary>
		private Dictionary<string, List<cFoundItems>> dtResultsOfWinSettings;

		public frmWindowsSettings()
		{
			this.oCUtils = new CUtils();
            Dictionary<string, List<cFoundItems>> dictionary = new Dictionary<string, List<cFoundItems>>();
			this.DtResultsOfWinSettings = dictionary;
			this.Windows_Suffux_for_ini_key = string.Empty;
			this.InitializeComponent();
			this.webBrowser1.AllowWebBrowserDrop = false;
			this.webBrowser1.IsWebBrowserContextMenuEnabled = true;
			this.webBrowser1.WebBrowserShortcutsEnabled = false;
			this.webBrowser1.ObjectForScripting = this;
			this.webBrowser1.ScriptErrorsSuppressed = cGlobal.bSuppressScriptErrors;
			// The handler is attached before DocumentText is set, so the load started by that
			// assignment raises it.
			this.webBrowser1.DocumentCompleted += this.webBrowser1_DocumentCompleted;
			this.webBrowser1.PreviewKeyDown += this.webBrowser1_PreviewKeyDown;
			this.webBrowser1.DocumentText = Resources.DLG_Windows_Settings;
			this.Windows_Suffux_for_ini_key = string.Empty;
			// The suffix is set only for OS version 6.2 or later within major version 6, combined
			// with language identifier 0. It is appended to the resource keys in
			// AddWindowSettingResults, so those suffixed entries must exist.
			bool flag = Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor >= 2 && (int)cGlobal.oScanSettings.CurrentLangSettings.LangIdentifier == 0;
			if (flag)
			{
				this.Windows_Suffux_for_ini_key = ".SystemCarePro";
			}
		}

		public Dictionary<string, List<cFoundItems>> DtResultsOfWinSettings
		{
			get
			{
				return this.dtResultsOfWinSettings;
			}
			set
			{
                this.dtResultsOfWinSettings = value;
			}
		}

		private void webBrowser1_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			// Pressing F1 while the browser has focus opens the help link with the system's
			// default handler.
			bool flag = e.KeyCode == Keys.F1;
			if (flag)
			{
				Process.Start(cGlobal.GetHelpLinkURL());
			}
		}

		/// <summary>
		/// Fills the page's script elements with ids disableSelect and disableAlert from resources,
		/// skipping any that is absent.
		/// </summary>
		private void AddDisableHTMLSelectionScript()
		{
			HtmlElement htmlElement = this.webBrowser1.Document.GetElementsByTagName("head")[0];
			HtmlElement htmlElement2 = this.webBrowser1.Document.CreateElement("script");
			HtmlElement htmlElement3 = this.webBrowser1.Document.GetElementById("disableSelect");
			bool flag = htmlElement3 != null;
			if (flag)
			{
				((IfacesEnumsStructsClasses.IHTMLScriptElement)htmlElement3.DomElement).text = Resources.DisableSelection;
			}
			HtmlElement htmlElement4 = this.webBrowser1.Document.GetElementById("disableAlert");
			bool flag2 = htmlElement4 != null;
			if (flag2)
			{
				((IfacesEnumsStructsClasses.IHTMLScriptElement)htmlElement4.DomElement).text = Resources.alttxt;
			}
		}

		/// <summary>
		/// The steps run in this order. An exception in any of them is logged and skips the
		/// remaining steps.
		/// </summary>
		private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
		{
			try
			{
				this.AddDisableHTMLSelectionScript();
				this.webBrowser1.Document.InvokeScript("SetLang", new string[]
				{
					cGlobal.oScanSettings.CurrentLangSettings.NameAbbv
				});
				this.webBrowser1.Document.InvokeScript("InsertCacheCleanupItems", this.GetStrings());
				this.AddWindowSettingResults();
			}
			catch (Exception ex)
			{
				this.oCUtils.WriteToFile(string.Format("{0}: {1}", this, ex.Message));
			}
		}

		public void AddWindowSettingResults()
		{
			try
			{
				foreach (KeyValuePair<string, List<cFoundItems>> keyValuePair in this.DtResultsOfWinSettings)
				{
					foreach (ScanEngine.Core.cFoundItems foundItem in keyValuePair.Value)
					{
						// The arguments are the localized title and description, looked up by the
						// section's enum values plus the OS suffix. Next comes the section name,
						// the same name CloseMain joins with chkbx_ to find the checkbox. Last is
						// whether the item starts selected, which is false only for Ignored or
						// Skipped.
						this.webBrowser1.Document.InvokeScript("AddWinSettingResult", new object[]
						{
							cResourceManager.LoadString(EnumUtils.DBGeneralValueOf(foundItem.WindowsSettingSection) + this.Windows_Suffux_for_ini_key),
							cResourceManager.LoadString(EnumUtils.DescriptionValueOf(foundItem.WindowsSettingSection) + this.Windows_Suffux_for_ini_key),
							foundItem.WindowsSettingSection.ToString(),
							foundItem.ActionPerformed != ScanEngine.Core.cEnums.eActionType.Ignored && foundItem.ActionPerformed != ScanEngine.Core.cEnums.eActionType.Skipped
						});
					}
				}
			}
			catch (Exception ex)
			{
				this.oCUtils.WriteToFile(string.Format("{0}: {1}", this, ex.Message));
			}
		}

		public string[] GetStrings()
		{
			// The page receives these entries by position. The fifth entry is the total number of
			// found items across all lists, so lists of 3 and 2 items give "5". If a lookup
			// throws, the entries gathered so far are still returned.
			List<string> list = new List<string>();
			try
			{
				list.Add(cResourceManager.LoadString("IDS_TOTAL_ISSUES"));
				list.Add(cResourceManager.LoadString("IDS_OPTIMAZATION_ISSUE"));
				list.Add(cResourceManager.LoadString("IDS_MSG_ProtectionDesc"));
				list.Add(cResourceManager.LoadString("IDS_MANAGEMENT_ISSUES"));
				list.Add(DtResultsOfWinSettings.Sum((KeyValuePair<string, List<cFoundItems>> x) => x.Value.Count).ToString());
				list.Add(cResourceManager.LoadString("IDS_WARNING_ISSUES"));
				list.Add(cResourceManager.LoadString("IDS_CAPTION_FIX_WIN_SET"));
				list.Add(cResourceManager.LoadString("IDS_WIN_OPTIMIZE"));
			}
			catch (Exception ex)
			{
				this.oCUtils.WriteToFile(string.Format("{0}: {1}", this, ex.Message));
			}
			return list.ToArray();
		}

		public void CloseMain()
		{
			try
			{
				// Walks the items by index through ElementAt. An unchecked box marks the item
				// Skipped and a checked one NoActionTaken. The form closes only if every lookup
				// succeeds, because an exception jumps to the log and skips Close.
				for (int i = 0; i < this.DtResultsOfWinSettings.Count; i++)
				{
					for (int j = 0; j < this.DtResultsOfWinSettings.ElementAt(i).Value.Count; j++)
					{
						bool flag = !Convert.ToBoolean(this.webBrowser1.Document.GetElementById("chkbx_" + this.DtResultsOfWinSettings.ElementAt(i).Value[j].WindowsSettingSection).GetAttribute("checked"));
						if (flag)
						{
							this.DtResultsOfWinSettings.ElementAt(i).Value[j].ActionPerformed = ScanEngine.Core.cEnums.eActionType.Skipped;
						}
						else
						{
							this.DtResultsOfWinSettings.ElementAt(i).Value[j].ActionPerformed = ScanEngine.Core.cEnums.eActionType.NoActionTaken;
						}
					}
				}
				Close();
			}
			catch (Exception ex)
			{
				this.oCUtils.WriteToFile(string.Format("{0}: {1}", this, ex.Message));
			}
		}

		public void OpenHelpLink(string sId)
		{
			try
			{
				// An id like "chkbx_Name" is cut after the first underscore to "Name", which must
				// be an eWindowsSettingSection member name; otherwise Enum.Parse throws and the
				// error is logged. An empty URL opens nothing.
				bool flag = sId.IndexOf("chkbx") != -1;
				if (flag)
				{
					sId = sId.Substring(sId.IndexOf("_") + 1);
				}
				string value = EnumUtils.URLValueOf((ScanEngine.Core.cEnums.eWindowsSettingSection)Enum.Parse(typeof(ScanEngine.Core.cEnums.eWindowsSettingSection), sId));
				bool flag2 = !string.IsNullOrEmpty(value);
				if (flag2)
				{
					Process.Start(value);
				}
			}
			catch (Exception ex)
			{
				this.oCUtils.WriteToFile(string.Format("{0}: {1}", this, ex.Message));
			}
		}

		protected override void Dispose(bool disposing)
		{
			// components is disposed only on a managed dispose and only when it has been created.
			bool flag = disposing && this.components != null;
			if (flag)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.webBrowser1 = new WebBrowser();
			base.SuspendLayout();
			this.webBrowser1.Dock = DockStyle.Fill;
			this.webBrowser1.Location = new Point(0, 0);
			this.webBrowser1.Margin = new Padding(0);
			this.webBrowser1.MinimumSize = new Size(20, 20);
			this.webBrowser1.Name = "webBrowser1";
			this.webBrowser1.ScrollBarsEnabled = false;
			this.webBrowser1.Size = new Size(736, 389);
			this.webBrowser1.TabIndex = 2;
			base.AutoScaleMode = AutoScaleMode.None;
			base.ClientSize = new Size(736, 389);
			base.Controls.Add(this.webBrowser1);
			this.Font = new Font("Tahoma", 12f, FontStyle.Regular, GraphicsUnit.Pixel);
			base.FormBorderStyle = FormBorderStyle.None;
			base.Name = "frmWindowsSettings";
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Advanced SystemCare";
			base.ResumeLayout(false);
		}

		private WebBrowser webBrowser1;

        private IContainer components;
	}
}
