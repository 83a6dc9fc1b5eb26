using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Permissions;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Web;
using System.Web.Services;
using ScanEngine.Utils;
using System.Management;
using ScanEngine.Updator;
using Microsoft.Win32.TaskScheduler;
using System.Security.Cryptography;
using ScanEngine.Data;
using System.Xml.Serialization;
using System.IO.Compression;
using ScanEngine;
using System.Diagnostics.Eventing.Reader;
using System.Runtime.InteropServices;

namespace ASP.UserControls
{
    [ComVisible(true), PermissionSetAttribute(SecurityAction.Demand, Name = "FullTrust")]
    public partial class ucSettings : UserControl
    {
        private ScanEngine.Utils.CUtils oUtils = new ScanEngine.Utils.CUtils();
        private cSQliteFunction oSQL = new cSQliteFunction();
        /// <summary>
        /// Tells a product update apart from an engine update. It starts as false.
        /// </summary>
        private bool bProductUpdate = false;
        public ScanEngine.Updator.cUpdator oUpdator = new ScanEngine.Updator.cUpdator();

        private frmMain oFrmMain; 
        /// <summary>
        /// Pairs of link text and a number, kept in order. As a list it allows duplicate keys,
        /// unlike a dictionary.
        /// </summary>
        private List<KeyValuePair<String, int>> oDictLinks = new List<KeyValuePair<string, int>>();

        /// <summary>
        /// Exposed through ShowUpateMSG so the owning form can choose whether update messages are
        /// shown.
        /// </summary>
        private bool bShowUpateMSG = false;
        public bool ShowUpateMSG { 
            get { return bShowUpateMSG; }
            set { bShowUpateMSG = value; }
         }

        
        /// <summary>
        /// Set through StartScanAfterUpdate. It asks for a scan to start once an update finishes.
        /// </summary>
        private bool bStartScanAfterUpdate = false;
        private bool bUpdateStarted = false;
        /// <summary>
        /// Empty until a version is stored. Code that reads it must handle the empty case.
        /// </summary>
        private String sEngineVersionBackup = String.Empty;

        private IContainer components;
        public cTab cTabMainSettings;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private cOptionButton cOptionButton1;
        private cOptionButton cOptionButton2;
        private cLabel cLabel1;
        private cLabel cLabel2;
        private CheckBox checkBox1;
        private CheckBox checkBox2;
        private CheckBox checkBox3;
        private CheckBox checkBox4;
        private CheckBox checkBox5;
        private CheckBox checkBox6;
        private CheckBox checkBox7;
        private DateTimePicker dateTimePicker1;
        private DateTimePicker dateTimePicker2;
        private RadioButton radioButton1;
        private RadioButton radioButton2;
        private RadioButton radioButton3;
        private RadioButton radioButton4;
        private TabPage tabPage3;
        private cCheckBox cCheckBox1;
        private TabPage tabPage4;
        private CheckBox checkBox8;
        private CheckBox checkBox9;
        private CheckBox checkBox10;
        private CheckBox checkBox11;
        private RadioButton radioButton5;
        private RadioButton radioButton6;
        private TabPage tabPage5;
        public cMultiResTabButton cTabCustomScan;
        public cMultiResTabButton cTabIgnorelist;
        public cMultiResTabButton cTabSchedule;
        public cMultiResTabButton cTabGenSettings;
        public cMultiResTabButton cTabUpdateSettings;
        private cCheckBox cCheckBox2;
        private ComboBox comboBox1;
        private ComboBox comboBox2;
        private cCheckBox cCheckBox3;
        private cCheckBox cCheckBox4;
        private CheckedListBox checkedListBox1;
        private BackgroundWorker backgroundWorker1;
        private CustomPanel customPanel1;
        private ProgressBar progressBar1;
        private cLabel cLabel3;
        private ProgressBar progressBar2;
        private cLabel cLabel4;
        private TabPage tabPage6;
        private CustomPanel customPanel2;
        private cLabel cLabel5;
        private Label label1;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private PictureBox pictureBox1;
        private cLabel cLabel6;
        private cLabel cLabel7;
        private PictureBox pictureBox2;
        private PictureBox pictureBox3;
        private cLabel cLabel8;
        private RadioButton radioButton7;
        private RadioButton radioButton8;
        private cLabel cLabel9;
        private cLabel cLabel10;
        private cLabel cLabel11;
        private cLabel cLabel12;
        private TextBox textBox1;
        private TextBox textBox2;
        private TextBox textBox3;
        private TextBox textBox4;
        private cCheckBox cCheckBox5;
        private RadioButton radioButton9;
        private CustomPanel customPanel3;
        private CheckedListBox checkedListBox2;
        private cMultiResButton cMultiResButton1;
        private cMultiResButton cMultiResButton2;
        private cMultiResButton cMultiResButton3;
        private RadioButton radioButton10;
        private RadioButton radioButton11;
        private RadioButton radioButton12;
        private TableLayoutPanel tableLayoutPanel3;
        private cOptionButton cOptionButton3;
        private cOptionButton cOptionButton4;
        private TableLayoutPanel tableLayoutPanel4;
        private cLabel cLabel13;
        private TextBox textBox5;
        private TableLayoutPanel tableLayoutPanel5;
        private cOptionButton cOptionButton5;
        private cOptionButton cOptionButton6;
        private TableLayoutPanel tableLayoutPanel6;
        private RadioButton radioButton13;
        private RadioButton radioButton14;
        private CheckBox checkBox12;
        private cCheckBox cCheckBox6;
        private cOptionButton cOptionButton7;
        private PictureBox pictureBox4;
        private CustomPanel customPanel4;
        private cLabel cLabel14;
        private cLabel cLabel15;
        private Label label2;
        private cCheckBox cCheckBox7;
        private cLabel cLabel16;
        private cLabel cLabel17;
        private cLabel cLabel18;
        private CustomPanel customPanel5;
        private CustomPanel customPanel6;
        private cLabel cLabel19;
        private CustomPanel customPanel7;
        private cMultiResButton cMultiResButton4;
        private cLabel cLabel20;
        private cLabel cLabel21;
        private CustomPanel customPanel8;
        private cLabel cLabel22;
        private CustomPanel customPanel9;
        private cMultiResButton cMultiResButton5;
        private cMultiResButton cMultiResButton6;
        private cMultiResButton cMultiResButton7;
        private cLabel cLabel23;
        private cLabel cLabel24;
        private CustomPanel customPanel10;
        private cLabel cLabel25;
        private CustomPanel customPanel11;
        private CustomPanel customPanel12;
        private cLabel cLabel26;
        private CustomPanel customPanel13;
        private cLabel cLabel27;
        private cLabel cLabel28;
        private cMultiResButton cMultiResButton8;
        private cLabel cLabel29;
        private cLabel cLabel30;
        private CustomPanel customPanel14;
        private cLabel cLabel31;
        private CustomPanel customPanel15;
        private cLabel cLabel32;
        private CustomPanel customPanel16;
        private cLabel cLabel33;
        private CustomPanel customPanel17;
        private cLabel cLabel34;
        private CustomPanel customPanel18;
        private CustomPanel customPanel19;
        private cLabel cLabel35;
        private cMultiResButton cMultiResButton9;
        private cLabel cLabel36;
        private cLabel cLabel37;
        private CustomPanel customPanel20;
        private CustomPanel customPanel21;
        private cLabel cLabel38;
        private CustomPanel customPanel22;
        private CustomPanel customPanel23;
        private cLabel cLabel39;
        private cMultiResButton cMultiResButton10;
        private cMultiResButton cMultiResButton11;
        private cMultiResButton cMultiResButton12;
        private PictureBox pictureBox5;
        private CustomPanel customPanel24;
        private CustomPanel customPanel25;
        private TableLayoutPanel tableLayoutPanel7;
        private cLabel cLabel40;
        private cLabel cLabel41;
        private cLabel cLabel42;

        public bool StartScanAfterUpdate {
            get { return bStartScanAfterUpdate; }
            set { bStartScanAfterUpdate = value; }
        }

        /// <summary>
        /// Hooks the updater's progress, install and finish events to this panel once, when it is
        /// built. If InitializeComponent throws, no handlers are attached and updates report
        /// nothing here. The failure is only written to the log.
        /// </summary>
        public ucSettings()
        {
            try
            {
                InitializeComponent();
                // These handlers stay attached for as long as oUpdator lives. Attaching them again
                // elsewhere would make each event update the panel twice.
                oUpdator.oShowUpdateFinishedEvent += new cUpdator.delUpdateFinished(ShowUpdateFinished);
                oUpdator.oShowUpdateInitializedEvent += new cUpdator.delUpdateInitalized(ShowUpdateInitialized);
                oUpdator.oShowUpdateProgress += new cUpdator.delUpdateProgress(ShowUpdateProgress);
                oUpdator.oShowUpdateTotalInitializedEvent += new cUpdator.delUpdateTotalInitialized(ShowUpdateTotalInitialized);
                oUpdator.oShowUpdateTotalProgress += new cUpdator.delUpdateTotalProgress(ShowUpdateTotalProgress);
                oUpdator.oShowUpdateInstallEvent += new cUpdator.delUpdateInstallStatus(ShowUpdateInstallStatus);

            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("ucSettings: Exception: {0}", this, ex.Message));
            }
        }

        /// <summary>
        /// Fills the panel with text, last-scan info, version, exclusions and general settings,
        /// then opens the custom scan tab. Call it only after the control is placed on the main
        /// form. Any exception stops the remaining steps at that point and is only logged, so the
        /// panel may end up partly filled.
        /// </summary>
        public void InitControl()
        {
            try
            {
                if (oFrmMain == null)
                {
                    // Parent must already be a frmMain when InitControl runs. If it is another
                    // type the cast throws, and the catch below logs it, so none of the later
                    // steps run. If the control has no parent yet, oFrmMain stays null and the
                    // next call tries the cast again.
                    oFrmMain = (frmMain)this.Parent;
                }
               
               // A property cannot be passed by ref, so the control collection is copied into a
               // local first. The helper may replace what the local points to, but that new value
               // is never written back to this.Controls.
               var Controls = this.Controls;
                frmMain.ResetFontSizeForTabControl<cMultiResTabButton>(ref Controls);

                // Strings load before the other steps so the later rendering uses the loaded text.
                LoadStrings();
                ShowLastScan();
                RenderUpdateVersion();
                RefillExclusionList();
                LoadGeneralSettings();
                // Calls the click handler directly to make the custom scan tab the one shown
                // first. The event args are null here, so that handler must not read them.
                cTabCustomScan_Click(this, null);
                SetInternetSettingsTab();
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("ucSettings: InitControl: Exception: {0}", this, ex.Message));
            }
        }
    }
}
