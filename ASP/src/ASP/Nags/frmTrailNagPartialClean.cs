/*
 * Shows a borderless dialog whose content is an HTML resource page rendered in a WebBrowser,
 * filled in with localized text and the counts given by the caller. Once the page finishes
 * loading, the form injects script text and a style sheet, then calls four page script functions
 * in a fixed order. The page calls back through ObjectForScripting into LearnMore, BuyNow and
 * ShowRegistration. LearnMore and ShowRegistration each set a flag before closing, and the
 * ShowFinishScreen and ShowRegistrationForm properties expose those flags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace ASP.Nags
{
	/// <summary>
	/// ComVisible(true) lets page script reach this instance through ObjectForScripting; without it
	/// the page could not call LearnMore, BuyNow or ShowRegistration.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name="FullTrust")]
	public class frmTrailNagPartialClean : Form
	{
		private IContainer components;
		private WebBrowser scrWebView;
		/// <summary>
		/// Set only by the three-argument constructor and zero otherwise; read only when the page
		/// has loaded.
		/// </summary>
		private int infectionCount;
		private int imageThreatLevelCount;
		private int fixedCount;
		private bool showRegistrationForm;
		private bool showFinishScreen;
		private bool showLearnMore;
		private ScanEngine.Utils.CUtils utils;

		public bool ShowRegistrationForm
		{
			get
			{
				return this.showRegistrationForm;
			}
			set
			{
				this.showRegistrationForm = value;
			}
		}

		public bool ShowFinishScreen
		{
			get
			{
				return this.showFinishScreen;
			}
			set
			{
				this.showFinishScreen = value;
			}
		}

		public bool ShowLearnMore
		{
			get
			{
				return this.showLearnMore;
			}
			set
			{
				this.showLearnMore = value;
			}
		}

		/// <summary>
		/// InitializeComponent must create scrWebView before it is configured. The
		/// DocumentCompleted handler is attached before DocumentText starts the page load.
		/// ShowLearnMore defaults to true and is sent to the page in the completion handler.
		/// </summary>
		public frmTrailNagPartialClean()
		{
			this.utils = new ScanEngine.Utils.CUtils();
			this.InitializeComponent();
			this.scrWebView.AllowWebBrowserDrop = false;
			this.scrWebView.IsWebBrowserContextMenuEnabled = true;
			this.scrWebView.WebBrowserShortcutsEnabled = false;
			this.scrWebView.ObjectForScripting = this;
			this.scrWebView.ScriptErrorsSuppressed = ScanEngine.cGlobal.SuppressScriptErrors;
			this.scrWebView.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.scrWebView_DocumentCompleted);
			this.scrWebView.DocumentText = ASP.Properties.Resources.Dlg_NAG_AFTER_HTML_PARTIALCLEAN;
			this.ShowFinishScreen = false;
			this.ShowLearnMore = true;
		}

		/// <summary>
		/// Chains to the parameterless constructor, which already starts the page load. The counts
		/// are read only in the DocumentCompleted handler.
		/// </summary>
		public frmTrailNagPartialClean(int nInfectionCount, int imageThreatLevelCount, int nFixedCount)
			: this()
		{
			this.infectionCount = nInfectionCount;
			this.imageThreatLevelCount = imageThreatLevelCount;
			this.fixedCount = nFixedCount;
		}

		/// <summary>
		/// The order of entries is the positional argument order the page script receives, so
		/// reordering changes what each slot shows. Three entries replace {SALESNAME} with the
		/// product name. Two entries pick a US-specific key only when the language abbreviation is
		/// exactly "en-US"; for example "en-GB" gets the general key. The last entry is one
		/// character taken from a literal, not a resource.
		/// </summary>
		public string[] GetStrings()
		{
			return new List<string>()
			{
			  ScanEngine.Core.cResourceManager.LoadString("TEXT_TRIAL_NAG_PARTIALCLEAN_TITLE"),
			  ScanEngine.Core.cResourceManager.LoadString("TEXT_TRIAL_NAG_PARTIALCLEAN_SUBTITLE"),
			  ScanEngine.Core.cResourceManager.LoadString("TEXT_TRIAL_NAG_PARTIALCLEAN_REMAINING_THREATS"),
			  ScanEngine.Core.cResourceManager.LoadString("TEXT_TRIAL_NAG_PARTIALCLEAN_REMAINING_THREATS2"),
			  ScanEngine.Core.cResourceManager.LoadString(ScanEngine.cGlobal.oScanSettings.CurrentLangSettings.NameAbbv == "en-US" ? "TEXT_TRIAL_NAG_PARTIALCLEAN_PROTECTION_US" : "TEXT_TRIAL_NAG_PARTIALCLEAN_PROTECTION").Replace("{SALESNAME}", ScanEngine.cGlobal.GetProductNameFromDesc()),
			  ScanEngine.Core.cResourceManager.LoadString("TEXT_TRIAL_NAG_PARTIALCLEAN_TRIAL_HEADING"),
			  ScanEngine.Core.cResourceManager.LoadString(ScanEngine.cGlobal.oScanSettings.CurrentLangSettings.NameAbbv == "en-US" ? "TEXT_TRIAL_NAG_PARTIALCLEAN_TRIAL_CONTENT_US" : "TEXT_TRIAL_NAG_PARTIALCLEAN_TRIAL_CONTENT"),
			  ScanEngine.Core.cResourceManager.LoadString("TEXT_TRIAL_NAG_PARTIALCLEAN_TRIAL_STEP1"),
			  ScanEngine.Core.cResourceManager.LoadString("TEXT_TRIAL_NAG_PARTIALCLEAN_TRIAL_STEP2").Replace("{SALESNAME}", ScanEngine.cGlobal.GetProductNameFromDesc()),
			  ScanEngine.Core.cResourceManager.LoadString("TEXT_TRIAL_NAG_PARTIALCLEAN_TRIAL_STEP3"),
			  ScanEngine.Core.cResourceManager.LoadString("TEXT_TRIAL_NAG_PARTIALCLEAN_TRIAL_STEP4"),
			  ScanEngine.Core.cResourceManager.LoadString("TEXT_TRIAL_NAG_PARTIALCLEAN_TRIAL_STEP5"),
			  ScanEngine.Core.cResourceManager.LoadString("TEXT_TRIAL_NAG_PARTIALCLEAN_TRIAL_PROMOTIONPRICE"),
			  ScanEngine.Core.cResourceManager.LoadString("TEXT_TRIAL_NAG_PARTIALCLEAN_TRIAL_STEP6"),
			  ScanEngine.Core.cResourceManager.LoadString("TEXT_TRIAL_NAG_PARTIALCLEAN_TRIAL_STEP6_SALECODE").Replace("{SALESNAME}", ScanEngine.cGlobal.GetProductNameFromDesc()),
			  ScanEngine.Core.cResourceManager.LoadString("TEXT_TRIAL_NAG_PARTIALCLEAN_TRIAL_STEP6_TAX"),
			  ScanEngine.Core.cResourceManager.LoadString("TEXT_TRIAL_NAG_PARTIALCLEAN_TRIAL_NOTE1"),
			  ScanEngine.Core.cResourceManager.LoadString("TEXT_TRIAL_NAG_PARTIALCLEAN_TRIAL_NOTE2"),
			  ScanEngine.Core.cResourceManager.LoadString("TEXT_TRIAL_NAG_PARTIALCLEAN_REGISTERING"),
			  "ÄKHí§óµè"[3].ToString()
			}.ToArray();
		}

		/// <summary>
		/// InvokeScript passes each array element as a separate argument. So PokeRyzlgP receives
		/// every string from GetStrings as its own parameter.
		/// </summary>
		private void scrWebView_DocumentCompleted(object d, WebBrowserDocumentCompletedEventArgs e)
		{
			this.ApplyPageCustomizations();
			object[] args1 = new object[1]
			{
			  ScanEngine.cGlobal.oScanSettings.CurrentLangSettings.NameAbbv
			};
			// First call passes only the current language abbreviation.
			this.scrWebView.Document.InvokeScript("P5YeyAlqWI", args1);
			object[] args2 = this.GetStrings();
			this.scrWebView.Document.InvokeScript("PokeRyzlgP", args2);
			object[] args3 = new object[3]
			{
			  this.infectionCount,
			  this.imageThreatLevelCount,
			  this.fixedCount
			};
			// Counts go in the order infection, image threat level, fixed.
			this.scrWebView.Document.InvokeScript("NmFaLpAg7c", args3);
			object[] args4 = new object[1]
			{
			  this.ShowLearnMore
			};
			this.scrWebView.Document.InvokeScript("vZEcPTjXN8", args4);
		}

		/// <summary>
		/// Runs before any script call so the page's content is in place first.
		/// </summary>
		private void ApplyPageCustomizations()
		{
			HtmlElementCollection elementsByTagName = this.scrWebView.Document.GetElementsByTagName("HEAD");
			HtmlElement element = elementsByTagName[0];
			HtmlElement p0 = this.scrWebView.Document.CreateElement("SCRIPT");
			HtmlElement elementById = this.scrWebView.Document.GetElementById("DforPpYcUD");
			// The element is cast to IHTMLScriptElement and its text replaced with the
			// DisableSelection resource. If no element has this id, this step is skipped.
			if (elementById != null)
			{
			  ((IfacesEnumsStructsClasses.IHTMLScriptElement)elementById.DomElement).text = ASP.Properties.Resources.DisableSelection;
			}
			// Adds a new empty style sheet at position 0 of the document's sheets and fills it
			// with the RCP resource CSS.
			IfacesEnumsStructsClasses.IHTMLStyleSheet ihtmlStyleSheet = (IfacesEnumsStructsClasses.IHTMLStyleSheet)((IfacesEnumsStructsClasses.IHTMLDocument2)this.scrWebView.Document.DomDocument).createStyleSheet("", 0);
			ihtmlStyleSheet.cssText = ASP.Properties.Resources.RCP;
		}

		/// <summary>
		/// Called from page script; sets the finish-screen flag and then closes the form.
		/// </summary>
		public void LearnMore()
		{
			this.ShowFinishScreen = true;
			this.Close();
		}

		/// <summary>
		/// Stays open; only asks the engine to start a purchase with an empty argument.
		/// </summary>
		public void BuyNow()
		{
			ScanEngine.cGlobal.BuyNow("");
		}

		/// <summary>
		/// Called from page script; sets the registration flag before closing.
		/// </summary>
		public void ShowRegistration()
		{
			this.ShowRegistrationForm = true;
			this.Close();
		}

		/// <summary>
		/// Base Form disposal also disposes child controls, including scrWebView.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
			  this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Fixed 568x375 borderless window filled by the web view with scrollbars off. It is
		/// centered on its parent and kept out of the taskbar. Text is set to a resource key
		/// literal.
		/// </summary>
		private void InitializeComponent()
		{
			this.scrWebView = new WebBrowser();
			this.SuspendLayout();
			this.scrWebView.Dock = DockStyle.Fill;
			this.scrWebView.Location = new System.Drawing.Point(0, 0);
			this.scrWebView.MinimumSize = new System.Drawing.Size(20, 20);
			this.scrWebView.Name = "scrWebView";
			this.scrWebView.ScrollBarsEnabled = false;
			this.scrWebView.Size = new System.Drawing.Size(568, 375);
			this.scrWebView.TabIndex = 0;
			this.AutoScaleMode = AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(568, 375);
			this.Controls.Add(this.scrWebView);
			this.Font = new System.Drawing.Font("Verdana", 8.25f);
			this.FormBorderStyle = FormBorderStyle.None;
			this.Name = "frmTrailNag";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "TEXT_TRIALNAG_WINDOW_TITLE";
			this.ResumeLayout(false);
		}
	}
}
