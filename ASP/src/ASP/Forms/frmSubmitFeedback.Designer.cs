using System.Windows.Forms;
using ScanEngine.Core;
using ScanEngine.Utils;

namespace ASP.Forms
{
    public class frmSubmitFeedback : Form
    {
        #region <<< Private Instances >>>

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.cLabel lblCaption;
    private System.Windows.Forms.cLabel lblTitle;
    private System.Windows.Forms.PictureBox pbProductImage;
    private System.Windows.Forms.Button btnBrowse;
    private System.ComponentModel.BackgroundWorker bgwSubmitSample;
    private System.Windows.Forms.cLabel lblWait;
    private System.Windows.Forms.Panel progressPanel;
    private System.Windows.Forms.PictureBox pbScanAvi;
    private System.ComponentModel.BackgroundWorker bgwReportFalsePositive;
    private ASP.CustomPanel pnlHeader;
    private System.Windows.Forms.cLabel lblHeader;
    private System.Windows.Forms.cButton imgBtnClose;
    private System.Windows.Forms.PictureBox pbLogo;
    private System.Windows.Forms.PictureBox pbFeedbackIcon;
    private System.Windows.Forms.PictureBox pbSeparator;
    private System.Windows.Forms.TextBox txtPath;
    private System.Windows.Forms.Label lblPath;
    private System.Windows.Forms.TextBox txtInstallEmail;
    private ASP.CustomPanel pdPanel;
    private System.Windows.Forms.Label lblEmail;
    private System.Windows.Forms.Label lblInfo;
    private System.Windows.Forms.TextBox txtInfo;
    private System.Windows.Forms.cMultiResButton imgBtnGo;

    #endregion <<< Private Local Variables >>>

        #region <<< Private Local Variables >>>

    private ScanEngine.Core.cEnums.eFeedbackType _fFeedbackType;
    private ScanEngine.Core.cFoundItems _cFoundItems;
    private cWinResExtractor _ResExtractor;
    private cServiceManager _cServiceMgr;
    private long _lFileSize;
    public const string VideoAlias = "myScanVideo";
    private bool _bScanningAviResource;
    #endregion <<< Private Local Variables >>>

    #region <<< Public Constructors >>>

    /// <summary>
    /// </summary>
    public frmSubmitFeedback()
    {
      _cServiceMgr = new cServiceManager();
      _lFileSize = 5 * 1024 * 1024;
      InitializeComponent();
    } // frmSubmitFeedback

        #region ConvertFromIconToBitmap
        public static System.Drawing.Bitmap ConvertFromIconToBitmap(System.Drawing.Icon ic, System.Drawing.Size sz)
        {
            System.Drawing.Bitmap bmpResult = new System.Drawing.Bitmap(sz.Width,sz.Height);

            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmpResult))
            {
                g.DrawIcon(ic, new System.Drawing.Rectangle(0, 0, sz.Width, sz.Height));
            }

            return bmpResult;
        }
        #endregion

        #endregion <<< Public Constructors >>>

        #region <<< Public Routines >>>

        /// <summary>
    /// Constructor ..
    /// </summary>
    /// <param name="oItems"></param>
    /// <param name="oFeedbackType"></param>
    public frmSubmitFeedback( cFoundItems oItems, ScanEngine.Core.cEnums.eFeedbackType oFeedbackType )
      : this()
    {
      try
      {
        this._fFeedbackType = oFeedbackType;
        this._cFoundItems   = oItems;

        this.lblTitle.Text = ScanEngine.Core.cResourceManager.LoadString( "frmFeedbackTitle" );
        this.lblEmail.Text = ScanEngine.Core.cResourceManager.LoadString( "lblSubmit" );
        this.lblPath.Text = ScanEngine.Core.cResourceManager.LoadString( "lblName" );
        this.lblInfo.Text = ScanEngine.Core.cResourceManager.LoadString( "lblInfo" );
        this.imgBtnGo.Text = ScanEngine.Core.cResourceManager.LoadString( "btnSubmit" );
        this.lblWait.Text = ScanEngine.Core.cResourceManager.LoadString( "lblWaitDot" );

                switch ( oFeedbackType )
        {
          /// Report for false positive...
          case ScanEngine.Core.cEnums.eFeedbackType.ReportFalsePositive:
          {
            this.lblHeader.Text  = ScanEngine.Core.cResourceManager.LoadString( "frmFPTitle" );
            this.lblCaption.Text  = ScanEngine.Core.cResourceManager.LoadString( "lblFPCaption" );

            if ( oItems != null )
            {
              switch (oItems.FoundArea)
              {
                case ScanEngine.Core.cEnums.eScanArea.Cookies:
                {
                  this.txtPath.Text = oItems.Value_1;
                } break;
                case ScanEngine.Core.cEnums.eScanArea.Memory:
                {
                  this.txtPath.Text = oItems.Value_1;
                } break;
                case ScanEngine.Core.cEnums.eScanArea.Registry:
                {
                  this.txtPath.Text = string.Format( "{0}\\{1}\\{2}",
                                                        oItems.Value_1, oItems.Value_2, oItems.Value_3 );
                } break;
                case ScanEngine.Core.cEnums.eScanArea.FileSystem:
                {
                  this.txtPath.Text = oItems.Value_1;
                } break;
                case ScanEngine.Core.cEnums.eScanArea.RegistryValueData:
                {
                  this.txtPath.Text = string.Format( "{0}\\{1}\\{2}\r\n{3}",
                                                            oItems.Value_1, oItems.Value_2, oItems.Value_3, oItems.Value_4 );
                } break;
                case ScanEngine.Core.cEnums.eScanArea.None: break;
              }

              this.btnBrowse.Enabled = false;
            }
          } break;

          case ScanEngine.Core.cEnums.eFeedbackType.SubmitSample:
          {
            this.lblHeader.Text  = ScanEngine.Core.cResourceManager.LoadString( "frmSampTitle" );
            this.lblCaption.Text  = ScanEngine.Core.cResourceManager.LoadString( "lblSampCaption" );
            this.lblPath.Text  = ScanEngine.Core.cResourceManager.LoadString( "lblFile" );
          } break;

          case ScanEngine.Core.cEnums.eFeedbackType.SubmitFeedback:        break;
        }
      }
      catch (System.Exception ex)
      {
        ScanEngine.cGlobal.Utility.WriteToFile( string.Format( "[ {0} ] - Error : {1}", this, ex.Message ) );
      }
    } // frmSubmitFeedback

    /// <summary>
    /// 
    /// </summary>
    /// <param name="d"></param>
    /// <param name="e"></param>
    private void frmSubmitFeedback_Load( object  d, System.EventArgs  e )
    {
      try
      {
        this.progressPanel.Visible = false;

        /// ///////////////////////////////////////
        ///	 Extracting img 
        //////////////////////////////////////////
        _ResExtractor = new ScanEngine.Utils.cWinResExtractor();
        this._ResExtractor.InitializeResourceDll();
                this.pbProductImage.Image = _ResExtractor.GetBMPFromResource("MBAM_Products","PNG_personal_blue.png");
                this._ResExtractor.FreeResourceDll();
        }
        catch (System.Exception ex)
        {
          ScanEngine.cGlobal.Utility.WriteToFile( string.Format( "[ {0} ] - Error : {1}", this, ex.Message ) );
        }
    } // frmSubmitFeedback_Load

    /// <summary>
    /// 
    /// </summary>
    /// <param name="d"></param>
    /// <param name="e"></param>
    private void cBtnClose_Click( object  d, System.EventArgs  e )
    {    
      this.Close();
    } // cBtnClose_Click

    /// <summary>
    /// 
    /// </summary>
    /// <param name="d"></param>
    /// <param name="e"></param>
    private void cBtnBrowse_Click(  object  d, System.EventArgs  e )
    {
      try
      {
        OpenFileDialog dialog = new OpenFileDialog();
        if ( dialog.ShowDialog() == DialogResult.OK )
        {
          this.txtPath.Text = dialog.FileName;
        }
      }
      catch (System.Exception ex)
      {
        ScanEngine.cGlobal.Utility.WriteToFile( string.Format( "[ {0} ] - Error : {1}", this, ex.Message ) );
      }
    } // cBtnBrowse_Click

    /// <summary>
    /// 
    /// </summary>
    /// <param name="d"></param>
    /// <param name="e"></param>
    private void cBtnGo_Click(  object  d, System.EventArgs  e )
    {
      try
      {
        string emailAdd = this.txtInstallEmail.Text.Trim();
        if ( !string.IsNullOrEmpty( emailAdd ) && !ScanEngine.cGlobal.Utility.IsEmailAddressValid( emailAdd ) )
        {
          cMessageBox.Show( this, ScanEngine.Core.cResourceManager.LoadString( "frmFPAlertEmail" ), ScanEngine.cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information ); return;
        }

        string _sOS = string.Empty;

        switch ( this._fFeedbackType )
        {
          /// Report on the false positive..
          case ScanEngine.Core.cEnums.eFeedbackType.ReportFalsePositive:
          {
            this.pdPanel.Enabled = false;
                        this.imgBtnGo.Enabled = false;

            progressPanel.Visible = true;
            PlayScanningAvi( pbScanAvi.Handle );
            this.bgwReportFalsePositive.RunWorkerAsync( new string[] { emailAdd, this.txtInfo.Text.Trim()} );
          } break;

          /// Submit sample on the server...
          case ScanEngine.Core.cEnums.eFeedbackType.SubmitSample:
          {
            string fPath = this.txtPath.Text.Trim();
            if ( string.IsNullOrEmpty( fPath ) )
            {
                cMessageBox.Show( this, ScanEngine.Core.cResourceManager.LoadString( "frmSampEmptyPath" ), ScanEngine.cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information ); return;
            }
            if ( !System.IO.File.Exists( fPath ) )
            {
              cMessageBox.Show( this, ScanEngine.Core.cResourceManager.LoadString( "frmSampPathNotExist" ), ScanEngine.cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information ); return;
            }

            System.IO.FileStream fs = new System.IO.FileStream( fPath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite );
            if ( fs.Length > this._lFileSize )
            {
              fs.Close();
                            cMessageBox.Show(this, string.Format(ScanEngine.Core.cResourceManager.LoadString("frmSampFileTooLarge"), 5), ScanEngine.cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information); return;
            }
            else
              fs.Close();

            this.pdPanel.Enabled = false;
            this.imgBtnGo.Enabled = false;

            progressPanel.Visible = true;
            PlayScanningAvi( pbScanAvi.Handle );
            bgwSubmitSample.RunWorkerAsync( new string[] { fPath, emailAdd, this.txtInfo.Text.Trim()} );
          } break;

          case ScanEngine.Core.cEnums.eFeedbackType.SubmitFeedback: break;
        }

        emailAdd = null;
      }
      catch (System.Exception ex)
      {
        ScanEngine.cGlobal.Utility.WriteToFile( string.Format( "[ {0} ] - Error : {1}", this, ex.Message ) );
      }
    } // cBtnGo_Click

    /// <summary>
    /// 
    /// </summary>
    /// <param name="d"></param>
    /// <param name="e"></param>
    private void cBtnCancel_Click( object  d, System.EventArgs e )
    {
      this.Close();
    } // cBtnCancel_Click


    /// <summary>
    /// doSample...
    /// </summary>
    /// <param name="d"></param>
    /// <param name="e"></param>
    private void bgwSubmitSample_DoWork( object  d, System.ComponentModel.DoWorkEventArgs  e )
    {
      try
      {
        string[] _sArgs = e.Argument as string[];

        string _sRes = string.Empty;

        System.IO.FileStream fs = new System.IO.FileStream(_sArgs[0], System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
        long numBytes = fs.Length;
        System.Byte[] _bFile = new byte[numBytes];
        fs.Read(_bFile, 0, (int)numBytes);
        fs.Close();
        string _sFileName = System.IO.Path.GetFileName(_sArgs[0]);

        e.Result = _cServiceMgr.SubmitSamplesOnServer(_bFile, _sFileName, _sArgs[1], _sArgs[2], out _sRes  );
        _cServiceMgr = null;
      }
      catch (System.Exception ex)
      {
        ScanEngine.cGlobal.Utility.WriteToFile( string.Format( "[ {0} ] - Error : {1}", this, ex.Message ) );
        return;
      }
    } // bgwSubmitSample_DoWork

    /// <summary>
    /// 
    /// </summary>
    /// <param name="d"></param>
    /// <param name="e"></param>
    private void bgwSubmitSample_RunWorkerCompleted( object  d, System.ComponentModel.RunWorkerCompletedEventArgs  e )
    {
      try
      {
        this.StopScanningAvi();

        this.pdPanel.Enabled = true;
                this.imgBtnGo.Enabled = true;
                this.progressPanel.Visible = false;
        this.txtInstallEmail.Text = this.txtPath.Text = this.txtInfo.Text = string.Empty;

        if ( System.Convert.ToBoolean( e.Result ) )
        {
            cMessageBox.Show( this, ScanEngine.Core.cResourceManager.LoadString( "frmSampSuccess" ), ScanEngine.cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information );
        }
        else
        {
            cMessageBox.Show( this, ScanEngine.Core.cResourceManager.LoadString( "frmSampFailure" ), ScanEngine.cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information );
        }

        this.Close();
      }
      catch (System.Exception ex)
      {
        ScanEngine.cGlobal.Utility.WriteToFile( string.Format( "[ {0} ] - Error : {1}", this, ex.Message ) );
      }
    } // bgwSubmitSample_RunWorkerCompleted

    /// <summary>
    /// doFeedback...
    /// </summary>
    /// <param name="d"></param>
    /// <param name="e"></param>
    private void bgwReportFalsePositive_DoWork(  object  d, System.ComponentModel.DoWorkEventArgs  e )
    {
      try
      {
        string[] _sArgs = e.Argument as string[];

        string _sRes = string.Empty;
        e.Result = _cServiceMgr.ReportFalsePositives( this._cFoundItems, _sArgs[0], _sArgs[1], out _sRes );
      }
      catch (System.Exception ex)
      {
        ScanEngine.cGlobal.Utility.WriteToFile( string.Format( "[ {0} ] - Error : {1}", this, ex.Message ) );
      }
    } // bgwReportFalsePositive_DoWork

    /// <summary>
    /// 
    /// </summary>
    /// <param name="d"></param>
    /// <param name="e"></param>
    private void bgwReportFalsePositive_RunWorkerCompleted( object  d, System.ComponentModel.RunWorkerCompletedEventArgs  e )
    {
      try
      {
        this.StopScanningAvi();

        this.pdPanel.Enabled = true;
                this.imgBtnGo.Enabled = true;
                progressPanel.Visible = false;
        this.txtInstallEmail.Text = this.txtPath.Text = this.txtInfo.Text = string.Empty;

        if ( System.Convert.ToBoolean( e.Result ) )
        {
            cMessageBox.Show(this, ScanEngine.Core.cResourceManager.LoadString("frmFPSuccess"), ScanEngine.cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
        }
        else
        {
            cMessageBox.Show(this, ScanEngine.Core.cResourceManager.LoadString("frmFPFailure"), ScanEngine.cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Error);
        }

        this.Close();
      }
      catch (System.Exception ex)
      {
        ScanEngine.cGlobal.Utility.WriteToFile( string.Format( "[ {0} ] - Error : {1}", this, ex.Message ) );
      }
    } // bgwReportFalsePositive_RunWorkerCompleted

        #endregion <<< Public Routines >>>

        #region <<< Private Local Routines >>>

        /// <summary>
    /// 
    /// </summary>
    /// <param name="command"></param>
    /// <param name="hwndCallback"></param>
    /// <returns></returns>
    private string mciSendString( string command, System.IntPtr hwndCallback )
    {
      System.Text.StringBuilder returnData = new System.Text.StringBuilder( 512 );

      try
      {
        int iReturnCode = cWin32APIs.mciSendString( command, returnData, returnData.Capacity, hwndCallback );
        if ( iReturnCode != 0 )
        {
          returnData = new System.Text.StringBuilder( 256 );
          cWin32APIs.mciGetErrorString( iReturnCode, returnData, returnData.Capacity );
          throw new System.ApplicationException( returnData.ToString() );
        }
      }
      catch (System.Exception)
      {
        /// Error occured while execute mci command ...
      }

      return returnData.ToString();
    } // mciSendString

        #endregion <<< Private Local Routines >>>

        #region <<< Public AVI Player >>>

        /// <summary>
    /// 
    /// </summary>
    /// <param name="PictureBoxHandle"></param>
    public void PlayScanningAvi( System.IntPtr PictureBoxHandle )
    {
      PlayScanningAvi( PictureBoxHandle, "ScanEffect.avi" );
    } // PlayScanningAvi

    /// <summary>
    /// 
    /// </summary>
    /// <param name="PictureBoxHandle"></param>
    public void PlayScanningAvi( System.IntPtr PictureBoxHandle, string sAviName )
    {
      string _sCommandText = string.Empty;
      try
      {
        _sCommandText = string.Format( "open \"{0}\" type avivideo alias {1}",
                                        System.IO.Path.Combine( System.Windows.Forms.Application.StartupPath, sAviName ), VideoAlias );
        mciSendString( _sCommandText, System.IntPtr.Zero );

        //Then, we associate it to the given picture box handle
        _sCommandText = string.Format( "Window {0} handle {1}", VideoAlias, PictureBoxHandle );
        mciSendString( _sCommandText, System.IntPtr.Zero );

        //Place the video relative to the picture box
        _sCommandText = string.Format( "Put {0} window at 0 0 {1} {2}", VideoAlias, pbScanAvi.Width, pbScanAvi.Height );

        mciSendString( _sCommandText, System.IntPtr.Zero );

        //play the video
        _sCommandText = string.Format( "Play {0}", VideoAlias );
        mciSendString( _sCommandText, System.IntPtr.Zero );

        _bScanningAviResource = true;
      }
      catch (System.Exception)
      {
        /// ..
      }
    } // PlayScanningAvi

    /// <summary>
    /// 
    /// </summary>
    public void StopScanningAvi()
    {
      try
      {
        if ( _bScanningAviResource )
        {
          string _sCommandText = string.Format( "close {0}", VideoAlias );
          mciSendString( _sCommandText, System.IntPtr.Zero );

          _sCommandText = string.Format( "seek {0} to start", VideoAlias );
          mciSendString( _sCommandText, System.IntPtr.Zero );
          _bScanningAviResource = false;
        }
      }
      catch (System.Exception)
      {
        /// ..
      }
    } // StopScanningAvi

    #endregion <<< Public AVI Player >>>

    #region <<< Component Designer generated code >>>

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            this.pbProductImage = new System.Windows.Forms.PictureBox();
            this.bgwSubmitSample = new System.ComponentModel.BackgroundWorker();
            this.progressPanel = new System.Windows.Forms.Panel();
            this.pbScanAvi = new System.Windows.Forms.PictureBox();
            this.lblWait = new System.Windows.Forms.cLabel();
            this.lblTitle = new System.Windows.Forms.cLabel();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.lblCaption = new System.Windows.Forms.cLabel();
            this.bgwReportFalsePositive = new System.ComponentModel.BackgroundWorker();
            this.pnlHeader = new ASP.CustomPanel();
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.lblHeader = new System.Windows.Forms.cLabel();
            this.imgBtnClose = new System.Windows.Forms.cButton();
            this.pbFeedbackIcon = new System.Windows.Forms.PictureBox();
            this.pbSeparator = new System.Windows.Forms.PictureBox();
            this.txtPath = new System.Windows.Forms.TextBox();
            this.lblPath = new System.Windows.Forms.Label();
            this.txtInstallEmail = new System.Windows.Forms.TextBox();
            this.pdPanel = new ASP.CustomPanel();
            this.lblEmail = new System.Windows.Forms.Label();
            this.lblInfo = new System.Windows.Forms.Label();
            this.txtInfo = new System.Windows.Forms.TextBox();
            this.imgBtnGo = new System.Windows.Forms.cMultiResButton();
            ((System.ComponentModel.ISupportInitialize)(this.pbProductImage)).BeginInit();
            this.progressPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbScanAvi)).BeginInit();
            this.pnlHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgBtnClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFeedbackIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSeparator)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgBtnGo)).BeginInit();
            this.SuspendLayout();
            //// 
            //// pictureBox5
            //// 
            this.pbProductImage.Location = new System.Drawing.Point(612, 421);
            this.pbProductImage.Name = "pictureBox5";
            this.pbProductImage.Size = new System.Drawing.Size(6, 6);
            this.pbProductImage.TabIndex = 15;
            this.pbProductImage.TabStop = false;
            //// 
            //// bgwSubmitSample
            //// 
            this.bgwSubmitSample.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwSubmitSample_DoWork);
            this.bgwSubmitSample.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwSubmitSample_RunWorkerCompleted);
            //// 
            //// panel2
            //// 
            this.progressPanel.Controls.Add(this.pbScanAvi);
            this.progressPanel.Controls.Add(this.lblWait);
            this.progressPanel.Location = new System.Drawing.Point(40, 466);
            this.progressPanel.Name = "progressPanel";
            this.progressPanel.Size = new System.Drawing.Size(202, 64);
            this.progressPanel.TabIndex = 19;
            //// 
            //// pictureBox1
            //// 
            this.pbScanAvi.Location = new System.Drawing.Point(11, 7);
            this.pbScanAvi.Name = "pictureBox1";
            this.pbScanAvi.Size = new System.Drawing.Size(25, 36);
            this.pbScanAvi.TabIndex = 18;
            this.pbScanAvi.TabStop = false;
            //// 
            //// label3
            //// 
            this.lblWait.AlternateFont = null;
            this.lblWait.ForeColor = System.Drawing.Color.White;
            this.lblWait.Location = new System.Drawing.Point(40, 10);
            this.lblWait.MainFont = null;
            this.lblWait.Name = "label3";
            this.lblWait.Size = new System.Drawing.Size(157, 50);
            this.lblWait.TabIndex = 17;
            this.lblWait.Text = "Wait ...";
            this.lblWait.UseCompatibleTextRendering = true;
            //// 
            //// label5
            //// 
            this.lblTitle.AlternateFont = null;
            this.lblTitle.AutoEllipsis = true;
            this.lblTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblTitle.Font = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Location = new System.Drawing.Point(105, 68);
            this.lblTitle.MainFont = null;
            this.lblTitle.Name = "label5";
            this.lblTitle.Size = new System.Drawing.Size(473, 57);
            this.lblTitle.TabIndex = 7;
            this.lblTitle.Text = "Feedback and Support";
            this.lblTitle.UseCompatibleTextRendering = true;
            //// 
            //// btnBrowse
            //// 
            this.btnBrowse.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))), ((int)(((byte)(98)))));
            this.btnBrowse.FlatAppearance.BorderSize = 0;
            this.btnBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBrowse.Image = ASP.Properties.Resources.dots;
            this.btnBrowse.Location = new System.Drawing.Point(491, 205);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(50, 37);
            this.btnBrowse.TabIndex = 0;
            this.btnBrowse.UseVisualStyleBackColor = false;
            this.btnBrowse.Click += new System.EventHandler(this.cBtnBrowse_Click);
            //// 
            //// label4
            //// 
            this.lblCaption.AlternateFont = null;
            this.lblCaption.Font = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblCaption.ForeColor = System.Drawing.Color.White;
            this.lblCaption.Location = new System.Drawing.Point(53, 134);
            this.lblCaption.MainFont = null;
            this.lblCaption.Name = "label4";
            this.lblCaption.Size = new System.Drawing.Size(531, 44);
            this.lblCaption.TabIndex = 0;
            this.lblCaption.Text = "Provide us your Name , Email address for contacting you in future. ";
            this.lblCaption.UseCompatibleTextRendering = true;
            //// 
            //// bgwReportFalsePositive
            //// 
            this.bgwReportFalsePositive.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwReportFalsePositive_DoWork);
            this.bgwReportFalsePositive.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwReportFalsePositive_RunWorkerCompleted);
            //// 
            //// panel1
            //// 
            this.pnlHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(41)))), ((int)(((byte)(53)))));
            this.pnlHeader.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(41)))), ((int)(((byte)(53)))));
            this.pnlHeader.BorderColor = System.Drawing.Color.Transparent;
            this.pnlHeader.Controls.Add(this.pbLogo);
            this.pnlHeader.Controls.Add(this.lblHeader);
            this.pnlHeader.Controls.Add(this.imgBtnClose);
            this.pnlHeader.Curvature = 1;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Name = "panel1";
            this.pnlHeader.Size = new System.Drawing.Size(590, 55);
            this.pnlHeader.TabIndex = 66;
            //// 
            //// pictureBox2
            //// 
            this.pbLogo.BackColor = System.Drawing.Color.Transparent;
            this.pbLogo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pbLogo.Image = ASP.Properties.Resources.MB_logo;
            this.pbLogo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pbLogo.Location = new System.Drawing.Point(19, 12);
            this.pbLogo.Name = "pictureBox2";
            this.pbLogo.Size = new System.Drawing.Size(29, 29);
            this.pbLogo.TabIndex = 87;
            this.pbLogo.TabStop = false;
            //// 
            //// cLabel1
            //// 
            this.lblHeader.AlternateFont = null;
            this.lblHeader.AutoSize = true;
            this.lblHeader.BackColor = System.Drawing.Color.Transparent;
            this.lblHeader.Font = new System.Drawing.Font("Segoe UI", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblHeader.ForeColor = System.Drawing.Color.White;
            this.lblHeader.Location = new System.Drawing.Point(53, 16);
            this.lblHeader.MainFont = null;
            this.lblHeader.Name = "cLabel1";
            this.lblHeader.Size = new System.Drawing.Size(255, 25);
            this.lblHeader.TabIndex = 8;
            this.lblHeader.Text = "Report False Positives";
            this.lblHeader.UseCompatibleTextRendering = true;
            //// 
            //// imgBtnClose
            //// 
            this.imgBtnClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.imgBtnClose.DialogResult = System.Windows.Forms.DialogResult.None;
            this.imgBtnClose.DisabledFont = null;
            this.imgBtnClose.DisabledForeColor = System.Drawing.Color.Empty;
            this.imgBtnClose.DisabledIcon = null;
            this.imgBtnClose.DisabledImage = null;
            this.imgBtnClose.DownFont = null;
            this.imgBtnClose.DownForeColor = System.Drawing.Color.Empty;
            this.imgBtnClose.DownIcon = null;
            this.imgBtnClose.DownImage = ASP.Properties.Resources.MB_close;
            this.imgBtnClose.HoverFont = null;
            this.imgBtnClose.HoverForeColor = System.Drawing.Color.Empty;
            this.imgBtnClose.HoverIcon = null;
            this.imgBtnClose.HoverImage = ASP.Properties.Resources.MB_close;
            this.imgBtnClose.IconLeft = 0F;
            this.imgBtnClose.IconTop = 0F;
            this.imgBtnClose.Location = new System.Drawing.Point(558, 3);
            this.imgBtnClose.Name = "imgBtnClose";
            this.imgBtnClose.NormalFont = null;
            this.imgBtnClose.NormalForeColor = System.Drawing.Color.Empty;
            this.imgBtnClose.NormalIcon = null;
            this.imgBtnClose.NormalImage = ASP.Properties.Resources.MB_close;
            this.imgBtnClose.Size = new System.Drawing.Size(29, 29);
            this.imgBtnClose.TabIndex = 9;
            this.imgBtnClose.TabStop = false;
            this.imgBtnClose.TextLeft = 0F;
            this.imgBtnClose.TextTop = 0F;
            this.imgBtnClose.UseIconLeft = false;
            this.imgBtnClose.UseIconTop = false;
            this.imgBtnClose.UseTextLeft = false;
            this.imgBtnClose.UseTextTop = false;
            this.imgBtnClose.Click += new System.EventHandler(this.cBtnCancel_Click);
            //// 
            //// pbFeedbackIcon
            //// 
            this.pbFeedbackIcon.BackColor = System.Drawing.Color.Transparent;
            this.pbFeedbackIcon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pbFeedbackIcon.Image = ASP.Properties.Resources.feedback_icon;
            this.pbFeedbackIcon.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pbFeedbackIcon.Location = new System.Drawing.Point(53, 75);
            this.pbFeedbackIcon.Name = "pbFeedbackIcon";
            this.pbFeedbackIcon.Size = new System.Drawing.Size(40, 38);
            this.pbFeedbackIcon.TabIndex = 88;
            this.pbFeedbackIcon.TabStop = false;
            //// 
            //// pictureBox5
            //// 
            this.pbSeparator.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(74)))));
            this.pbSeparator.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pbSeparator.Enabled = false;
            this.pbSeparator.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pbSeparator.Location = new System.Drawing.Point(40, 128);
            this.pbSeparator.Name = "pictureBox5";
            this.pbSeparator.Size = new System.Drawing.Size(509, 1);
            this.pbSeparator.TabIndex = 99;
            this.pbSeparator.TabStop = false;
            //// 
            //// txtPath
            //// 
            this.txtPath.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(41)))), ((int)(((byte)(52)))));
            this.txtPath.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtPath.Font = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtPath.ForeColor = System.Drawing.Color.White;
            this.txtPath.Location = new System.Drawing.Point(53, 205);
            this.txtPath.Multiline = true;
            this.txtPath.Name = "txtPath";
            this.txtPath.ReadOnly = true;
            this.txtPath.Size = new System.Drawing.Size(430, 37);
            this.txtPath.TabIndex = 100;
            //// 
            //// label2
            //// 
            this.lblPath.AutoSize = true;
            this.lblPath.Font = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblPath.ForeColor = System.Drawing.Color.White;
            this.lblPath.Location = new System.Drawing.Point(54, 180);
            this.lblPath.Name = "label2";
            this.lblPath.Size = new System.Drawing.Size(61, 24);
            this.lblPath.TabIndex = 101;
            this.lblPath.Text = "Name :";
            this.lblPath.UseCompatibleTextRendering = true;
            //// 
            //// txtInstallEmail
            //// 
            this.txtInstallEmail.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(41)))), ((int)(((byte)(52)))));
            this.txtInstallEmail.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtInstallEmail.Font = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtInstallEmail.ForeColor = System.Drawing.Color.White;
            this.txtInstallEmail.Location = new System.Drawing.Point(54, 279);
            this.txtInstallEmail.Multiline = true;
            this.txtInstallEmail.Name = "txtInstallEmail";
            this.txtInstallEmail.Size = new System.Drawing.Size(487, 37);
            this.txtInstallEmail.TabIndex = 102;
            //// 
            //// pdPanel
            //// 
            this.pdPanel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pdPanel.BorderColor = System.Drawing.Color.DarkGray;
            this.pdPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pdPanel.Curvature = 1;
            this.pdPanel.Location = new System.Drawing.Point(560, 503);
            this.pdPanel.Name = "pdPanel";
            this.pdPanel.Size = new System.Drawing.Size(24, 16);
            this.pdPanel.TabIndex = 0;
            this.pdPanel.Visible = false;
            //// 
            //// cLabel2
            //// 
            this.lblEmail.AutoSize = true;
            this.lblEmail.Font = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblEmail.ForeColor = System.Drawing.Color.White;
            this.lblEmail.Location = new System.Drawing.Point(54, 254);
            this.lblEmail.Name = "cLabel2";
            this.lblEmail.Size = new System.Drawing.Size(132, 24);
            this.lblEmail.TabIndex = 103;
            this.lblEmail.Text = "Email Address : ";
            this.lblEmail.UseCompatibleTextRendering = true;
            //// 
            //// cLabel3
            //// 
            this.lblInfo.AutoSize = true;
            this.lblInfo.Font = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblInfo.ForeColor = System.Drawing.Color.White;
            this.lblInfo.Location = new System.Drawing.Point(54, 329);
            this.lblInfo.Name = "cLabel3";
            this.lblInfo.Size = new System.Drawing.Size(218, 24);
            this.lblInfo.TabIndex = 104;
            this.lblInfo.Text = "Additional Information :";
            this.lblInfo.UseCompatibleTextRendering = true;
            //// 
            //// txtInfo
            //// 
            this.txtInfo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(41)))), ((int)(((byte)(52)))));
            this.txtInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtInfo.Font = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtInfo.ForeColor = System.Drawing.Color.White;
            this.txtInfo.Location = new System.Drawing.Point(53, 355);
            this.txtInfo.Multiline = true;
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.Size = new System.Drawing.Size(487, 106);
            this.txtInfo.TabIndex = 105;
            //// 
            //// imgBtnGo
            //// 
            this.imgBtnGo.BackColor = System.Drawing.Color.Transparent;
            this.imgBtnGo.DecreaseFontSizeAccordingToContent = true;
            this.imgBtnGo.DialogResult = System.Windows.Forms.DialogResult.None;
            this.imgBtnGo.DisabledFont = null;
            this.imgBtnGo.DisabledForeColor = System.Drawing.Color.White;
            this.imgBtnGo.DisabledIcon = null;
            this.imgBtnGo.DownFont = null;
            this.imgBtnGo.DownForeColor = System.Drawing.Color.White;
            this.imgBtnGo.DownIcon = null;
            this.imgBtnGo.Font = new System.Drawing.Font("Segoe UI", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.imgBtnGo.ForeColor = System.Drawing.Color.White;
            this.imgBtnGo.HoverFont = null;
            this.imgBtnGo.HoverForeColor = System.Drawing.Color.White;
            this.imgBtnGo.HoverIcon = null;
            this.imgBtnGo.IconLeft = 0F;
            this.imgBtnGo.IconTop = 0F;
            this.imgBtnGo.ImageContainsDisableImage = true;
            this.imgBtnGo.LeftImage = ASP.Properties.Resources.QR_btn_left;
            this.imgBtnGo.Location = new System.Drawing.Point(243, 472);
            this.imgBtnGo.MiddleImage = ASP.Properties.Resources.QR_btn_mid;
            this.imgBtnGo.MinimumFontSize = 7F;
            this.imgBtnGo.Name = "imgBtnGo";
            this.imgBtnGo.NormalFont = new System.Drawing.Font("Segoe UI", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.imgBtnGo.NormalForeColor = System.Drawing.Color.White;
            this.imgBtnGo.NormalIcon = null;
            this.imgBtnGo.RightImage = ASP.Properties.Resources.QR_btn_right;
            this.imgBtnGo.Size = new System.Drawing.Size(138, 38);
            this.imgBtnGo.TabIndex = 106;
            this.imgBtnGo.TabStop = false;
            this.imgBtnGo.Text = "Submit";
            this.imgBtnGo.TextLeft = 0F;
            this.imgBtnGo.TextTop = 0F;
            this.imgBtnGo.ThreePartImage = true;
            this.imgBtnGo.UseIconLeft = false;
            this.imgBtnGo.UseIconTop = false;
            this.imgBtnGo.UseTextLeft = false;
            this.imgBtnGo.UseTextTop = false;
            this.imgBtnGo.Click += new System.EventHandler(this.cBtnGo_Click);
            //// 
            //// frmSubmitFeedback
            //// 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(63)))));
            this.ClientSize = new System.Drawing.Size(590, 531);
            this.Controls.Add(this.imgBtnGo);
            this.Controls.Add(this.txtInfo);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.lblEmail);
            this.Controls.Add(this.txtInstallEmail);
            this.Controls.Add(this.lblPath);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtPath);
            this.Controls.Add(this.pbSeparator);
            this.Controls.Add(this.pbFeedbackIcon);
            this.Controls.Add(this.pnlHeader);
            this.Controls.Add(this.progressPanel);
            this.Controls.Add(this.pbProductImage);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.pdPanel);
            this.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FeedbackForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "frmSubmitFeedback";
            this.Load += new System.EventHandler(this.frmSubmitFeedback_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbProductImage)).EndInit();
            this.progressPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbScanAvi)).EndInit();
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgBtnClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFeedbackIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSeparator)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgBtnGo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

    } // InitializeComponent

        #endregion

 #endregion <<< Component Designer generated code >>>
  }
    }
