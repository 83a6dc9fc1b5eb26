/*
 * Shows an embedded HTML nag page in a borderless form and acts as the bridge between that page
 * and the host application. The constructor makes the form the page's scripting object and loads
 * the HTML. Once the document finishes loading, the form pushes the language, the localized
 * strings, the two counts and a visibility flag into page script functions. Page buttons call back
 * into the public methods, which set a flag and close the form, so the flag can still be read
 * after closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using ASP.Properties;
using ScanEngine;
using ScanEngine.Core;
using ScanEngine.Utils;

namespace ASP.Nags
{
	/// <summary>
	/// ComVisible is needed because WebBrowser.ObjectForScripting only accepts COM-visible objects,
	/// and the constructor assigns this form to it.
	/// </summary>
	[ComVisible(true)]
	[PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
	public class frmTrailNag : Form
	{
		private bool _ShowRegistrationForm;

		/// <summary>
		/// Set only by LearnMore, just before the form closes; the constructor resets it to false.
		/// </summary>
		private bool _ShowFinishScreen;

		/// <summary>
		/// Sent to the page by __SetTrailNagVisibleState; the constructor defaults it to true.
		/// </summary>
		private bool _ShowLearnMore;

		private CUtils m_clsUtility;

		/// <summary>
		/// Stays zero when the parameterless constructor is used.
		/// </summary>
		private int m_nInfectionCount;

		private int m_nImageThreadLevelCount;

		private IContainer components;

		private WebBrowser wbBrowser;

		public bool ShowRegistrationForm
		{
			get
			{
				return _ShowRegistrationForm;
			}
			set
			{
				_ShowRegistrationForm = value;
			}
		}

		public bool ShowFinishScreen
		{
			get
			{
				return _ShowFinishScreen;
			}
			set
			{
				_ShowFinishScreen = value;
			}
		}

		public bool ShowLearnMore
		{
			get
			{
				return _ShowLearnMore;
			}
			set
			{
				_ShowLearnMore = value;
			}
		}

		public frmTrailNag()
		{
			m_clsUtility = new CUtils();
			InitializeComponent();
			wbBrowser.AllowWebBrowserDrop = false;
			wbBrowser.IsWebBrowserContextMenuEnabled = true;
			wbBrowser.WebBrowserShortcutsEnabled = false;
			// Lets page script call the public members LearnMore, BuyNow, ShowRegistration and
			// GetStrings.
			wbBrowser.ObjectForScripting = this;
			wbBrowser.ScriptErrorsSuppressed = cGlobal.Debug;
			// The handler is attached before DocumentText is set, because setting it starts the
			// load that raises DocumentCompleted.
			wbBrowser.DocumentCompleted += wbBrowser_DocumentCompleted;
			wbBrowser.DocumentText = Resources.Dlg_NAG_AFTER_HTML;
			ShowFinishScreen = false;
			ShowLearnMore = true;
		}

		/// <summary>
		/// Runs the parameterless constructor first, so the page is already loading when the counts
		/// are stored.
		/// </summary>
		public frmTrailNag(int nInfectionCount, int imageThreatLevelCount)
			: this()
		{
			m_nInfectionCount = nInfectionCount;
			m_nImageThreadLevelCount = imageThreatLevelCount;
		}

		/// <summary>
		/// The page reads these by position, so the order must match the script. The product-name
		/// placeholder is filled in for three entries.
		/// </summary>
		public string[] GetStrings()
		{
			return new List<string>
			{
				cResourceManager.LoadString("Strings2.ScnMsg_TRAIL_EXPIRED_NAG_TITLE"),
				cResourceManager.LoadString("Strings2.ScnMsg_TRAIL_EXPIRED_NAG_MESSAGE_0"),
				cResourceManager.LoadString("Strings2.ScnMsg_TRAIL_EXPIRED_NAG_MESSAGE_1"),
				cResourceManager.LoadString("Strings2.ScnMsg_TRAIL_EXPIRED_NAG_MESSAGE_2"),
				cResourceManager.LoadString("Strings2.ScnMsg_TRAIL_EXPIRED_NAG_MESSAGE_3").Replace("[%PRODUCTNAME%]", cGlobal.GetProductNameFromDesc()),
				cResourceManager.LoadString("Strings.TE_OPTIONS"),
				cResourceManager.LoadString("Strings2.DLG_NAG_LEARN_MORE_MESSAGE_3"),
				cResourceManager.LoadString("Strings2.SCN_LEARN_MORE"),
				cResourceManager.LoadString("Strings2.DLGS_PRODUCT_IS_NOT_REGISTERED").Replace("[%PRODUCTNAME%]", cGlobal.GetProductNameFromDesc()),
				cResourceManager.LoadString("Strings.TE_OK"),
				cResourceManager.LoadString("Strings.SCN_BUY_NOW"),
				cResourceManager.LoadString("Strings2.DLG_NAG_LEARN_MORE_MESSAGE_0"),
				cResourceManager.LoadString("Strings2.DLG_NAG_LEARN_MORE_MESSAGE_1"),
				cResourceManager.LoadString("Strings2.DLG_NAG_LEARN_MORE_MESSAGE_2"),
				cResourceManager.LoadString("Strings2.DLG_NAG_LEARN_MORE_MESSAGE_4").Replace("[%PRODUCTNAME%]", cGlobal.GetProductNameFromDesc()),
				cResourceManager.LoadString("Strings2.DLG_NAG_LEARN_MORE_MESSAGE_5"),
				cResourceManager.LoadString("Strings.GC_DETECTIONS"),
				cResourceManager.LoadString("Strings.GC_IMAGE_THREATS")
			}.ToArray();
		}

		/// <summary>
		/// Runs after the HTML loads, since InvokeScript needs the page functions to exist.
		/// Language, then strings, then the two counts, then the visibility flag are passed.
		/// </summary>
		private void wbBrowser_DocumentCompleted(object d, WebBrowserDocumentCompletedEventArgs e)
		{
			_Disable_Selection();
			wbBrowser.Document.InvokeScript("__SetJavaScriptLanguage", new string[1] { cGlobal.oScanSettings.CurrentLangSettings.NameAbbv });
			wbBrowser.Document.InvokeScript("__SetStrings", GetStrings());
			wbBrowser.Document.InvokeScript("__SetTrailNagData", new object[2] { m_nInfectionCount, m_nImageThreadLevelCount });
			wbBrowser.Document.InvokeScript("__SetTrailNagVisibleState", new object[1] { ShowLearnMore });
		}

		/// <summary>
		/// Puts the DisableSelection script into the element with id IEContentScript and adds the
		/// RCP CSS as a new stylesheet.
		/// </summary>
		private void _Disable_Selection()
		{
			object obj = wbBrowser.Document.GetElementsByTagName("head")[0];
			object o = wbBrowser.Document.CreateElement("script");
			HtmlElement elementById = wbBrowser.Document.GetElementById("IEContentScript");
			// If the page has no such element, only the stylesheet step runs.
			if (elementById != null)
			{
				((IfacesEnumsStructsClasses.IHTMLScriptElement)elementById.DomElement).text = Resources.DisableSelection;
			}
			((IfacesEnumsStructsClasses.IHTMLStyleSheet)((IfacesEnumsStructsClasses.IHTMLDocument2)(object)wbBrowser.Document.DomDocument).createStyleSheet("", 0)).cssText = Resources.RCP;
		}

		public void LearnMore()
		{
			ShowFinishScreen = true;
			Close();
		}

		public void BuyNow()
		{
			cGlobal.BuyNow("");
		}

		public void ShowRegistration()
		{
			ShowRegistrationForm = true;
			Close();
		}

		/// <summary>
		/// Standard designer dispose: frees the components container only when called from
		/// Dispose(), not from the finalizer.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds a fixed 568x375 borderless client area filled by the browser, centred on its
		/// parent and hidden from the taskbar.
		/// </summary>
		private void InitializeComponent()
		{
			wbBrowser = new WebBrowser();
			SuspendLayout();
			wbBrowser.Dock = DockStyle.Fill;
			wbBrowser.Location = new Point(0, 0);
			wbBrowser.MinimumSize = new Size(20, 20);
			wbBrowser.Name = "wbBrowser";
			wbBrowser.ScrollBarsEnabled = false;
			wbBrowser.Size = new Size(568, 375);
			wbBrowser.TabIndex = 0;
			base.AutoScaleMode = AutoScaleMode.None;
			base.ClientSize = new Size(568, 375);
			base.Controls.Add(wbBrowser);
			Font = new Font("Verdana", 8.25f);
			base.FormBorderStyle = FormBorderStyle.None;
			base.Name = "frmTrailNag";
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterParent;
			Text = "frmTrailNag";
			ResumeLayout(false);
		}
	}
}
