/*
 * Shows one product card in a utility list: name, title, image, three key-feature lines, EULA and
 * privacy links, and an install-or-open button, all filled from the cUtilitiesDetails given to the
 * constructor. Fonts are chosen from the current language code, the product's Priority and a
 * Windows XP check. When the product is marked installed, the button launches the stored program.
 * Otherwise it hides itself, shows the progress bar in the same spot and starts DownloadWorker,
 * which downloads the file, runs it, waits for it to exit and deletes it. Both worker handlers
 * cast Parent to ucUtilityKit and share cGlobal.bUtilityDownloadInProgress with the rest of the
 * program.
 */
using ASP.Properties;
using ScanEngine;
using ScanEngine.Core;
using ScanEngine.Utils;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
namespace ASP.UserControls
{
	/// <summary>
	/// The class is exposed to COM and demands full trust from its callers through the
	/// PermissionSet attribute.
	/// </summary>
	[ComVisible(true)]
	[PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
	public class ucProducts : UserControl
	{
		/// <summary>
		/// Helper used here for the Windows XP check, the common app-data path and writing log
		/// lines.
		/// </summary>
		private CUtils oUtils;

		/// <summary>
		/// Copied from the details' IsInstalled. cBtnInstall_Click uses it to choose between
		/// launching the program and downloading it, and DownloadWorker_DoWork sets it to true
		/// after a successful download.
		/// </summary>
		public bool nIsInstalled;

		/// <summary>
		/// Product name taken from the details and formatted into the download confirmation
		/// message.
		/// </summary>
		public string nProductName;

		/// <summary>
		/// Executable started on click when the product is installed. Its file name without
		/// extension also labels the tracking events, including those from the link clicks.
		/// </summary>
		public string nCompletePath;

		/// <summary>
		/// Command-line arguments passed with nCompletePath when the installed program is started;
		/// they come from the details' Scanparams.
		/// </summary>
		public string nArgument;

		/// <summary>
		/// Download source. Its last path segment also names the local copy, and when it is empty
		/// the install click does nothing after the confirmation step.
		/// </summary>
		public string nDownloadURL;

		/// <summary>
		/// Base EULA address; lnkEULA_LinkClicked formats it together with a language-code
		/// argument.
		/// </summary>
		public string nEULAurl;

		/// <summary>
		/// Privacy policy address, passed as is to Process.Start when the privacy link is clicked.
		/// </summary>
		public string nPrivacyPolicy;

		private IContainer components;

		/// <summary>
		/// Runs DownloadWorker_DoWork off the UI thread; its handlers are attached in
		/// InitializeComponent.
		/// </summary>
		private BackgroundWorker DownloadWorker;

		public CustomPanel customPanel1;

		public Label lblTitle;

		/// <summary>
		/// Sits at the same location as cBtnInstall, starts hidden and is shown in the button's
		/// place while a download runs.
		/// </summary>
		public CustomPbar.ucPbar pProgressbar;

		public Label lblKeybenefits;

		public PictureBox imgProduct;

		public cButton cBtnInstall;

		public Panel pnlKeybenifit;

		private PictureBox checkmark2;

		private Label lblKeyFeature1;

		private Label lblKeyFeature2;

		private PictureBox checkmark3;

		private Label lblKeyFeature3;

		private PictureBox checkmark1;

		public Panel pnlPrivacyPolicy;

		public LinkLabel lnkPrivacy;

		public Label lbland;

		private LinkLabel lnkEULA;

		public Label lblPrivacyPolicy;

		public Label lblname;

		/// <summary>
		/// The string fields start empty, then InitializeComponent builds the controls, and only
		/// after that are texts, fonts, layout and data copied from oUtilitiesDetails. Languages
		/// that match no branch keep the fonts set in InitializeComponent.
		/// </summary>
		public ucProducts(cUtilitiesDetails oUtilitiesDetails)
		{
            oUtils = new CUtils();
            nProductName = string.Empty;
            nCompletePath = string.Empty;
            nArgument = string.Empty;
            nDownloadURL = string.Empty;
            nEULAurl = string.Empty;
            nPrivacyPolicy = string.Empty;
            // Must run before the assignments below, because it creates the labels, links and
            // button they write to.
            InitializeComponent();
            lblPrivacyPolicy.Text = cResourceManager.LoadString(StringDecoder.Decode(862367083 ^ 863208421));
            lbland.Text = cResourceManager.LoadString(StringDecoder.Decode(-1773795165 ^ -1772940651));
            lnkEULA.Text = cResourceManager.LoadString(StringDecoder.Decode(2103547359 ^ 2104802077));
            lnkPrivacy.Text = cResourceManager.LoadString(StringDecoder.Decode(-470862722 ^ -470148456));
            // Products whose Priority is not 1 resize only the privacy label and the EULA link, by
            // language group. Priority 1 products instead change all four legal-line controls, and
            // only for two language codes.
            if (oUtilitiesDetails.Priority != 1)
            {
                if (cGlobal.oScanSettings.LanguageCode == StringDecoder.Decode(1814829144 ^ 1815649808) || cGlobal.oScanSettings.LanguageCode == StringDecoder.Decode(815968476 << 4 ^ 171930342))
                {
                    lblPrivacyPolicy.Font = new global::System.Drawing.Font(StringDecoder.Decode(711120845 ^ 712417817), 9f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
                    lnkEULA.Font = new global::System.Drawing.Font(StringDecoder.Decode(1011811099 ^ 1012627151), 9f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
                }
                else if (cGlobal.oScanSettings.LanguageCode == StringDecoder.Decode(-1666077320 ^ -1666854298) || cGlobal.oScanSettings.LanguageCode == StringDecoder.Decode(793072227 ^ 793849197))
                {
                    // Within this language pair, XP gets 8.75 px and later systems get 7.75 px.
                    if (oUtils.IsWindowsXP())
                    {
                        lblPrivacyPolicy.Font = new global::System.Drawing.Font(StringDecoder.Decode(-1181498797 ^ -1182287993), 8.75f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
                        lnkEULA.Font = new global::System.Drawing.Font(StringDecoder.Decode(-1977774132 ^ -1979057640), 8.75f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
                    }
                    else
                    {
                        lblPrivacyPolicy.Font = new global::System.Drawing.Font(StringDecoder.Decode(-1568416047 ^ -1567118587), 7.75f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
                        lnkEULA.Font = new global::System.Drawing.Font(StringDecoder.Decode(-1364195357 ^ 464382666 ^ -1257662211), 7.75f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
                    }
                }
                else if (cGlobal.oScanSettings.LanguageCode == StringDecoder.Decode(-160889399 ^ -159548721))
                {
                    lblPrivacyPolicy.Font = new global::System.Drawing.Font(StringDecoder.Decode(-1888403455 ^ -1889192491), 9f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
                    lnkEULA.Font = new global::System.Drawing.Font(StringDecoder.Decode(667957534 ^ 1766365791 ^ 1317852821), 9f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
                }
                else if (cGlobal.oScanSettings.LanguageCode == StringDecoder.Decode(-1503152969 ^ -1502360703) || cGlobal.oScanSettings.LanguageCode == StringDecoder.Decode(-1558793891 ^ -1560097165) || cGlobal.oScanSettings.LanguageCode == StringDecoder.Decode(171726644 ^ 170403954) || cGlobal.oScanSettings.LanguageCode == StringDecoder.Decode(862367083 ^ 863120021))
                {
                    lblPrivacyPolicy.Font = new global::System.Drawing.Font(StringDecoder.Decode(-922477473 >> 1 ^ -459899909), 10f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
                    lnkEULA.Font = new global::System.Drawing.Font(StringDecoder.Decode(-1713395304 ^ 128666477 ^ -1637837023), 10f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
                }
            }
            else if (cGlobal.oScanSettings.LanguageCode == StringDecoder.Decode(-333013728 ^ -332209602) || cGlobal.oScanSettings.LanguageCode == StringDecoder.Decode(1988696879 ^ 1990026249))
            {
                // For Priority 1 products in these two languages, every piece of the legal line
                // uses the same 10 px font, so the measured widths below match.
                lblPrivacyPolicy.Font = new global::System.Drawing.Font(StringDecoder.Decode(677268302 ^ 675954330), 10f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
                lnkEULA.Font = new global::System.Drawing.Font(StringDecoder.Decode(-2079969107 ^ -2079177351), 10f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
                lbland.Font = new global::System.Drawing.Font(StringDecoder.Decode(-1040602871 ^ 95295271 ^ -1002189830), 10f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
                lnkPrivacy.Font = new global::System.Drawing.Font(StringDecoder.Decode(-2107601279 ^ -175004723 ^ 2011519128), 10f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
            }
            // For products that are not installed, the four legal-line controls are placed in one
            // row from measured text widths, each overlapping the previous one by 3 px. Example:
            // the label at X=2 measuring 140 puts the EULA link at 2+140-3=139; an EULA width of
            // 40 puts "and" at 139+40-3=176; an "and" width of 20 puts the privacy link at
            // 176+20-3=193.
            if (!oUtilitiesDetails.IsInstalled)
            {
                // Measured after the language-specific font was applied above, so the widths match
                // the font actually drawn.
                lblPrivacyPolicy.Width = TextRenderer.MeasureText(lblPrivacyPolicy.Text, lblPrivacyPolicy.Font).Width;
                int num2 = lblPrivacyPolicy.Width + lblPrivacyPolicy.Location.X - 3;
                int y = lblPrivacyPolicy.Location.Y;
                lnkEULA.Location = new global::System.Drawing.Point(num2, y);
                lnkEULA.Width = TextRenderer.MeasureText(lnkEULA.Text, lnkEULA.Font).Width;
                num2 = num2 + lnkEULA.Width - 3;
                lbland.Location = new global::System.Drawing.Point(num2, y);
                lbland.Width = TextRenderer.MeasureText(lbland.Text, lbland.Font).Width;
                num2 = num2 + lbland.Width - 3;
                lnkPrivacy.Location = new global::System.Drawing.Point(num2, y);
                // Green marks an installable product; installed products get blue in the else
                // branch.
                cBtnInstall.BackColor = Color.FromArgb(65, 135, 21);
            }
            else
            {
                // Installed products hide the whole legal line, since the user is no longer asked
                // to agree to anything.
                lblPrivacyPolicy.Visible = false;
                lnkEULA.Visible = false;
                lbland.Visible = false;
                lnkPrivacy.Visible = false;
                cBtnInstall.BackColor = Color.FromArgb(17, 155, 227);
            }
            // One font object is assigned to every button state so hovering or disabling does not
            // change the text size; some languages replace it further down.
            Font font = new global::System.Drawing.Font(StringDecoder.Decode(1979964770 ^ 1981262006), 11f);
            cBtnInstall.Font = font;
            cBtnInstall.NormalFont = font;
            cBtnInstall.HoverFont = font;
            cBtnInstall.DisabledFont = font;
            cBtnInstall.DisabledForeColor = Color.White;
            lblname.Text = oUtilitiesDetails.ProductName;
            lblTitle.Text = oUtilitiesDetails.ProductTitle;
            nProductName = oUtilitiesDetails.ProductName;
            // Without Base64 image data, the picture box keeps whatever InitializeComponent set.
            if (!string.IsNullOrEmpty(oUtilitiesDetails.Base64String))
            {
                imgProduct.Image = LoadImage(oUtilitiesDetails.Base64String);
            }
            cBtnInstall.Text = oUtilitiesDetails.ButtonText;
            nIsInstalled = oUtilitiesDetails.IsInstalled;
            nCompletePath = oUtilitiesDetails.CompletePath;
            nDownloadURL = oUtilitiesDetails.DownloadURL;
            nArgument = oUtilitiesDetails.Scanparams;
            lblKeyFeature1.Text = oUtilitiesDetails.KeyFeaturestr1;
            lblKeyFeature2.Text = oUtilitiesDetails.KeyFeaturestr2;
            lblKeyFeature3.Text = oUtilitiesDetails.KeyFeaturestr3;
            // Key-feature labels get one shared bold font per language group, with smaller sizes
            // chosen on Windows XP.
            if (cGlobal.oScanSettings.LanguageCode == StringDecoder.Decode(-2113917145 << 3 ^ 269813294) || cGlobal.oScanSettings.LanguageCode == StringDecoder.Decode(-2079969107 ^ -2079174733))
            {
                global::System.Drawing.Font font2 = (oUtils.IsWindowsXP()) ? new global::System.Drawing.Font(StringDecoder.Decode(2018462617 ^ 2019245645), 6.75f, FontStyle.Bold) : new global::System.Drawing.Font(StringDecoder.Decode(-2113917145 << 3 ^ 269815020), 8f, FontStyle.Bold);
                lblKeyFeature1.Font = font2;
                lblKeyFeature2.Font = font2;
                lblKeyFeature3.Font = font2;
            }
            else if (cGlobal.oScanSettings.LanguageCode == StringDecoder.Decode(-1364195357 ^ 464382666 ^ -1257663953) || cGlobal.oScanSettings.LanguageCode == StringDecoder.Decode(936430171 ^ 935638381) || cGlobal.oScanSettings.LanguageCode == StringDecoder.Decode(909299100 ^ 908479090) || cGlobal.oScanSettings.LanguageCode == StringDecoder.Decode(-2096884639 ^ -2096075921) || cGlobal.oScanSettings.LanguageCode == StringDecoder.Decode(-1350134781 << 5 ^ -255393954))
            {
                // In this group the smaller 6.75 font is used only when running on XP and the
                // language is one of two codes; every other combination gets 8.
                global::System.Drawing.Font font3 = ((!oUtils.IsWindowsXP() || (cGlobal.oScanSettings.LanguageCode != StringDecoder.Decode(-2037473911 ^ -2036721049) && cGlobal.oScanSettings.LanguageCode != StringDecoder.Decode(-470862722 ^ -470070408))) ? new global::System.Drawing.Font(StringDecoder.Decode(-1060359411 ^ -1059567911), 8f, FontStyle.Bold) : new global::System.Drawing.Font(StringDecoder.Decode(550418461 ^ 551210441), 6.75f, FontStyle.Bold));
                lblKeyFeature1.Font = font3;
                lblKeyFeature2.Font = font3;
                lblKeyFeature3.Font = font3;
            }
            else if (cGlobal.oScanSettings.LanguageCode == StringDecoder.Decode(~-1733767837 ^ 1732464090) || cGlobal.oScanSettings.LanguageCode == StringDecoder.Decode(-1057532355 ^ -1058811453) || cGlobal.oScanSettings.LanguageCode == StringDecoder.Decode(33758317 ^ -1555286518 ^ -1587849919))
            {
                // XP gets 7 bold and later systems get 9 bold.
                global::System.Drawing.Font font4 = ((!oUtils.IsWindowsXP()) ? new global::System.Drawing.Font(StringDecoder.Decode(-1383952478 >> 5 ^ -42442327), 9f, FontStyle.Bold) : new global::System.Drawing.Font(StringDecoder.Decode(1938701503 ^ 1939491179), 7f, FontStyle.Bold));
                lblKeyFeature1.Font = font4;
                lblKeyFeature2.Font = font4;
                lblKeyFeature3.Font = font4;
            }
            else if (cGlobal.oScanSettings.LanguageCode != StringDecoder.Decode(~2107790039 ^ -2109090736))
            {
                // Catch-all for languages not matched above, except one code, which keeps the
                // 13.75 px bold set in InitializeComponent.
                global::System.Drawing.Font featureFont = new global::System.Drawing.Font(StringDecoder.Decode(-1485153344 ^ -99951926 ^ 1566897374), 9f, FontStyle.Bold);
                lblKeyFeature1.Font = featureFont;
                lblKeyFeature2.Font = featureFont;
                lblKeyFeature3.Font = featureFont;
            }
            nEULAurl = oUtilitiesDetails.EULA;
            nPrivacyPolicy = oUtilitiesDetails.PrivacyPolicy;
            // Title and button fonts are set per language. Languages with no branch get a 12.5 px
            // title and keep the 11-unit button font set earlier.
            if (cGlobal.oScanSettings.LanguageCode == StringDecoder.Decode(1412857638 >> 1 ^ 705642645))
            {
                // A Font built without a GraphicsUnit is measured in points, so this 8f title is
                // larger than an 8 px font in branches that pass GraphicsUnit.Pixel.
                lblTitle.Font = new global::System.Drawing.Font(StringDecoder.Decode(-127240286 ^ -1337050385 ^ 1210343457), 8f);
                global::System.Drawing.Font font5 = new global::System.Drawing.Font(StringDecoder.Decode(328398774 ^ 327582306), 9.75f, FontStyle.Bold, GraphicsUnit.Pixel, 0);
                cBtnInstall.Font = font5;
                cBtnInstall.NormalFont = font5;
                cBtnInstall.HoverFont = font5;
                cBtnInstall.DisabledFont = font5;
                cBtnInstall.DisabledForeColor = Color.White;
            }
            else if (cGlobal.oScanSettings.LanguageCode == StringDecoder.Decode(1311872188 ^ 1311052626) || cGlobal.oScanSettings.LanguageCode == StringDecoder.Decode(-172348350 ^ -173124764) || cGlobal.oScanSettings.LanguageCode == StringDecoder.Decode(823446777 ^ 822129607) || cGlobal.oScanSettings.LanguageCode == StringDecoder.Decode(-333013728 ^ -332209642))
            {
                lblTitle.Font = new global::System.Drawing.Font(StringDecoder.Decode(-443967993 ^ -443958421), 9f);
                global::System.Drawing.Font font6 = new global::System.Drawing.Font(StringDecoder.Decode(711120845 ^ 712417817), 10.75f, FontStyle.Bold, GraphicsUnit.Pixel, 0);
                cBtnInstall.Font = font6;
                cBtnInstall.NormalFont = font6;
                cBtnInstall.HoverFont = font6;
                cBtnInstall.DisabledFont = font6;
                cBtnInstall.DisabledForeColor = Color.White;
            }
            else if (cGlobal.oScanSettings.LanguageCode == StringDecoder.Decode(1560332194 ^ 1561639100))
            {
                lblTitle.Font = new global::System.Drawing.Font(StringDecoder.Decode(2118858703 ^ 2118851235), 9f);
                global::System.Drawing.Font font7 = new global::System.Drawing.Font(StringDecoder.Decode(-2113917145 << 3 ^ 269815020), 9.75f, FontStyle.Bold, GraphicsUnit.Pixel, 0);
                cBtnInstall.Font = font7;
                cBtnInstall.NormalFont = font7;
                cBtnInstall.HoverFont = font7;
                cBtnInstall.DisabledFont = font7;
                cBtnInstall.DisabledForeColor = Color.White;
            }
            else if (cGlobal.oScanSettings.LanguageCode == StringDecoder.Decode(-2108662080 << 6 ^ -1811689706))
            {
                lblTitle.Font = new global::System.Drawing.Font(StringDecoder.Decode(-519730429 << 5 ^ 547689908), 12f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
                global::System.Drawing.Font font8 = new global::System.Drawing.Font(StringDecoder.Decode(558486259 ^ 559785767), 10.75f, FontStyle.Bold, GraphicsUnit.Pixel, 0);
                cBtnInstall.Font = font8;
                cBtnInstall.NormalFont = font8;
                cBtnInstall.HoverFont = font8;
                cBtnInstall.DisabledFont = font8;
                cBtnInstall.DisabledForeColor = Color.White;
            }
            else if (cGlobal.oScanSettings.LanguageCode == StringDecoder.Decode(-79101228 ^ -77759014))
            {
                // This language changes only the title; the button keeps the 11-unit font assigned
                // earlier.
                lblTitle.Font = new global::System.Drawing.Font(StringDecoder.Decode(-1075217163 ^ -1075228263), 8.1f);
            }
            else if (cGlobal.oScanSettings.LanguageCode == StringDecoder.Decode(-2037473911 ^ -2036720703))
            {
                lblTitle.Font = new global::System.Drawing.Font(StringDecoder.Decode(259822052 ^ 259832968), 7.5f);
                Font font10 = new global::System.Drawing.Font(StringDecoder.Decode(1938701503 ^ 1939491179), 9.75f, FontStyle.Bold, GraphicsUnit.Pixel, 0);
                cBtnInstall.Font = font10;
                cBtnInstall.NormalFont = font10;
                cBtnInstall.HoverFont = font10;
                cBtnInstall.DisabledFont = font10;
                cBtnInstall.DisabledForeColor = Color.White;
            }
            else if (cGlobal.oScanSettings.LanguageCode == StringDecoder.Decode(-1075217163 ^ -1073937485))
            {
                lblTitle.Font = new global::System.Drawing.Font(StringDecoder.Decode(259822052 ^ 259832968), 9f);
                global::System.Drawing.Font font11 = new global::System.Drawing.Font(StringDecoder.Decode(33758317 ^ -1555286518 ^ -1587847245), 10.75f, FontStyle.Bold, GraphicsUnit.Pixel, 0);
                cBtnInstall.Font = font11;
                cBtnInstall.NormalFont = font11;
                cBtnInstall.HoverFont = font11;
                cBtnInstall.DisabledFont = font11;
                cBtnInstall.DisabledForeColor = Color.White;
            }
            else if (cGlobal.oScanSettings.LanguageCode == StringDecoder.Decode(-1568416047 ^ -1567139537))
            {
                lblTitle.Font = new global::System.Drawing.Font(StringDecoder.Decode(711120845 ^ 712417817), 12f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
                global::System.Drawing.Font font12 = new global::System.Drawing.Font(StringDecoder.Decode(-1773795165 ^ -1772978825), 9.75f, FontStyle.Bold, GraphicsUnit.Pixel, 0);
                cBtnInstall.Font = font12;
                cBtnInstall.NormalFont = font12;
                cBtnInstall.HoverFont = font12;
                cBtnInstall.DisabledFont = font12;
                cBtnInstall.DisabledForeColor = Color.White;
            }
            else
            {
                lblTitle.Font = new global::System.Drawing.Font(StringDecoder.Decode(203255504 ^ 251365870 ^ 49451754), 12.5f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
            }
            // The key-benefits heading is always loaded from resources, whatever the language.
            lblKeybenefits.Text = cResourceManager.LoadString(StringDecoder.Decode(1082092156 ^ 1080706400));
        }

        /// <summary>
        /// Enables or disables the install button and both links, leaving the progress bar alone.
        /// Each change goes through ControlExtensions.UIThread, so the method can be called from a
        /// worker thread.
        /// </summary>
        public void disablecontrols(bool isdisable)
        {
            if (isdisable)
            {
                ControlExtensions.UIThread(cBtnInstall, () => cBtnInstall.Enabled = false);
                ControlExtensions.UIThread(lnkEULA, () => lnkEULA.Enabled = false);
                ControlExtensions.UIThread(lnkPrivacy, () => lnkPrivacy.Enabled = false);
            }
            else
            {
                ControlExtensions.UIThread(cBtnInstall, () => cBtnInstall.Enabled = true);
                ControlExtensions.UIThread(lnkEULA, () => lnkEULA.Enabled = true);
                ControlExtensions.UIThread(lnkPrivacy, () => lnkPrivacy.Enabled = true);
            }
        }

        /// <summary>
        /// Runs on the worker thread. It marks the shared download flag and asks the parent to
        /// disable its controls, then downloads into the common app-data folder with DownloadFile.
        /// On success it runs the installer, waits for it to exit and deletes the local file; on a
        /// download error it shows a message and returns early.
        /// </summary>
        private void DownloadWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                cGlobal.bUtilityDownloadInProgress = true;
                (base.Parent as ucUtilityKit).DiableEnableControls(isDisable: true, 11);
                // Byte counter passed by ref, so DownloadFile adds every chunk's size to it and
                // uses it for the percentage.
                int del = 0;
                // The local name is the URL's last segment; for example a URL ending in setup.exe
                // is saved as setup.exe in the common app-data folder.
                string sLocalFile = Path.Combine(oUtils.getCommonAppDataApplicationPath(), Path.GetFileName(nDownloadURL));
                ScanEngine.Core.cEnums.eDownloadStatus eDownloadStatus = DownloadFile(nDownloadURL, sLocalFile, ref del, "");
                if (eDownloadStatus == ScanEngine.Core.cEnums.eDownloadStatus.DownloadError)
                {
                    MessageBox.Show(this, cResourceManager.LoadString(StringDecoder.Decode(-2107601279 ^ -175004723 ^ 2011431424)), cGlobal.GetProductNameFromDesc(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    cGlobal.bUtilityDownloadInProgress = false;
                    return;
                }
                if (eDownloadStatus == ScanEngine.Core.cEnums.eDownloadStatus.DownloadSucessFull)
                {
                    // Set before the installer is started, so the card counts as installed even if
                    // starting the installer fails below.
                    nIsInstalled = true;
                    if (File.Exists(sLocalFile))
                    {
                        ProcessStartInfo processStartInfo = new ProcessStartInfo();
                        processStartInfo.CreateNoWindow = false;
                        processStartInfo.UseShellExecute = false;
                        processStartInfo.FileName = sLocalFile;
                        // A fixed argument string is passed to the downloaded installer.
                        processStartInfo.Arguments = StringDecoder.Decode(-343762099 ^ -342475279);
                        try
                        {
                            using (Process process = Process.Start(processStartInfo))
                            {
                                // Blocks the worker thread until the installer exits, so
                                // RunWorkerCompleted, and with it the button restore and parent
                                // refresh, happens only after the installer ends.
                                process.WaitForExit();
                            }
                        }
                        catch (Exception ex)
                        {
                            oUtils.WriteToFile(string.Format(StringDecoder.Decode(862367083 ^ 863207961), this, ex.Message));
                        }
                    }
                }
                // Removes the downloaded installer. If the first delete throws, a second attempt
                // is made; an exception from that one reaches the outer catch and is logged.
                if (!File.Exists(sLocalFile))
                {
                    return;
                }
                try
                {
                    File.Delete(sLocalFile);
                }
                catch
                {
                    File.Delete(sLocalFile);
                }
            }
            catch (Exception ex2)
            {
                // Logs the control and the message, and clears the shared flag. The exception is
                // swallowed here, so RunWorkerCompleted still runs as usual.
                oUtils.WriteToFile(string.Format(StringDecoder.Decode(-91065474 ^ -91792210), this, ex2.Message));
                cGlobal.bUtilityDownloadInProgress = false;
            }
        }

        /// <summary>
        /// Raised after DoWork returns. It re-enables the parent's controls, clears the shared
        /// flag, hides the progress bar, shows the button again with resource text, then asks the
        /// parent to refresh its details and re-initialise, which can change how this card is
        /// shown. Any exception is logged instead of thrown.
        /// </summary>
        private void DownloadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                (base.Parent as ucUtilityKit).DiableEnableControls(isDisable: false, 11);
                cGlobal.bUtilityDownloadInProgress = false;
                ControlExtensions.UIThread(pProgressbar, () => pProgressbar.Visible = false);
                ControlExtensions.UIThread(cBtnInstall, () =>
                {
                    cBtnInstall.Visible = true;
                    cBtnInstall.Text = cResourceManager.LoadString(StringDecoder.Decode(-1745241456 ^ -1746104824));
                });
                (base.Parent as ucUtilityKit).RefreshDetails(isRefreshNormal: true);
                (base.Parent as ucUtilityKit).InitControl(bLoadCompletedLocal: true);
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format(StringDecoder.Decode(-1013665321 ^ -1014922763), this, ex.Message));
            }
        }

        /// <summary>
        /// Downloads URL into sLocalFile and returns DownloadSucessFull once the response stream
        /// ends, or DownloadError for any exception. The file is first replaced with a new one
        /// opened with FileShare.None, then filled in 16 KB chunks while the progress bar is
        /// updated.
        /// </summary>
        private ScanEngine.Core.cEnums.eDownloadStatus DownloadFile(string URL, string sLocalFile, ref int del, string sRelativePath)
        {
            bool flag = false;
            Stream stream = null;
            Stream stream2 = null;
            HttpWebRequest httpWebRequest = null;
            HttpWebResponse httpWebResponse = null;
            byte[] array = default(byte[]);
            try
            {
                if (File.Exists(sLocalFile))
                {
                    File.Delete(sLocalFile);
                }
                stream2 = new FileStream(sLocalFile, FileMode.Create, FileAccess.Write, FileShare.None);
                httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(URL);
                // 10000 ms applies to getting the response; reads from the response stream are
                // timed separately by the request's ReadWriteTimeout.
                httpWebRequest.Timeout = 10000;
                httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                stream = httpWebResponse.GetResponseStream();
                // Reported size of the response, used as the denominator of the progress
                // percentage.
                long contentLength = httpWebResponse.ContentLength;
                int num2 = 0;
                double num3 = 0.0;
                double dProgress = 0.0;
                array = new byte[16384];
                // The percentage is computed before the current chunk is counted, so the first
                // chunk shows 0. Example: with contentLength 200000 and del at 49152 after three
                // 16384-byte chunks, the next pass gives 49152*(100/200000)=24.576, rounded to
                // 24.6 and shown as 25.
                while ((num2 = stream.Read(array, 0, array.Length)) > 0)
                {
                    if (num3 > 0.0)
                    {
                        dProgress = Math.Round((double)del * (100.0 / (double)contentLength), 1);
                    }
                    // Marshalled through UIThread because this loop runs on the worker thread.
                    ControlExtensions.UIThread(pProgressbar, () => pProgressbar.Value = Convert.ToInt32(dProgress));
                    stream2.Write(array, 0, num2);
                    num3 += num2;
                    del += num2;
                }
                return ScanEngine.Core.cEnums.eDownloadStatus.DownloadSucessFull;
            }
            catch (WebException ex)
            {
                // Only HTTP protocol errors, such as an error status code, set flag, which makes
                // the finally block delete the local file. For other errors the finally block does
                // not delete it.
                if (ex.Status == WebExceptionStatus.ProtocolError)
                {
                    flag = true;
                }
                return ScanEngine.Core.cEnums.eDownloadStatus.DownloadError;
            }
            catch (Exception)
            {
                return ScanEngine.Core.cEnums.eDownloadStatus.DownloadError;
            }
            finally
            {
                // Closes the response, the network stream and the file stream whatever the
                // outcome. The file must be closed before the delete below because it was opened
                // with FileShare.None.
                if (httpWebResponse != null)
                {
                    httpWebResponse.Close();
                }
                if (stream != null)
                {
                    stream.Close();
                }
                if (stream2 != null)
                {
                    stream2.Close();
                }
                if (flag && File.Exists(sLocalFile))
                {
                    File.Delete(sLocalFile);
                }
            }
        }

        /// <summary>
        /// Installed products are launched from nCompletePath; otherwise the product is downloaded
        /// in the background after an optional confirmation. Exceptions are logged.
        /// </summary>
        private void cBtnInstall_Click(object sender, EventArgs e)
        {
            try
            {
                if (nIsInstalled)
                {
                    // With no stored path there is nothing to start, so the click is ignored.
                    if (string.IsNullOrEmpty(nCompletePath))
                    {
                        return;
                    }
                    string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(nCompletePath);
                    // Paths containing a particular substring, when not on XP, are passed as the
                    // argument to a fixed program instead of being run directly. The tracking
                    // event fires only if the start succeeds, and failures are silently ignored.
                    if (nCompletePath.Contains(StringDecoder.Decode(-1745241456 ^ -1746105828)) && !oUtils.IsWindowsXP())
                    {
                        try
                        {
                            Process.Start(StringDecoder.Decode(-470862722 ^ -470154042), nCompletePath);
                            Program.MainForm.FireEventTrackingPixelInThread(StringDecoder.Decode(-1977774132 ^ -1979110374), new object[2]
				{
					ScanEngine.Core.cEnums.eUTM_BTN_TYPE.UIUtilityTab.ToString(),
					string.Format(StringDecoder.Decode(-483077367 ^ -484318243), fileNameWithoutExtension)
				});
                        }
                        catch
                        {
                        }
                        // Returning here keeps the direct start below from also running for this
                        // path.
                        return;
                    }
                    try
                    {
                        // With UseShellExecute false, nCompletePath must be an executable file;
                        // nArgument is passed as its command line.
                        Process.Start(new ProcessStartInfo
                        {
                            CreateNoWindow = false,
                            UseShellExecute = false,
                            FileName = nCompletePath,
                            Arguments = nArgument
                        });
                        Program.MainForm.FireEventTrackingPixelInThread(StringDecoder.Decode(1068389989 ^ 1069217203), new object[2]
			{
				ScanEngine.Core.cEnums.eUTM_BTN_TYPE.UIUtilityTab.ToString(),
				string.Format(StringDecoder.Decode(-7842864 ^ -6462716), fileNameWithoutExtension)
			});
                    }
                    catch
                    {
                    }
                }
                else
                {
                    DialogResult dialogResult = DialogResult.OK;
                    // The confirmation dialog appears only when the current language abbreviation
                    // matches one code; in every other language dialogResult stays OK and the
                    // download starts without a prompt.
                    if (cGlobal.oScanSettings.CurrentLangSettings.NameAbbv.ToString() == StringDecoder.Decode(845942179 >> 2 ^ 210729488))
                    {
                        dialogResult = MessageBox.Show(this, string.Format(cResourceManager.LoadString(StringDecoder.Decode(-1680111888 ^ -1680951778)), nProductName), cGlobal.GetProductNameFromDesc(), MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                    }
                    if (dialogResult != DialogResult.OK)
                    {
                        return;
                    }
                    // An empty download URL makes the click do nothing.
                    if (!string.IsNullOrEmpty(nDownloadURL))
                    {
                        // The button is hidden and the progress bar shown in its place. If the
                        // worker is already busy, RunWorkerAsync throws and the outer catch logs
                        // it before the progress bar is shown.
                        cBtnInstall.Visible = false;
                        DownloadWorker.RunWorkerAsync();
                        pProgressbar.Visible = true;
                        try
                        {
                            // The tracking label for downloads comes from the URL's file name,
                            // because no installed path exists yet.
                            string arg = Path.GetFileNameWithoutExtension(nDownloadURL);
                            Program.MainForm.FireEventTrackingPixelInThread(StringDecoder.Decode(-168283138 ^ -169045976), new object[2]
				{
					ScanEngine.Core.cEnums.eUTM_BTN_TYPE.UIUtilityTab.ToString(),
					string.Format(StringDecoder.Decode(852102032 << 6 ^ -1298672328), arg)
				});
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the control together with the exception message.
                oUtils.WriteToFile(string.Format(StringDecoder.Decode(1082092156 ^ 1080711976), this, ex.Message));
            }
        }

        /// <summary>
        /// Decodes the Base64 text into bytes, reads an image from them and returns a new Bitmap
        /// copy. GDI+ needs the stream to stay open for an image loaded from it, so the copy lets
        /// both the stream and the first image be disposed. Bad Base64 throws FormatException,
        /// which the constructor does not catch.
        /// </summary>
        public Image LoadImage(string sBaseString)
        {
            using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(sBaseString)))
            {
                using (Image oImage = Image.FromStream(stream))
                {
                    return new Bitmap(oImage);
                }
            }
        }

        private void lnkPrivacy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // On .NET Framework, Process.Start with a single string uses the shell, so a web
            // address opens in the default browser. The tracking label comes from nCompletePath,
            // which is empty for products that are not installed.
            Process.Start(nPrivacyPolicy);
            string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(nCompletePath);
            Program.MainForm.FireEventTrackingPixelInThread(StringDecoder.Decode(328398774 ^ 327570528), new object[2]
			{
				ScanEngine.Core.cEnums.eUTM_BTN_TYPE.UIUtilityTab.ToString(),
				string.Format(StringDecoder.Decode(-1558793891 ^ -1560051513), fileNameWithoutExtension)
			});
        }

        private void lnkEULA_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Builds a language argument from the current language code and appends it to nEULAurl
            // before the page is opened.
            string arg = string.Format(StringDecoder.Decode(-1986195606 ^ -1987573524), cGlobal.oScanSettings.LanguageCode);
            Process.Start(string.Format(StringDecoder.Decode(2103547359 ^ 2104833545), nEULAurl, arg));
            string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(nCompletePath);
            Program.MainForm.FireEventTrackingPixelInThread(StringDecoder.Decode(1011811099 ^ 1012637901), new object[2]
			{
				ScanEngine.Core.cEnums.eUTM_BTN_TYPE.UIUtilityTab.ToString(),
				string.Format(StringDecoder.Decode(-1773795165 ^ -1772930719), fileNameWithoutExtension)
			});
        }

        /// <summary>
        /// Disposes the designer's component container; base.Dispose then handles the child
        /// controls.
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
        /// Creates the controls, nests the legal controls and feature rows in their panels inside a
        /// 716×163 rounded panel, and wires the worker, link and button events. The progress bar
        /// shares the button's position at (569, 67) and starts hidden. The Suspend/Resume and
        /// BeginInit/EndInit pairs delay layout until every property is set.
        /// </summary>
        private void InitializeComponent()
        {
            DownloadWorker = new BackgroundWorker();
            customPanel1 = new CustomPanel();
            pnlPrivacyPolicy = new Panel();
            lnkPrivacy = new LinkLabel();
            lbland = new Label();
            lnkEULA = new LinkLabel();
            lblPrivacyPolicy = new Label();
            pnlKeybenifit = new Panel();
            lblKeyFeature3 = new Label();
            checkmark3 = new PictureBox();
            lblKeyFeature2 = new Label();
            checkmark2 = new PictureBox();
            lblKeyFeature1 = new Label();
            checkmark1 = new PictureBox();
            cBtnInstall = new cButton();
            imgProduct = new PictureBox();
            lblTitle = new Label();
            lblKeybenefits = new Label();
            lblname = new Label();
            pProgressbar = new CustomPbar.ucPbar();
            customPanel1.SuspendLayout();
            pnlPrivacyPolicy.SuspendLayout();
            pnlKeybenifit.SuspendLayout();
            ((ISupportInitialize)checkmark3).BeginInit();
            ((ISupportInitialize)checkmark2).BeginInit();
            ((ISupportInitialize)checkmark1).BeginInit();
            ((ISupportInitialize)cBtnInstall).BeginInit();
            ((ISupportInitialize)imgProduct).BeginInit();
            SuspendLayout();
            DownloadWorker.DoWork += new DoWorkEventHandler(DownloadWorker_DoWork);
            DownloadWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DownloadWorker_RunWorkerCompleted);
            customPanel1.BackColor = Color.White;
            customPanel1.Controls.Add(pnlPrivacyPolicy);
            customPanel1.Controls.Add(pnlKeybenifit);
            customPanel1.Controls.Add(cBtnInstall);
            customPanel1.Controls.Add(imgProduct);
            customPanel1.Controls.Add(lblTitle);
            customPanel1.Controls.Add(lblKeybenefits);
            customPanel1.Controls.Add(lblname);
            customPanel1.Controls.Add(pProgressbar);
            customPanel1.Curvature = 4;
            customPanel1.Location = new Point(0, 0);
            customPanel1.Name = StringDecoder.Decode(-910790415 ^ -912128027);
            customPanel1.Size = new Size(716, 163);
            customPanel1.TabIndex = 0;
            pnlPrivacyPolicy.AutoSize = true;
            pnlPrivacyPolicy.Controls.Add(lnkPrivacy);
            pnlPrivacyPolicy.Controls.Add(lbland);
            pnlPrivacyPolicy.Controls.Add(lnkEULA);
            pnlPrivacyPolicy.Controls.Add(lblPrivacyPolicy);
            pnlPrivacyPolicy.Location = new Point(129, 140);
            pnlPrivacyPolicy.Name = StringDecoder.Decode(~2107790039 ^ -2109170448);
            pnlPrivacyPolicy.Size = new Size(360, 19);
            pnlPrivacyPolicy.TabIndex = 35;
            lnkPrivacy.AutoSize = true;
            lnkPrivacy.Font = new global::System.Drawing.Font(StringDecoder.Decode(1082092156 ^ 1080762280), 11f, FontStyle.Bold, GraphicsUnit.Pixel);
            lnkPrivacy.Location = new Point(186, 3);
            lnkPrivacy.Name = StringDecoder.Decode(550418461 ^ 551258593);
            lnkPrivacy.Size = new Size(76, 13);
            lnkPrivacy.TabIndex = 42;
            lnkPrivacy.TabStop = true;
            lnkPrivacy.Text = StringDecoder.Decode(72364606 ^ 71630890);
            lnkPrivacy.LinkClicked += new LinkLabelLinkClickedEventHandler(lnkPrivacy_LinkClicked);
            lbland.AutoSize = true;
            lbland.Font = new global::System.Drawing.Font(StringDecoder.Decode(1412857638 >> 1 ^ 705645127), 11f, FontStyle.Bold, GraphicsUnit.Pixel);
            lbland.ForeColor = Color.DimGray;
            lbland.Location = new Point(164, 3);
            lbland.Name = StringDecoder.Decode(203255504 ^ 251365870 ^ 49534218);
            lbland.Size = new Size(26, 13);
            lbland.TabIndex = 41;
            lbland.Text = StringDecoder.Decode(-172348350 ^ -173072890);
            lnkEULA.AutoSize = true;
            lnkEULA.Font = new global::System.Drawing.Font(StringDecoder.Decode(-1428534436 >> 4 ^ -88485535), 11f, FontStyle.Bold, GraphicsUnit.Pixel);
            lnkEULA.Location = new Point(135, 3);
            lnkEULA.Name = StringDecoder.Decode(-1568416047 ^ -1567167329);
            lnkEULA.Size = new Size(33, 13);
            lnkEULA.TabIndex = 40;
            lnkEULA.TabStop = true;
            lnkEULA.Text = StringDecoder.Decode(-1824521507 << 2 ^ 1293236502);
            lnkEULA.LinkClicked += new LinkLabelLinkClickedEventHandler(lnkEULA_LinkClicked);
            lblPrivacyPolicy.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            lblPrivacyPolicy.AutoSize = true;
            lblPrivacyPolicy.Font = new global::System.Drawing.Font(StringDecoder.Decode(-1364195357 ^ 464382666 ^ -1257662211), 11f, FontStyle.Bold, GraphicsUnit.Pixel);
            lblPrivacyPolicy.ForeColor = Color.DimGray;
            lblPrivacyPolicy.Location = new Point(2, 3);
            lblPrivacyPolicy.Name = StringDecoder.Decode(1612969023 ^ 2065565512 ^ 455655705);
            lblPrivacyPolicy.Size = new Size(137, 13);
            lblPrivacyPolicy.TabIndex = 39;
            lblPrivacyPolicy.Text = StringDecoder.Decode(-519730429 << 5 ^ 547640050);
            pnlKeybenifit.Controls.Add(lblKeyFeature3);
            pnlKeybenifit.Controls.Add(checkmark3);
            pnlKeybenifit.Controls.Add(lblKeyFeature2);
            pnlKeybenifit.Controls.Add(checkmark2);
            pnlKeybenifit.Controls.Add(lblKeyFeature1);
            pnlKeybenifit.Controls.Add(checkmark1);
            pnlKeybenifit.Location = new Point(129, 63);
            pnlKeybenifit.Name = StringDecoder.Decode(33758317 ^ -1555286518 ^ -1587930963);
            pnlKeybenifit.Size = new Size(438, 71);
            pnlKeybenifit.TabIndex = 34;
            lblKeyFeature3.AutoSize = true;
            lblKeyFeature3.Font = new global::System.Drawing.Font(StringDecoder.Decode(-343762099 ^ -342430055), 13.75f, FontStyle.Bold, GraphicsUnit.Pixel);
            lblKeyFeature3.ForeColor = Color.DimGray;
            lblKeyFeature3.Location = new Point(15, 48);
            lblKeyFeature3.Name = StringDecoder.Decode(-470862722 ^ -470153578);
            lblKeyFeature3.Size = new Size(254, 19);
            lblKeyFeature3.TabIndex = 5;
            lblKeyFeature3.Text = StringDecoder.Decode(-1678505463 ^ -1679738621);
            checkmark3.Image = Resources.check_mark;
            checkmark3.Location = new Point(4, 54);
            checkmark3.Name = StringDecoder.Decode(1470400210 ^ 1471155736);
            checkmark3.Size = new Size(10, 10);
            checkmark3.TabIndex = 4;
            checkmark3.TabStop = false;
            lblKeyFeature2.AutoSize = true;
            lblKeyFeature2.Font = new global::System.Drawing.Font(StringDecoder.Decode(851971016 ^ 853311004), 13.75f, FontStyle.Bold, GraphicsUnit.Pixel);
            lblKeyFeature2.ForeColor = Color.DimGray;
            lblKeyFeature2.Location = new Point(15, 25);
            lblKeyFeature2.Name = StringDecoder.Decode(-1151103840 >> 2 ^ -288501646);
            lblKeyFeature2.Size = new Size(254, 19);
            lblKeyFeature2.TabIndex = 3;
            lblKeyFeature2.Text = StringDecoder.Decode(-1080047736 ^ -1081412478);
            checkmark2.Image = Resources.check_mark;
            checkmark2.Location = new Point(4, 31);
            checkmark2.Name = StringDecoder.Decode(-1073021280 ^ -1071745468);
            checkmark2.Size = new Size(10, 10);
            checkmark2.TabIndex = 2;
            checkmark2.TabStop = false;
            lblKeyFeature1.AutoSize = true;
            lblKeyFeature1.Font = new global::System.Drawing.Font(StringDecoder.Decode(1814829144 ^ 1815637388), 13.75f, FontStyle.Bold, GraphicsUnit.Pixel);
            lblKeyFeature1.ForeColor = Color.DimGray;
            lblKeyFeature1.Location = new Point(15, 1);
            lblKeyFeature1.Name = StringDecoder.Decode(1814455807 ^ 1815303811);
            lblKeyFeature1.Size = new Size(254, 19);
            lblKeyFeature1.TabIndex = 1;
            lblKeyFeature1.Text = StringDecoder.Decode(171726644 ^ 170484798);
            checkmark1.Image = Resources.check_mark;
            checkmark1.Location = new Point(4, 8);
            checkmark1.Name = StringDecoder.Decode(-79101228 ^ -77758856);
            checkmark1.Size = new Size(10, 10);
            checkmark1.TabIndex = 0;
            checkmark1.TabStop = false;
            cBtnInstall.BackColor = Color.FromArgb(71, 142, 25);
            cBtnInstall.BorderStyle = BorderStyle.FixedSingle;
            cBtnInstall.Cursor = Cursors.Hand;
            cBtnInstall.DialogResult = DialogResult.None;
            cBtnInstall.DisabledFont = null;
            cBtnInstall.DisabledForeColor = Color.Empty;
            cBtnInstall.DisabledIcon = null;
            cBtnInstall.DisabledImage = null;
            cBtnInstall.DownFont = null;
            cBtnInstall.DownForeColor = Color.White;
            cBtnInstall.DownIcon = null;
            cBtnInstall.DownImage = null;
            cBtnInstall.ForeColor = Color.White;
            cBtnInstall.HoverFont = null;
            cBtnInstall.HoverForeColor = Color.White;
            cBtnInstall.HoverIcon = null;
            cBtnInstall.HoverImage = null;
            cBtnInstall.IconLeft = 0f;
            cBtnInstall.IconTop = 0f;
            cBtnInstall.Location = new Point(569, 67);
            cBtnInstall.Name = StringDecoder.Decode(711120845 ^ 712500307);
            cBtnInstall.NormalFont = null;
            cBtnInstall.NormalForeColor = Color.White;
            cBtnInstall.NormalIcon = null;
            cBtnInstall.NormalImage = null;
            cBtnInstall.Size = new Size(132, 41);
            cBtnInstall.TabIndex = 33;
            cBtnInstall.TabStop = false;
            cBtnInstall.Text = StringDecoder.Decode(-238135452 ^ -237280036);
            cBtnInstall.TextLeft = 0f;
            cBtnInstall.TextTop = 0f;
            cBtnInstall.UseIconLeft = false;
            cBtnInstall.UseIconTop = false;
            cBtnInstall.UseTextLeft = false;
            cBtnInstall.UseTextTop = false;
            cBtnInstall.Click += new EventHandler(cBtnInstall_Click);
            imgProduct.BackColor = Color.White;
            imgProduct.BackgroundImageLayout = ImageLayout.Center;
            imgProduct.ImageLocation = StringDecoder.Decode(-228272989 ^ -228261562);
            imgProduct.Location = new Point(19, 36);
            imgProduct.Name = StringDecoder.Decode(-1073021280 ^ -1071657620);
            imgProduct.Size = new Size(90, 90);
            imgProduct.SizeMode = PictureBoxSizeMode.CenterImage;
            imgProduct.TabIndex = 32;
            imgProduct.TabStop = false;
            lblTitle.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            lblTitle.AutoSize = true;
            lblTitle.Font = new global::System.Drawing.Font(StringDecoder.Decode(~1413628343 ^ -1414935652), 14.75f, FontStyle.Bold, GraphicsUnit.Pixel, 0);
            lblTitle.ForeColor = Color.DimGray;
            lblTitle.Location = new Point(180, 64);
            lblTitle.MaximumSize = new Size(440, 50);
            lblTitle.Name = StringDecoder.Decode(-91065474 ^ -91799398);
            lblTitle.Size = new Size(50, 20);
            lblTitle.TabIndex = 31;
            lblTitle.Text = StringDecoder.Decode(-721732112 ^ -721742566);
            lblKeybenefits.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            lblKeybenefits.AutoSize = true;
            lblKeybenefits.Font = new global::System.Drawing.Font(StringDecoder.Decode(1612969023 ^ 2065565512 ^ 457039387), 11.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblKeybenefits.ForeColor = Color.FromArgb(71, 142, 25);
            lblKeybenefits.Location = new Point(129, 37);
            lblKeybenefits.MaximumSize = new Size(440, 50);
            lblKeybenefits.Name = StringDecoder.Decode(1979964770 ^ 1981214362);
            lblKeybenefits.Size = new Size(101, 20);
            lblKeybenefits.TabIndex = 29;
            lblKeybenefits.Text = StringDecoder.Decode(-910790415 ^ -912046871);
            lblname.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            lblname.AutoSize = true;
            lblname.Font = new global::System.Drawing.Font(StringDecoder.Decode(1938701503 ^ 1939491179), 15f, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblname.Location = new Point(128, 6);
            lblname.MaximumSize = new Size(440, 50);
            lblname.Name = StringDecoder.Decode(-1186427794 ^ -1185040296);
            lblname.Size = new Size(134, 28);
            lblname.TabIndex = 27;
            lblname.Text = StringDecoder.Decode(-1608244769 ^ -1607395945);
            pProgressbar.BackColor = Color.FromArgb(141, 141, 141);
            pProgressbar.BorderStyle = BorderStyle.FixedSingle;
            pProgressbar.ForeColor = SystemColors.Highlight;
            pProgressbar.Location = new Point(569, 67);
            pProgressbar.Name = StringDecoder.Decode(711120845 ^ 712500137);
            pProgressbar.Size = new Size(131, 38);
            pProgressbar.TabIndex = 30;
            pProgressbar.Value = 0f;
            pProgressbar.Visible = false;
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            Controls.Add(customPanel1);
            Name = StringDecoder.Decode(1082092156 ^ 1080712956);
            Size = new Size(716, 163);
            customPanel1.ResumeLayout(false);
            customPanel1.PerformLayout();
            pnlPrivacyPolicy.ResumeLayout(false);
            pnlPrivacyPolicy.PerformLayout();
            pnlKeybenifit.ResumeLayout(false);
            pnlKeybenifit.PerformLayout();
            ((ISupportInitialize)checkmark3).EndInit();
            ((ISupportInitialize)checkmark2).EndInit();
            ((ISupportInitialize)checkmark1).EndInit();
            ((ISupportInitialize)cBtnInstall).EndInit();
            ((ISupportInitialize)imgProduct).EndInit();
            ResumeLayout(false);
        }
    }
}
