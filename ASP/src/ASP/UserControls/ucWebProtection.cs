/*
 * Shows a Web Protection panel that reports, for Chrome and Opera, whether the browser is present
 * and whether a browser extension is found and enabled, and lets the user act on each row. On
 * Load, InitControl localizes the labels, rebuilds the six grid columns and binds the rows that
 * GetWebProtectionList builds; the Refresh button only rebuilds and rebinds the rows.
 * GetWebProtectionList runs the detectors through ShowStopAllAdsButton. The detectors probe the
 * registry, install folders and profile JSON files, and record what they find in shared fields:
 * browser-present flags, extension-enabled flags, a hit counter and OperaEXEPath. Those fields
 * must be set before the rows are built, and the same pass recounts
 * ScanEngine.cGlobal.nExtensionsNeeded. After binding, DataBindingComplete restyles cells by
 * matching their localized text, and clicks on the action or permission columns launch a browser
 * or show setup steps, found by fixed column indices and the hidden tag column.
 */
namespace ASP.UserControls
{
	public class ucWebProtection : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Used only to write log lines from the catch blocks that log; several catch blocks in
		/// this class swallow exceptions without writing anything.
		/// </summary>
		private ScanEngine.Utils.CUtils m_objCutils = new ScanEngine.Utils.CUtils();

		/// <summary>
		/// The three *Installed flags describe the browser itself, not the extension. They start
		/// true, and the detectors only ever set them false. ShowStopAllAdsButton puts the Chrome
		/// and Opera flags back to true before each check, but nothing in this class resets the
		/// Firefox flag.
		/// </summary>
		private bool m_ExtensionFFInstalled = true;

		private bool m_ExtensionChromeInstalled = true;

		private bool m_ExtensionOperaInstalled = true;

		/// <summary>
		/// The *Enabled flags start false. chromeAddon, operaAddon and the addons.json scan in
		/// IsFireFoxSADInstalled set them, and they are not reset between refreshes, so a check
		/// that finds no state key keeps the value left by an earlier check.
		/// </summary>
		private bool m_ExtensionChromeEnabled = false;

		private bool m_ExtensionOperaEnabled = false;

		private bool m_ExtensionFFEnabled = false;

		private short m_nExtensionInstalledCount;

		/// <summary>
		/// Holds the last launcher.exe path that IsOperaSADInstalled probed, even when that probe
		/// failed. CellContentClick starts Opera from this path, so a detection pass must run
		/// before any Opera click.
		/// </summary>
		private string OperaEXEPath;

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.cMultiResButton btnRefresh;

		private System.Windows.Forms.cLabel lblFeatureTitle;

		private System.Windows.Forms.cLabel lblBack;

		private System.Windows.Forms.PictureBox PicBoxColor;

		private System.Windows.Forms.cLabel lblFeatureDescription;

		private System.Windows.Forms.cLabel lblWarning;

		private System.Windows.Forms.cLabel lblNoteTitle;

		private System.Windows.Forms.PictureBox pictureBox3;

		private System.Windows.Forms.cLabel lblFeatureName;

		private System.Windows.Forms.cLabel lblFind_More_details;

		/// <summary>
		/// InitDGVExtensionList fixes the column indices: 0 image, 1 wpcategories, 2 wpstatus, 3
		/// wpaction, 4 wpPermission, 5 hidden wpTag. CellContentClick reads indices 3, 4 and 5
		/// directly.
		/// </summary>
		private System.Windows.Forms.DataGridView DGVextensionList;

		/// <summary>
		/// A row model bound to the grid through property names. Renaming a property breaks the
		/// matching DataPropertyName in InitDGVExtensionList.
		/// </summary>
		public class cWPItem
		{
			private System.Drawing.Image _wpimageSource;

			private string _wpcategories;

			/// <summary>
			/// Filled for each row by GetWebProtectionList, but InitDGVExtensionList creates no
			/// column for it, so it stays on the row object only.
			/// </summary>
			private string _wpdescription;

			private string _wpstatus;

			private string _wpaction;

			/// <summary>
			/// English copies of the status and action text, set together with the localized
			/// values. No column binds them, and the grid handlers compare the localized text
			/// instead.
			/// </summary>
			private string _wpstatusEng;

			private string _wpactionEng;

			/// <summary>
			/// 1 for the Chrome row and 2 for the Opera row. It is bound to the hidden column at
			/// index 5 and cast to WPList when a cell is clicked.
			/// </summary>
			private int _wpTag;

			private bool _IsExtensionInstalled;

			private bool _IsExtensionNotInstalled;

			/// <summary>
			/// Set only on the Opera disabled row. No column binds this property.
			/// </summary>
			private string _wptooltip;

			/// <summary>
			/// Bound to the link column, but that column sets UseColumnTextForLinkValue, so each
			/// cell shows the column's Text rather than this string.
			/// </summary>
			private string _wpPermission;

			public System.Drawing.Image wpimageSource
			{
				get
				{
					return _wpimageSource;
				}
				set
				{
					_wpimageSource = value;
				}
			}

			public string wpcategories
			{
				get
				{
					return _wpcategories;
				}
				set
				{
					_wpcategories = value;
				}
			}

			public string wpdescription
			{
				get
				{
					return _wpdescription;
				}
				set
				{
					_wpdescription = value;
				}
			}

			public string wpstatus
			{
				get
				{
					return _wpstatus;
				}
				set
				{
					_wpstatus = value;
				}
			}

			public string wpaction
			{
				get
				{
					return _wpaction;
				}
				set
				{
					_wpaction = value;
				}
			}

			public string wpstatusEng
			{
				get
				{
					return _wpstatusEng;
				}
				set
				{
					_wpstatusEng = value;
				}
			}

			public string wpactionEng
			{
				get
				{
					return _wpactionEng;
				}
				set
				{
					_wpactionEng = value;
				}
			}

			public int wpTag
			{
				get
				{
					return _wpTag;
				}
				set
				{
					_wpTag = value;
				}
			}

			public bool IsExtensionInstalled
			{
				get
				{
					return _IsExtensionInstalled;
				}
				set
				{
					_IsExtensionInstalled = value;
				}
			}

			public bool IsExtensionNotInstalled
			{
				get
				{
					return _IsExtensionNotInstalled;
				}
				set
				{
					_IsExtensionNotInstalled = value;
				}
			}

			public string wptooltip
			{
				get
				{
					return _wptooltip;
				}
				set
				{
					_wptooltip = value;
				}
			}

			public string wpPermission
			{
				get
				{
					return _wpPermission;
				}
				set
				{
					_wpPermission = value;
				}
			}
		}

		/// <summary>
		/// The enum order is significant: the values are cast from the hidden wpTag column.
		/// </summary>
		public enum WPList
		{
			firefox,
			chrome,
			operab
		}

		public ucWebProtection()
		{
			InitializeComponent();
			// These lines repeat the field initializers. The Firefox flag relies only on its
			// initializer.
			this.m_ExtensionChromeInstalled = true;
			this.m_ExtensionOperaInstalled = true;
			this.OperaEXEPath = string.Empty;
		}

		/// <summary>
		/// The order matters. Strings and columns must exist before the list is bound, or
		/// DataBindingComplete cannot find the "wpaction" and "wpstatus" cells.
		/// </summary>
		public void InitControl()
		{
			LoadStrings();
			LoadExtensionDetailsByLang();
			InitDGVExtensionList();
			// Binding the list raises DataBindingComplete, which restyles the status and action
			// cells of the rows just built.
			System.Collections.ArrayList dataSource = GetWebProtectionList();
			DGVextensionList.DataSource = dataSource;
		}

		/// <summary>
		/// Each label gets one resource string. If a LoadString call throws, the labels after it
		/// keep their designer text and the error is logged, while the labels before it are already
		/// set.
		/// </summary>
		private void LoadStrings()
		{
			try
			{
				lblBack.Text = ScanEngine.Core.cResourceManager.LoadString("Lang_Main_WebProtection_Title");
				lblFeatureName.Text = ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_FeatureName");
				lblFeatureDescription.Text = ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_Warning");
				lblWarning.Text = ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_Details");
				lblNoteTitle.Text = ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_NoteTitle");
				lblFind_More_details.Text = ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_NoteDetails");
				btnRefresh.Text = ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_RefreshBtn");
			}
			catch (System.Exception ex)
			{
				m_objCutils.WriteToFile("ucWebProtection: LoadStrings()::" + ex.Message);
			}
		}

		/// <summary>
		/// Only lblNoteTitle moves. English, a null NameAbbv and any language not listed keep the
		/// designer x of 658, and any exception is swallowed silently.
		/// </summary>
		private void LoadExtensionDetailsByLang()
		{
			try
			{
				// A null NameAbbv is skipped here, so the note label keeps its designer position
				// of (658, 493).
				if (ScanEngine.cGlobal.oScanSettings.CurrentLangSettings.NameAbbv != null && ScanEngine.cGlobal.oScanSettings.CurrentLangSettings.NameAbbv.ToLower() != "eng")
				{
					string nameAbbv = ScanEngine.cGlobal.oScanSettings.CurrentLangSettings.NameAbbv.ToLower();
					switch (nameAbbv)
					{
					case "fr":
					case "nl":
						// Moves the note label left for these languages, presumably to fit their
						// longer text.
						lblNoteTitle.Location = new System.Drawing.Point(590, 493);
						break;

					// This group gets x = 630, which lies between the 590 used for French and
					// Dutch and the designer value of 658.
					case "de":
					case "es":
					case "fi":
					case "it":
					case "ru":
						lblNoteTitle.Location = new System.Drawing.Point(630, 493);
						break;
					}
				}
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// Columns are cleared first, so each InitControl call rebuilds the six columns instead of
		/// appending a second set. Any exception stops the build part-way and is swallowed, which
		/// would leave fewer columns and break the index-based lookups in CellContentClick.
		/// </summary>
		private void InitDGVExtensionList()
		{
			try
			{
				System.Windows.Forms.DataGridViewImageColumn dataGridViewImageColumn = new System.Windows.Forms.DataGridViewImageColumn();
				DGVextensionList.Columns.Clear();
				// With auto-generation off, binding a list of cWPItem adds no column per public
				// property; only the columns defined here appear.
				DGVextensionList.AutoGenerateColumns = false;
				DGVextensionList.MultiSelect = false;
				// The image column gets no Name, so it can be reached only by index 0.
				dataGridViewImageColumn.DataPropertyName = "wpimageSource";
				dataGridViewImageColumn.Width = 70;
				DGVextensionList.Columns.Add(dataGridViewImageColumn);
				dataGridViewImageColumn = null;
				System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
				dataGridViewTextBoxColumn.HeaderText = ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Categories");
				dataGridViewTextBoxColumn.Width = 200;
				dataGridViewTextBoxColumn.Name = dataGridViewTextBoxColumn.DataPropertyName = "wpcategories";
				DGVextensionList.Columns.Add(dataGridViewTextBoxColumn);
				dataGridViewTextBoxColumn = null;
				dataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
				dataGridViewTextBoxColumn.HeaderText = ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Status");
				dataGridViewTextBoxColumn.Width = 200;
				// The name "wpstatus" is what DataBindingComplete uses to find and recolour status
				// cells.
				dataGridViewTextBoxColumn.Name = dataGridViewTextBoxColumn.DataPropertyName = "wpstatus";
				DGVextensionList.Columns.Add(dataGridViewTextBoxColumn);
				dataGridViewTextBoxColumn = null;
				dataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
				dataGridViewTextBoxColumn.HeaderText = ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Action");
				// The name "wpaction" is what DataBindingComplete uses to swap this cell for a
				// link or text cell.
				dataGridViewTextBoxColumn.Name = dataGridViewTextBoxColumn.DataPropertyName = "wpaction";
				dataGridViewTextBoxColumn.Width = 200;
				DGVextensionList.Columns.Add(dataGridViewTextBoxColumn);
				dataGridViewTextBoxColumn = null;
				System.Windows.Forms.DataGridViewLinkColumn dataGridViewLinkColumn = new System.Windows.Forms.DataGridViewLinkColumn();
				dataGridViewLinkColumn.Width = 140;
				dataGridViewLinkColumn.Name = "wpPermission";
				dataGridViewLinkColumn.HeaderText = ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Permission");
				// The column is added before its link settings: Mono's link column reads its grid when they are set.
				DGVextensionList.Columns.Add(dataGridViewLinkColumn);
				dataGridViewLinkColumn.Text = ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Status_Enable");
				dataGridViewLinkColumn.UseColumnTextForLinkValue = true;
				// The bound value is not displayed, because UseColumnTextForLinkValue shows the
				// column's localized "Enable" text in every row.
				dataGridViewLinkColumn.DataPropertyName = "wpPermission";
				// With visited tracking off, a clicked link keeps its light-blue colour.
				dataGridViewLinkColumn.TrackVisitedState = false;
				dataGridViewLinkColumn.LinkColor = System.Drawing.Color.FromArgb(132, 205, 252);
				dataGridViewLinkColumn.ActiveLinkColor = System.Drawing.Color.FromArgb(132, 205, 252);
				dataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
				// The hidden tag column sits at index 5. CellContentClick reads it by that index
				// to decide which browser a row belongs to.
				dataGridViewTextBoxColumn.Name = dataGridViewTextBoxColumn.DataPropertyName = "wpTag";
				dataGridViewTextBoxColumn.Visible = false;
				DGVextensionList.Columns.Add(dataGridViewTextBoxColumn);
				dataGridViewTextBoxColumn = null;
				// Korean headers use 13px; every other language, including English, uses 14px.
				if (ScanEngine.cGlobal.oScanSettings.CurrentLangSettings.NameAbbv != null && ScanEngine.cGlobal.oScanSettings.CurrentLangSettings.NameAbbv.ToLower() != "eng")
				{
					if (ScanEngine.cGlobal.oScanSettings.CurrentLangSettings.NameAbbv.ToLower() == "ko")
					{
						DGVextensionList.ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 13f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
					}
					else
					{
						DGVextensionList.ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
					}
				}
				else
				{
					DGVextensionList.ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
				}
				// Rows are cleared here while the grid is not yet data-bound. InitControl binds
				// the new list afterwards.
				DGVextensionList.Rows.Clear();
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// The browser flags are reset to true before each check. This is needed because the
		/// detectors only ever clear them, so without the reset a browser installed after an
		/// earlier refresh would stay marked absent.
		/// </summary>
		public void ShowStopAllAdsButton(ref bool nChrome, ref bool nOpera)
		{
			// Only Chrome and Opera are checked here. Each ref result simply mirrors the
			// detector's boolean, and each detector catches its own exceptions.
			try
			{
				this.m_ExtensionOperaInstalled = true;
				this.m_ExtensionChromeInstalled = true;
				// IsChromeSADInstalled also returns true when Chrome is absent, so callers must
				// check m_ExtensionChromeInstalled before trusting nChrome.
				if (IsChromeSADInstalled())
				{
					nChrome = true;
				}
				else
				{
					nChrome = false;
				}
				if (IsOperaSADInstalled())
				{
					nOpera = true;
				}
				else
				{
					nOpera = false;
				}
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// Returns true in two cases: when the extension was found in a profile folder, and when
		/// Chrome itself is absent. The absent case is told apart only through
		/// m_ExtensionChromeInstalled = false. Any exception yields false.
		/// </summary>
		public bool IsChromeSADInstalled()
		{
			bool result = false;
			_ = string.Empty;
			_ = string.Empty;
			_ = string.Empty;
			_ = string.Empty;
			string text = string.Empty;
			try
			{
				// Opens HKLM through the default registry view of this process, with no explicit
				// 64-bit view. This differs from the Firefox check.
				Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\Google\\Chrome", writable: false);
				if (registryKey != null)
				{
					// InstallLocation is expected to name the folder holding chrome.exe. A
					// missing, null or empty value is treated as Chrome being absent.
					object value = registryKey.GetValue("InstallLocation");
					if (value != null)
					{
						string text2 = System.Convert.ToString(value);
						if (!string.IsNullOrEmpty(text2))
						{
							// A folder from the registry that lacks chrome.exe also counts as
							// Chrome being absent.
							if (System.IO.File.Exists(System.IO.Path.Combine(text2, "chrome.exe")))
							{
								// Chrome profile data is read from the per-user local application
								// data folder.
								string folderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
								System.IO.Path.Combine(folderPath, "Google\\Chrome\\User Data\\Preferences");
								// Only the "Default" Chrome profile is scanned. Each subfolder of
								// Extensions is treated as one extension and probed for a
								// "Preferences" file.
								text = System.IO.Path.Combine(folderPath, "Google\\Chrome\\User Data\\Default\\Extensions");
								if (System.IO.Directory.Exists(text))
								{
									string[] directories = System.IO.Directory.GetDirectories(text);
									foreach (string path in directories)
									{
										if (chromeAddon(System.IO.Path.Combine(path, "Preferences")))
										{
											// m_nExtensionInstalledCount only ever increases, and
											// it is never reset in this class, so it grows with
											// each check.
											m_nExtensionInstalledCount++;
											result = true;
											// The scan stops at the first matching folder, so at
											// most one count is added per call.
											break;
										}
									}
								}
							}
							else
							{
								this.m_ExtensionChromeInstalled = false;
								result = true;
							}
						}
						else
						{
							this.m_ExtensionChromeInstalled = false;
							result = true;
						}
					}
					else
					{
						this.m_ExtensionChromeInstalled = false;
						result = true;
					}
					// The key is closed only when it was opened. An exception before this line
					// skips the close and the catch returns false.
					registryKey.Close();
				}
				else
				{
					this.m_ExtensionChromeInstalled = false;
					result = true;
				}
				registryKey = null;
			}
			catch (System.Exception)
			{
				// For example, if the Extensions folder cannot be listed, the result is false
				// while m_ExtensionChromeInstalled stays true. GetWebProtectionList then shows
				// Disable/Disable for Chrome and counts it in nExtensionsNeeded.
				result = false;
			}
			finally
			{
				_ = string.Empty;
				_ = string.Empty;
				_ = string.Empty;
				_ = string.Empty;
			}
			return result;
		}

		/// <summary>
		/// Decodes the JSON file at strFileAddr into Hashtables. It returns true only when
		/// extensions.proxy.hosts contains "&lt;all_urls&gt;". The enabled flag is updated as a
		/// side effect, through extensions.manifest_version.version.state, where a state of 1 means
		/// enabled. A missing file, a missing key, or a cast failure yields false.
		/// </summary>
		private bool chromeAddon(string strFileAddr)
		{
			bool result = false;
			try
			{
				if (System.IO.File.Exists(strFileAddr))
				{
					// The decoded root is cast to Hashtable. A file whose root is not a JSON
					// object throws InvalidCastException, which the catch turns into a false
					// result.
					object obj = ScanEngine.Core.JSON.JsonDecode(System.IO.File.ReadAllText(strFileAddr));
					if (obj != null)
					{
						System.Collections.Hashtable hashtable = (System.Collections.Hashtable)obj;
						if (!hashtable.ContainsKey("extensions"))
						{
							return result;
						}
						System.Collections.Hashtable hashtable2 = (System.Collections.Hashtable)hashtable["extensions"];
						if (!hashtable2.ContainsKey("proxy"))
						{
							return result;
						}
						System.Collections.Hashtable hashtable3 = (System.Collections.Hashtable)hashtable2["proxy"];
						// For example, {"extensions":{"proxy":{"hosts":["<all_urls>"]}}} makes the
						// result true. A "hosts" value that is not an array throws in the cast and
						// ends in false.
						if (hashtable3.ContainsKey("hosts") && ((System.Collections.ArrayList)hashtable3["hosts"]).Contains("<all_urls>"))
						{
							result = true;
						}
						hashtable3 = null;
						// The enabled state is read only after the host match succeeds. When
						// manifest_version is absent, the code falls back to scanning the
						// extension folders.
						if (result)
						{
							if (hashtable2.ContainsKey("manifest_version"))
							{
								System.Collections.Hashtable hashtable4 = (System.Collections.Hashtable)hashtable2["manifest_version"];
								// Hashtable.Contains behaves the same as ContainsKey here.
								if (hashtable4.Contains("version"))
								{
									System.Collections.Hashtable hashtable5 = (System.Collections.Hashtable)hashtable4["version"];
									if (hashtable5.ContainsKey("state"))
									{
										// When a "state" key is missing, m_ExtensionChromeEnabled
										// keeps whatever value an earlier check left in it.
										if (System.Convert.ToInt32(hashtable5["state"]) == 1)
										{
											m_ExtensionChromeEnabled = true;
										}
										else
										{
											m_ExtensionChromeEnabled = false;
										}
									}
								}
							}
							else
							{
								// This fallback runs only when the host match succeeded but
								// "manifest_version" is missing. It can change only
								// m_ExtensionChromeEnabled, never the returned result.
								string folderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
								string path = string.Empty;
								path = System.IO.Path.Combine(folderPath, "Google\\Chrome\\User Data\\Default\\Extensions");
								if (System.IO.Directory.Exists(path))
								{
									string[] directories = System.IO.Directory.GetDirectories(path);
									foreach (string path2 in directories)
									{
										string text = System.IO.Path.Combine(path2, "\\1.4.7_0\\manifest.json");
										if (System.IO.File.Exists(text))
										{
											object obj2 = ScanEngine.Core.JSON.JsonDecode(System.IO.File.ReadAllText(text));
											if (obj2 != null)
											{
												System.Collections.Hashtable hashtable6 = (System.Collections.Hashtable)obj2;
												if (hashtable6.ContainsKey("extensions"))
												{
													System.Collections.Hashtable hashtable7 = (System.Collections.Hashtable)hashtable6["extensions"];
													if (hashtable7.ContainsKey("manifest_version"))
													{
														System.Collections.Hashtable hashtable8 = (System.Collections.Hashtable)hashtable7["manifest_version"];
														if (hashtable8.Contains("version"))
														{
															System.Collections.Hashtable hashtable9 = (System.Collections.Hashtable)hashtable8["version"];
															if (hashtable9.ContainsKey("state"))
															{
																if (System.Convert.ToInt32(hashtable9["state"]) == 1)
																{
																	m_ExtensionChromeEnabled = true;
																}
																else
																{
																	m_ExtensionChromeEnabled = false;
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
					_ = string.Empty;
				}
			}
			catch (System.Exception)
			{
			}
			return result;
		}

		public bool IsFireFoxSADInstalled()
		{
			_ = string.Empty;
			string text = string.Empty;
			Microsoft.Win32.RegistryKey registryKey = null;
			Microsoft.Win32.RegistryKey registryKey2 = null;
			bool result = false;
			try
			{
				// Tries the 64-bit registry view first and falls back to the default view. It then
				// tries "Mozilla Firefox" and after that "Mozilla Firefox ESR".
				Microsoft.Win32.RegistryKey registryKey3 = ASP.Classes.RegistryExtensions.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, ASP.Classes.RegistryExtensions.RegistryHiveType.X64);
				if (registryKey3 == null)
				{
					// If no 64-bit view is returned, the plain LocalMachine root is used instead.
					registryKey3 = Microsoft.Win32.Registry.LocalMachine;
				}
				registryKey = registryKey3.OpenSubKey("SOFTWARE\\Mozilla\\Mozilla Firefox", writable: false);
				if (registryKey == null)
				{
					registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\Mozilla\\Mozilla Firefox", writable: false);
				}
				if (registryKey == null)
				{
					registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Mozilla\\Mozilla Firefox ESR", writable: false);
					if (registryKey == null)
					{
						registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\Mozilla\\Mozilla Firefox ESR", writable: false);
					}
				}
				if (registryKey != null)
				{
					// A CurrentVersion value that is not a string throws InvalidCastException
					// here. The outer catch logs it and returns false.
					string text2 = (string)registryKey.GetValue("CurrentVersion");
					if (!string.IsNullOrEmpty(text2))
					{
						// Install data is stored under "<CurrentVersion>\Main". An empty or
						// missing CurrentVersion leaves the result false.
						registryKey2 = registryKey.OpenSubKey(text2 + "\\Main");
						if (registryKey2 != null)
						{
							object value = registryKey2.GetValue("Install Directory");
							// The Main key is closed as soon as the value is read. The value
							// object is still used after the close.
							registryKey2.Close();
							try
							{
								// The quote characters are trimmed because the stored directory
								// can be quoted.
								text = ((string)value).Trim('"');
								// A missing "Install Directory" value makes the cast produce null,
								// and Trim then throws. The inner catch turns that into a false
								// result without logging.
								if (System.IO.Directory.Exists(text))
								{
									if (System.IO.File.Exists(System.IO.Path.Combine(text, "firefox.exe")))
									{
										string folderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
										string folderPath2 = System.IO.Path.Combine(folderPath, "Mozilla");
										if (System.IO.Directory.Exists(folderPath2))
										{
											string folderPath3 = System.IO.Path.Combine(folderPath2, "Firefox");
											if (System.IO.Directory.Exists(folderPath3))
											{
												string text3 = System.IO.Path.Combine(folderPath3, "profiles.ini");
												if (System.IO.File.Exists(text3))
												{
													// This call blocks the calling thread for 5 seconds
													// each time profiles.ini exists.
													System.Threading.Thread.Sleep(5000);
													string[] array = System.IO.File.ReadAllLines(text3, System.Text.Encoding.UTF8);
													string text4 = "";
													string[] array2 = array;
													foreach (string text5 in array2)
													{
														if (result)
														{
															break;
														}
														// profiles.ini lines are split on '='. Only "Path"
														// keys are examined, case-insensitively, and each
														// one is taken as relative to the Firefox folder.
														// Once one profile matches, the loop stops.
														string[] array3 = text5.Split('=');
														// For example, "Path=Profiles/abc.default" splits
														// into "Path" and "Profiles/abc.default", which
														// Path.Combine joins under the Firefox folder. A
														// rooted value such as "C:\p" makes Path.Combine
														// return it unchanged, so absolute profile paths
														// resolve too.
														if (System.Linq.Enumerable.Count(array3) > 0 && array3[0].ToLower() == "path")
														{
															string text6 = array3[1];
															text4 = System.IO.Path.Combine(folderPath3, text6);
															string text7 = string.Concat(string.Concat(text4, "\\extensions"), "\\notify@extension.firefox");
															if (System.IO.Directory.Exists(text4))
															{
																if (!System.IO.File.Exists(text7))
																{
																	// A profile without the marker does not end the
																	// search. The loop moves on to the next Path line.
																	result = false;
																	continue;
																}
																m_nExtensionInstalledCount++;
																result = true;
															}
															else
															{
																result = false;
															}
														}
													}
													// text4 still holds the matching profile here,
													// because the loop breaks right after a match.
													if (result)
													{
														// The enabled state is read from addons.json in the
														// matching profile. A missing file leaves
														// m_ExtensionFFEnabled unchanged.
														string text8 = System.IO.Path.Combine(text4, "addons.json");
														if (System.IO.File.Exists(text8))
														{
															object obj = ScanEngine.Core.JSON.JsonDecode(System.IO.File.ReadAllText(text8));
															if (obj != null)
															{
																System.Collections.Hashtable hashtable = (System.Collections.Hashtable)obj;
																if (hashtable.ContainsKey("addons"))
																{
																	System.Collections.ArrayList arrayList = (System.Collections.ArrayList)hashtable["addons"];
																	foreach (object current in arrayList)
																	{
																		System.Collections.Hashtable hashtable2 = (System.Collections.Hashtable)current;
																		// The first matching id entry that has an "active"
																		// key sets the flag. A later duplicate overwrites
																		// it.
																		if (hashtable2.ContainsKey("id") && System.Convert.ToString(hashtable2["id"]) == "notify@extension.firefox" && hashtable2.ContainsKey("active"))
																		{
																			// Convert.ToBoolean accepts a decoded boolean or the
																			// strings "true" and "false".
																			if (System.Convert.ToBoolean(hashtable2["active"]))
																			{
																				this.m_ExtensionFFEnabled = true;
																			}
																			else
																			{
																				this.m_ExtensionFFEnabled = false;
																			}
																		}
																	}
																}
															}
														}
													}
												}
												else
												{
													// In this case and the two below, Firefox counts as
													// installed, because its flag stays true, but the
													// result is false when the profile data is missing.
													result = false;
												}
											}
											else
											{
												result = false;
											}
										}
										else
										{
											result = false;
										}
									}
									else
									{
										// A missing firefox.exe or install folder marks Firefox as
										// absent and returns true, the same convention the Chrome
										// check uses.
										this.m_ExtensionFFInstalled = false;
										result = true;
									}
								}
								else
								{
									this.m_ExtensionFFInstalled = false;
									result = true;
								}
							}
							catch (System.Exception)
							{
								result = false;
							}
						}
						else
						{
							// A CurrentVersion with no "Main" subkey is also treated as Firefox
							// being absent. An empty CurrentVersion skips this block, leaving the
							// result false and the flag unchanged.
							this.m_ExtensionFFInstalled = false;
							result = true;
						}
					}
					registryKey.Close();
				}
				else
				{
					// Unlike the other absent cases, finding no Firefox registry key at all
					// returns false.
					this.m_ExtensionFFInstalled = false;
					result = false;
				}
			}
			catch (System.Exception ex)
			{
				m_objCutils.WriteToFile(string.Format("{0}{1}{2}", this, "IsFireFoxSADInstalled():", ex.Message));
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Looks for launcher.exe in three places, in this order: Program Files, the same path with
		/// " (x86)" removed, and then the per-user Programs folder. The path found is kept in
		/// OperaEXEPath and later used to launch Opera.
		/// </summary>
		public bool IsOperaSADInstalled()
		{
			bool result = false;
			try
			{
				bool flag = false;
				// In a 32-bit process on 64-bit Windows, SpecialFolder.ProgramFiles resolves to
				// the "Program Files (x86)" folder. The next probe removes " (x86)", turning
				// "C:\Program Files (x86)\Opera\launcher.exe" into "C:\Program
				// Files\Opera\launcher.exe".
				OperaEXEPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles), "Opera\\launcher.exe");
				if (System.IO.File.Exists(OperaEXEPath))
				{
					flag = true;
				}
				if (!flag)
				{
					OperaEXEPath = OperaEXEPath.Replace(" (x86)", "");
					if (System.IO.File.Exists(OperaEXEPath))
					{
						flag = true;
					}
				}
				if (!flag)
				{
					// The last probe is the per-user install under local application data. If it
					// also fails, OperaEXEPath keeps this path.
					OperaEXEPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Programs\\Opera\\launcher.exe");
					if (System.IO.File.Exists(OperaEXEPath))
					{
						flag = true;
					}
				}
				if (flag)
				{
					// Opera profile data is read from the roaming application data folder, under
					// "Opera Software\Opera Stable".
					string folderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
					// This is the Opera extension folder name. The same literal is used as a key
					// in operaAddon, so both places must change together.
					string value = "cjpalhdlnbpafiamejdnhcphjbkeiagm";
					string folderPath2 = System.IO.Path.Combine(folderPath, "Opera Software");
					if (System.IO.Directory.Exists(folderPath2))
					{
						string folderPath3 = System.IO.Path.Combine(folderPath2, "Opera Stable");
						string folderPath4 = System.IO.Path.Combine(folderPath3, "Extensions");
						if (System.IO.Directory.Exists(folderPath4))
						{
							if (System.IO.Directory.Exists(System.IO.Path.Combine(folderPath4, value)))
							{
								// Presence of the extension folder alone makes the result true.
								// operaAddon below only refines m_ExtensionOperaEnabled.
								m_nExtensionInstalledCount++;
								result = true;
							}
							else
							{
								result = false;
							}
							_ = string.Empty;
						}
						else
						{
							result = false;
						}
						if (result)
						{
							string text = System.IO.Path.Combine(folderPath3, "Preferences");
							// operaAddon returns false both when the state is not 1 and when the
							// file or key is missing, so any of these cases triggers the second
							// lookup. Each lookup that finds its file sleeps 5 seconds, so this
							// step can block for up to 10 seconds.
							if (!operaAddon(text))
							{
								text = System.IO.Path.Combine(folderPath3, "\\1.4.7_0\\manifest.json");
								operaAddon(text);
							}
						}
					}
					else
					{
						result = false;
					}
					_ = string.Empty;
					value = string.Empty;
				}
				else
				{
					// Unlike Chrome, a missing Opera returns false. GetWebProtectionList still
					// shows "Not Installed" because that branch checks m_ExtensionOperaInstalled
					// first.
					this.m_ExtensionOperaInstalled = false;
					result = false;
				}
			}
			catch (System.Exception ex)
			{
				// The result is false after any exception. m_ExtensionOperaInstalled stays true in
				// that case, so the row shows Disable/Disable.
				m_objCutils.WriteToFile(string.Format("{0}{1}{2}", this, "IsOperaSADInstalled():", ex.Message));
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Returns true only when extensions.settings[id].state equals 1 in the JSON file at
		/// strPath. A state other than 1 clears m_ExtensionOperaEnabled, and a missing key leaves
		/// it unchanged.
		/// </summary>
		private bool operaAddon(string strPath)
		{
			bool result = false;
			try
			{
				if (System.IO.File.Exists(strPath))
				{
					// Blocks the calling thread for 5 seconds before reading the file. Detection
					// runs from the Load event and the Refresh click.
					System.Threading.Thread.Sleep(5000);
					object obj = ScanEngine.Core.JSON.JsonDecode(System.IO.File.ReadAllText(strPath));
					if (obj != null)
					{
						System.Collections.Hashtable hashtable = (System.Collections.Hashtable)obj;
						if (hashtable.ContainsKey("extensions"))
						{
							System.Collections.Hashtable hashtable2 = (System.Collections.Hashtable)hashtable["extensions"];
							if (hashtable2.ContainsKey("settings"))
							{
								System.Collections.Hashtable hashtable3 = (System.Collections.Hashtable)hashtable2["settings"];
								if (hashtable3.ContainsKey("cjpalhdlnbpafiamejdnhcphjbkeiagm"))
								{
									System.Collections.Hashtable hashtable4 = (System.Collections.Hashtable)hashtable3["cjpalhdlnbpafiamejdnhcphjbkeiagm"];
									if (hashtable4.ContainsKey("state"))
									{
										if (System.Convert.ToInt32(hashtable4["state"]) == 1)
										{
											this.m_ExtensionOperaEnabled = true;
											result = true;
										}
										else
										{
											this.m_ExtensionOperaEnabled = false;
											result = false;
										}
									}
								}
								hashtable3 = null;
							}
							hashtable2 = null;
						}
						hashtable = null;
					}
					obj = null;
					_ = string.Empty;
				}
			}
			catch (System.Exception ex)
			{
				// The exception is logged, and the result stays false, because result is set to
				// true only as the last step.
				m_objCutils.WriteToFile(string.Format("{0}{1}{2}", this, "operaAddon():", ex.Message));
			}
			return result;
		}

		/// <summary>
		/// Builds exactly two rows, Chrome first and then Opera. It also recounts
		/// cGlobal.nExtensionsNeeded from zero, adding one for each browser that is present but
		/// whose extension is missing or not enabled.
		/// </summary>
		public System.Collections.ArrayList GetWebProtectionList()
		{
			System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
			try
			{
				// The counter is reset before each rebuild so that repeated refreshes do not
				// accumulate.
				ScanEngine.cGlobal.nExtensionsNeeded = 0L;
				bool nChromeStatus = true;
				bool nOperaStatus = true;
				// The detection calls must run before the branches below, because they set the
				// m_Extension*Installed and m_Extension*Enabled fields those branches read.
				ShowStopAllAdsButton(ref nChromeStatus, ref nOperaStatus);
				cWPItem cWPItem = new cWPItem();
				// For example, with Chrome present and an extension found whose state is 0, the
				// Chrome row shows status Disable and action Enable, and nExtensionsNeeded goes
				// from 0 to 1. If Opera is absent, its row shows Not Installed/Install and the
				// count stays 1.
				cWPItem.wpimageSource = ASP.Properties.Resources.chrome;
				cWPItem.wpcategories = ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Categories_chrome");
				cWPItem.wpdescription = ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Description_chrome");
				cWPItem.wptooltip = null;
				// Tag 1 casts to WPList.chrome in CellContentClick.
				cWPItem.wpTag = 1;
				cWPItem.wpPermission = "webRequest, webRequestBlocking";
				// The "Installed" flag refers to the browser itself. When it is false the status
				// result is ignored and the row offers "Install" without counting toward
				// nExtensionsNeeded.
				if (m_ExtensionChromeInstalled)
				{
					// The browser is present, but the extension was not found. The row shows
					// "Disable" for both status and action.
					if (nChromeStatus)
					{
						// This branch is reached only when Chrome is present and an extension
						// folder matched. chromeAddon's last enabled flag then chooses between the
						// Enable and Disable text.
						if (m_ExtensionChromeEnabled)
						{
							cWPItem.wpstatus = ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_Enable");
							cWPItem.wpaction = ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Status_Disable");
							cWPItem.wpstatusEng = "Enable";
							cWPItem.wpactionEng = "Disable";
						}
						else
						{
							cWPItem.wpstatus = ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_Disable");
							cWPItem.wpaction = ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Status_Enable");
							cWPItem.wpstatusEng = "Disable";
							cWPItem.wpactionEng = "Enable";
							ScanEngine.cGlobal.nExtensionsNeeded++;
						}
					}
					else
					{
						// This branch covers Chrome present with no matching extension folder.
						cWPItem.wpstatus = ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_Disable");
						cWPItem.wpaction = ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Status_Disable");
						cWPItem.wpstatusEng = "Disable";
						cWPItem.wpactionEng = "Disable";
						ScanEngine.cGlobal.nExtensionsNeeded++;
					}
				}
				else
				{
					cWPItem.wpstatus = ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_NotInstalled");
					cWPItem.wpaction = ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Status_Install");
					cWPItem.wpstatusEng = "Not Installed";
					cWPItem.wpactionEng = "Install";
				}
				arrayList.Add(cWPItem);
				cWPItem = null;
				cWPItem cWPItem2 = new cWPItem();
				cWPItem2.wpimageSource = ASP.Properties.Resources.operab;
				cWPItem2.wpcategories = ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Categories_opera");
				cWPItem2.wpdescription = ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Description_opera");
				cWPItem2.wptooltip = null;
				// Tag 2 casts to WPList.operab in CellContentClick.
				cWPItem2.wpTag = 2;
				cWPItem2.wpPermission = "webRequest, webRequestBlocking";
				if (m_ExtensionOperaInstalled)
				{
					if (nOperaStatus)
					{
						// This is reached when the Opera extension folder exists. operaAddon
						// decides between Enable and Disable through m_ExtensionOperaEnabled.
						if (m_ExtensionOperaEnabled)
						{
							cWPItem2.wpstatus = ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_Enable");
							cWPItem2.wpaction = ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Status_Disable");
							cWPItem2.wpstatusEng = "Enable";
							cWPItem2.wpactionEng = "Disable";
						}
						else
						{
							cWPItem2.wpstatus = ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_Disable");
							cWPItem2.wpaction = ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Status_Enable");
							// Only the Opera disabled row carries a tooltip. Chrome always sets
							// wptooltip to null.
							cWPItem2.wptooltip = ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Status_Tooltip");
							cWPItem2.wpstatusEng = "Disable";
							cWPItem2.wpactionEng = "Enable";
							ScanEngine.cGlobal.nExtensionsNeeded++;
						}
					}
					else
					{
						cWPItem2.wpstatus = ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_Disable");
						cWPItem2.wpaction = ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Status_Disable");
						cWPItem2.wpstatusEng = "Disable";
						cWPItem2.wpactionEng = "Disable";
						ScanEngine.cGlobal.nExtensionsNeeded++;
					}
				}
				else
				{
					// m_ExtensionOperaInstalled was reset to true at the start of this pass, so
					// reaching here means the launcher was not found this time.
					cWPItem2.wpstatus = ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_NotInstalled");
					cWPItem2.wpaction = ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Status_Install");
					cWPItem2.wpstatusEng = "Not Installed";
					cWPItem2.wpactionEng = "Install";
				}
				arrayList.Add(cWPItem2);
				cWPItem2 = null;
			}
			catch (System.Exception)
			{
			}
			// If anything above throws, the exception is swallowed and the list returns with
			// whatever rows were already added, either none or only the Chrome row.
			return arrayList;
		}

		/// <summary>
		/// This handler is wired to the control's Load event, so the first display runs the full
		/// InitControl.
		/// </summary>
		private void btnRefresh_Click(object sender, System.EventArgs e)
		{
			InitControl();
		}

		/// <summary>
		/// Unlike the Load handler, this reruns only detection and rebinding. Labels and columns
		/// are left as built by the first InitControl.
		/// </summary>
		private void btnRefresh_Click2(object sender, System.EventArgs e)
		{
			try
			{
				// The button is disabled while detection runs, since detection blocks this thread.
				btnRefresh.Enabled = false;
				// Invalidate only queues a repaint. Because detection then blocks this thread, the
				// disabled look may not be drawn before the work finishes.
				btnRefresh.Invalidate();
				System.Collections.ArrayList webProtectionList = GetWebProtectionList();
				// Setting the source to null first forces a rebind even though the list type is
				// unchanged, and that rebind fires DataBindingComplete again to restyle the cells.
				DGVextensionList.DataSource = null;
				DGVextensionList.DataSource = webProtectionList;
				btnRefresh.Enabled = true;
				btnRefresh.Invalidate();
			}
			catch (System.Exception ex)
			{
				m_objCutils.WriteToFile(string.Format("{0}{1}{2}", this, "btnRefresh_Click():", ex.Message));
			}
		}

		private void DGVextensionList_DataBindingComplete(object sender, System.Windows.Forms.DataGridViewBindingCompleteEventArgs e)
		{
			try
			{
				// Cells are matched on their displayed localized text, so these checks depend on
				// the same resource keys that GetWebProtectionList used. A row whose action is
				// "Disable" is turned into a link cell by the first block. The third block then
				// replaces it with a green text cell, so only "Enable" actions stay clickable
				// links.
				foreach (System.Windows.Forms.DataGridViewRow row in (System.Collections.IEnumerable)DGVextensionList.Rows)
				{
					if (row.Cells["wpaction"].Value.ToString() == ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Status_Disable"))
					{
						row.Cells["wpaction"] = new System.Windows.Forms.DataGridViewLinkCell();
						System.Windows.Forms.DataGridViewLinkCell dataGridViewLinkCell = row.Cells["wpaction"] as System.Windows.Forms.DataGridViewLinkCell;
						dataGridViewLinkCell.LinkColor = System.Drawing.Color.FromArgb(132, 205, 252);
						dataGridViewLinkCell.ActiveLinkColor = System.Drawing.Color.FromArgb(132, 205, 252);
						dataGridViewLinkCell.VisitedLinkColor = System.Drawing.Color.FromArgb(132, 205, 252);
					}
					// An "Enable" action becomes a light-blue link cell, the same colour as the
					// permission link column.
					if (row.Cells["wpaction"].Value.ToString() == ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Status_Enable"))
					{
						row.Cells["wpaction"] = new System.Windows.Forms.DataGridViewLinkCell();
						System.Windows.Forms.DataGridViewLinkCell dataGridViewLinkCell2 = row.Cells["wpaction"] as System.Windows.Forms.DataGridViewLinkCell;
						dataGridViewLinkCell2.LinkColor = System.Drawing.Color.FromArgb(132, 205, 252);
						dataGridViewLinkCell2.ActiveLinkColor = System.Drawing.Color.FromArgb(132, 205, 252);
						dataGridViewLinkCell2.VisitedLinkColor = System.Drawing.Color.FromArgb(132, 205, 252);
					}
					if (row.Cells["wpaction"].Value.ToString() == ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Status_Disable"))
					{
						row.Cells["wpaction"] = new System.Windows.Forms.DataGridViewTextBoxCell();
						System.Windows.Forms.DataGridViewTextBoxCell dataGridViewTextBoxCell = row.Cells["wpaction"] as System.Windows.Forms.DataGridViewTextBoxCell;
						dataGridViewTextBoxCell.Style.ForeColor = System.Drawing.Color.FromArgb(70, 227, 95);
						dataGridViewTextBoxCell.Style.SelectionForeColor = System.Drawing.Color.FromArgb(70, 227, 95);
					}
					// Status cells are recoloured by value: orange for the disabled text, green
					// for the enabled text. "Not Installed" keeps the default style.
					if (row.Cells["wpstatus"].Value.ToString() == ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_Disable"))
					{
						// The replacement cell carries the orange colour in its own style, so it
						// overrides the grid's default white text.
						row.Cells["wpstatus"] = new System.Windows.Forms.DataGridViewTextBoxCell();
						System.Windows.Forms.DataGridViewTextBoxCell dataGridViewTextBoxCell2 = row.Cells["wpstatus"] as System.Windows.Forms.DataGridViewTextBoxCell;
						dataGridViewTextBoxCell2.Style.ForeColor = System.Drawing.Color.FromArgb(249, 148, 40);
						dataGridViewTextBoxCell2.Style.SelectionForeColor = System.Drawing.Color.FromArgb(249, 148, 40);
					}
					if (row.Cells["wpstatus"].Value.ToString() == ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_Enable"))
					{
						row.Cells["wpstatus"] = new System.Windows.Forms.DataGridViewTextBoxCell();
						System.Windows.Forms.DataGridViewTextBoxCell dataGridViewTextBoxCell3 = row.Cells["wpstatus"] as System.Windows.Forms.DataGridViewTextBoxCell;
						dataGridViewTextBoxCell3.Style.ForeColor = System.Drawing.Color.FromArgb(70, 227, 95);
						dataGridViewTextBoxCell3.Style.SelectionForeColor = System.Drawing.Color.FromArgb(70, 227, 95);
					}
				}
			}
			catch (System.Exception ex)
			{
				// A null cell value throws on ToString. The exception is logged, and the rows
				// after it keep their default styles.
				m_objCutils.WriteToFile(string.Format("{0}DGVextensionList_DataBindingComplete()::{1}{2}", this, "\n", ex.Message));
			}
		}

		private void DGVextensionList_CellContentClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			try
			{
				// Column 3 is the "wpaction" text column. It follows the image, category and
				// status columns added by InitDGVExtensionList, so reordering those columns
				// changes this index.
				if (e.ColumnIndex == 3 && e.RowIndex >= 0)
				{
					string text = string.Empty;
					// Cell 5 is the hidden "wpTag" column. Its integer maps onto WPList by enum
					// position: 0 = firefox, 1 = chrome, 2 = operab. GetWebProtectionList writes
					// tag 1 for Chrome and 2 for Opera to match.
					WPList wPList = (WPList)System.Convert.ToInt32(DGVextensionList.Rows[e.RowIndex].Cells[5].Value);
					// The action text is compared with localized resource strings rather than the
					// English "wpactionEng" value, so it must come from the same LoadString keys
					// that GetWebProtectionList used.
					string text2 = System.Convert.ToString(DGVextensionList.Rows[e.RowIndex].Cells[3].Value);
					// An "Install" action, used when the browser is absent, matches neither
					// comparison in any case, so clicking it does nothing.
					switch (wPList)
					{
					case WPList.firefox:
						if (text2 == ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Status_Enable"))
						{
							// Firefox uses separate argument strings for enable and disable, both
							// read from fields of O3mLK1QO5VJY2k2Laah.v5LKrTQJ2vlfmUtIOMa.
							text = O3mLK1QO5VJY2k2Laah.v5LKrTQJ2vlfmUtIOMa.e5sQ6nXWBW;
							// Only the bare file name is passed, not the install directory that
							// IsFireFoxSADInstalled found.
							System.Diagnostics.Process.Start("firefox.exe", text);
						}
						else if (text2 == ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Status_Disable"))
						{
							text = O3mLK1QO5VJY2k2Laah.v5LKrTQJ2vlfmUtIOMa.CC3QEd54Yo;
							System.Diagnostics.Process.Start("firefox.exe", text);
						}
						break;
					case WPList.operab:
						if (text2 == ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Status_Enable"))
						{
							text = O3mLK1QO5VJY2k2Laah.v5LKrTQJ2vlfmUtIOMa.dxYQsEweV1;
							// Opera starts from OperaEXEPath as set by the last
							// IsOperaSADInstalled call. The enable and disable branches pass the
							// same argument.
							new System.Diagnostics.Process
							{
								StartInfo = 
								{
									FileName = OperaEXEPath,
									Arguments = text
								}
							}.Start();
						}
						else if (text2 == ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Status_Disable"))
						{
							text = O3mLK1QO5VJY2k2Laah.v5LKrTQJ2vlfmUtIOMa.dxYQsEweV1;
							new System.Diagnostics.Process
							{
								StartInfo = 
								{
									FileName = OperaEXEPath,
									Arguments = text
								}
							}.Start();
						}
						break;
					case WPList.chrome:
						if (text2 == ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Status_Enable"))
						{
							text = O3mLK1QO5VJY2k2Laah.v5LKrTQJ2vlfmUtIOMa.mEqQ0jVFL1;
							// Chrome is started by bare file name, not through the InstallLocation
							// read from the registry. Both branches pass the same argument.
							System.Diagnostics.Process.Start("chrome.exe", text);
						}
						else if (text2 == ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Status_Disable"))
						{
							text = O3mLK1QO5VJY2k2Laah.v5LKrTQJ2vlfmUtIOMa.mEqQ0jVFL1;
							System.Diagnostics.Process.Start("chrome.exe", text);
						}
						break;
					}
				}
				// Column 4 is the "wpPermission" link column. Clicking it shows the setup steps
				// instead of launching a browser.
				if (e.ColumnIndex != 4 || e.RowIndex < 0)
				{
					return;
				}
				// A null NameAbbv throws here and lands in the catch, so no dialog appears. Only
				// "eng" goes through the plain Show path; every other language uses
				// Show_Multilang.
				if (ScanEngine.cGlobal.oScanSettings.CurrentLangSettings.NameAbbv.ToLower() != "eng")
				{
					cMessageBox.Show_Multilang(Parent as frmMain, ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Status_Tooltip") + System.Environment.NewLine + ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Status_Step_Open") + System.Environment.NewLine + ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Status_Step_Developer") + System.Environment.NewLine + ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Status_Step_UnpackExtensionBtn") + System.Environment.NewLine + ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Status_link"), ScanEngine.cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
				}
				else
				{
					cMessageBox.Show(Parent as frmMain, ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Status_Tooltip") + System.Environment.NewLine + ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Status_Step_Open") + System.Environment.NewLine + ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Status_Step_Developer") + System.Environment.NewLine + ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Status_Step_UnpackExtensionBtn") + System.Environment.NewLine + ScanEngine.Core.cResourceManager.LoadString("Lang_WebProtection_DGV_Status_link"), ScanEngine.cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
				}
			}
			catch (System.Exception ex)
			{
				m_objCutils.WriteToFile(string.Format("{0}{1}{2}", this, "DGVextensionList_CellContentClick():", ex.Message));
			}
		}

		/// <summary>
		/// Wired to the note label's Click event. The field value goes straight to Process.Start,
		/// and any failure to start it is logged.
		/// </summary>
		private void LaunchAddonLink(object sender, System.EventArgs e)
		{
			try
			{
				System.Diagnostics.Process.Start(O3mLK1QO5VJY2k2Laah.v5LKrTQJ2vlfmUtIOMa.QkoQcwRNsq);
			}
			catch (System.Exception ex)
			{
				m_objCutils.WriteToFile(string.Format("{0}{1}{2}", this, "LaunchAddonLink():", ex.Message));
			}
		}

		/// <summary>
		/// Hands control back to the parent's oProtectionUI, which is shown, reinitialized and
		/// brought in front. This control is not hidden here. If Parent is not a frmMain, the cast
		/// yields null and the exception is swallowed.
		/// </summary>
		private void lblBack_Click(object sender, System.EventArgs e)
		{
			try
			{
				(Parent as frmMain).oProtectionUI.Visible = true;
				(Parent as frmMain).oProtectionUI.InitControl();
				(Parent as frmMain).oProtectionUI.BringToFront();
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// The standard dispose pattern: designer components are released only when disposing is
		/// true, and the base class is always called.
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
		/// Besides layout, this wires the events: Load runs btnRefresh_Click, and so the full
		/// InitControl; Refresh runs btnRefresh_Click2; the note label opens LaunchAddonLink;
		/// lblBack goes back to the protection view; and the grid raises CellContentClick and
		/// DataBindingComplete. LoadStrings later replaces most designer texts, but lblFeatureTitle
		/// keeps its "&gt;" text.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			this.PicBoxColor = new System.Windows.Forms.PictureBox();
			this.pictureBox3 = new System.Windows.Forms.PictureBox();
			this.DGVextensionList = new System.Windows.Forms.DataGridView();
			this.lblNoteTitle = new System.Windows.Forms.cLabel();
			this.lblFind_More_details = new System.Windows.Forms.cLabel();
			this.lblWarning = new System.Windows.Forms.cLabel();
			this.btnRefresh = new System.Windows.Forms.cMultiResButton();
			this.lblBack = new System.Windows.Forms.cLabel();
			this.lblFeatureTitle = new System.Windows.Forms.cLabel();
			this.lblFeatureDescription = new System.Windows.Forms.cLabel();
			this.lblFeatureName = new System.Windows.Forms.cLabel();
			((System.ComponentModel.ISupportInitialize)this.PicBoxColor).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.pictureBox3).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.DGVextensionList).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.btnRefresh).BeginInit();
			base.SuspendLayout();
			this.PicBoxColor.BackColor = System.Drawing.Color.FromArgb(61, 61, 73);
			this.PicBoxColor.Location = new System.Drawing.Point(14, 63);
			this.PicBoxColor.Name = "PicBoxColor";
			this.PicBoxColor.Size = new System.Drawing.Size(807, 1);
			this.PicBoxColor.TabIndex = 165;
			this.PicBoxColor.TabStop = false;
			this.pictureBox3.BackColor = System.Drawing.Color.FromArgb(61, 61, 73);
			this.pictureBox3.Location = new System.Drawing.Point(19, 568);
			this.pictureBox3.Name = "pictureBox3";
			this.pictureBox3.Size = new System.Drawing.Size(807, 1);
			this.pictureBox3.TabIndex = 171;
			this.pictureBox3.TabStop = false;
			this.DGVextensionList.AllowUserToAddRows = false;
			this.DGVextensionList.AllowUserToDeleteRows = false;
			this.DGVextensionList.AllowUserToResizeRows = false;
			this.DGVextensionList.BackgroundColor = System.Drawing.Color.FromArgb(41, 41, 53);
			this.DGVextensionList.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.DGVextensionList.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
			this.DGVextensionList.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			dataGridViewCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle.BackColor = System.Drawing.Color.FromArgb(41, 41, 53);
			dataGridViewCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 15f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, 0);
			dataGridViewCellStyle.ForeColor = System.Drawing.Color.FromArgb(197, 197, 204);
			dataGridViewCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(41, 41, 53);
			dataGridViewCellStyle.SelectionForeColor = System.Drawing.Color.FromArgb(197, 197, 204);
			dataGridViewCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.DGVextensionList.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle;
			this.DGVextensionList.ColumnHeadersHeight = 45;
			this.DGVextensionList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(41, 41, 53);
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
			dataGridViewCellStyle2.ForeColor = System.Drawing.Color.White;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(41, 41, 53);
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.FromArgb(197, 197, 204);
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.DGVextensionList.DefaultCellStyle = dataGridViewCellStyle2;
			this.DGVextensionList.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			this.DGVextensionList.EnableHeadersVisualStyles = false;
			this.DGVextensionList.GridColor = System.Drawing.Color.FromArgb(51, 51, 63);
			this.DGVextensionList.Location = new System.Drawing.Point(17, 116);
			this.DGVextensionList.MultiSelect = false;
			this.DGVextensionList.Name = "DGVextensionList";
			this.DGVextensionList.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(41, 41, 53);
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			dataGridViewCellStyle3.ForeColor = System.Drawing.Color.FromArgb(197, 197, 204);
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(41, 41, 53);
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.FromArgb(197, 197, 204);
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.DGVextensionList.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
			this.DGVextensionList.RowHeadersVisible = false;
			this.DGVextensionList.RowHeadersWidth = 5;
			this.DGVextensionList.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.DGVextensionList.RowTemplate.DefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(41, 41, 53);
			this.DGVextensionList.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.DGVextensionList.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.FromArgb(197, 197, 204);
			this.DGVextensionList.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(41, 41, 53);
			this.DGVextensionList.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.FromArgb(197, 197, 204);
			this.DGVextensionList.RowTemplate.Height = 85;
			this.DGVextensionList.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
			this.DGVextensionList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.DGVextensionList.Size = new System.Drawing.Size(813, 354);
			this.DGVextensionList.TabIndex = 174;
			this.DGVextensionList.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(DGVextensionList_CellContentClick);
			this.DGVextensionList.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(DGVextensionList_DataBindingComplete);
			this.lblNoteTitle.AlternateFont = null;
			this.lblNoteTitle.AutoSize = true;
			this.lblNoteTitle.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lblNoteTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 13f, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Pixel, 0);
			this.lblNoteTitle.ForeColor = System.Drawing.Color.FromArgb(197, 197, 204);
			this.lblNoteTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblNoteTitle.Location = new System.Drawing.Point(658, 493);
			this.lblNoteTitle.MainFont = null;
			this.lblNoteTitle.Name = "lblNoteTitle";
			this.lblNoteTitle.Size = new System.Drawing.Size(171, 22);
			this.lblNoteTitle.TabIndex = 173;
			this.lblNoteTitle.Text = "Chrome 1.4.7+";
			this.lblNoteTitle.UseCompatibleTextRendering = true;
			this.lblNoteTitle.Click += new System.EventHandler(LaunchAddonLink);
			this.lblFind_More_details.AlternateFont = null;
			this.lblFind_More_details.AutoSize = true;
			this.lblFind_More_details.Font = new System.Drawing.Font("Microsoft Sans Serif", 13f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
			this.lblFind_More_details.ForeColor = System.Drawing.Color.FromArgb(197, 197, 204);
			this.lblFind_More_details.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblFind_More_details.Location = new System.Drawing.Point(17, 606);
			this.lblFind_More_details.MainFont = null;
			this.lblFind_More_details.Name = "lblFind_More_details";
			this.lblFind_More_details.Size = new System.Drawing.Size(327, 22);
			this.lblFind_More_details.TabIndex = 172;
			this.lblFind_More_details.Text = "You can find more details in our website.";
			this.lblFind_More_details.UseCompatibleTextRendering = true;
			this.lblWarning.AlternateFont = null;
			this.lblWarning.Font = new System.Drawing.Font("Microsoft Sans Serif", 14f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
			this.lblWarning.ForeColor = System.Drawing.Color.FromArgb(197, 197, 204);
			this.lblWarning.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblWarning.Location = new System.Drawing.Point(17, 493);
			this.lblWarning.MainFont = null;
			this.lblWarning.Name = "lblWarning";
			this.lblWarning.Size = new System.Drawing.Size(519, 62);
			this.lblWarning.TabIndex = 170;
			this.lblWarning.Text = "Note:  Kindly do not disable the extensions. Disabling the following extension(s)" +
				" may reduces the security level of your system.";
			this.lblWarning.UseCompatibleTextRendering = true;
			this.btnRefresh.BackColor = System.Drawing.Color.Transparent;
			this.btnRefresh.DecreaseFontSizeAccordingToContent = true;
			this.btnRefresh.DialogResult = System.Windows.Forms.DialogResult.None;
			this.btnRefresh.DisabledFont = null;
			this.btnRefresh.DisabledForeColor = System.Drawing.Color.White;
			this.btnRefresh.DisabledIcon = null;
			this.btnRefresh.DownFont = null;
			this.btnRefresh.DownForeColor = System.Drawing.Color.White;
			this.btnRefresh.DownIcon = null;
			this.btnRefresh.Font = new System.Drawing.Font("Microsoft Sans Serif", 16f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
			this.btnRefresh.ForeColor = System.Drawing.Color.White;
			this.btnRefresh.HoverFont = null;
			this.btnRefresh.HoverForeColor = System.Drawing.Color.White;
			this.btnRefresh.HoverIcon = null;
			this.btnRefresh.IconLeft = 0f;
			this.btnRefresh.IconTop = 0f;
			this.btnRefresh.ImageContainsDisableImage = true;
			this.btnRefresh.LeftImage = ASP.Properties.Resources.QR_btn_left;
			this.btnRefresh.Location = new System.Drawing.Point(699, 596);
			this.btnRefresh.MiddleImage = ASP.Properties.Resources.QR_btn_mid;
			this.btnRefresh.MinimumFontSize = 7f;
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.NormalFont = new System.Drawing.Font("Microsoft Sans Serif", 16f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
			this.btnRefresh.NormalForeColor = System.Drawing.Color.White;
			this.btnRefresh.NormalIcon = null;
			this.btnRefresh.RightImage = ASP.Properties.Resources.QR_btn_right;
			this.btnRefresh.Size = new System.Drawing.Size(132, 38);
			this.btnRefresh.TabIndex = 168;
			this.btnRefresh.TabStop = false;
			this.btnRefresh.Text = "Refresh";
			this.btnRefresh.TextLeft = 0f;
			this.btnRefresh.TextTop = 0f;
			this.btnRefresh.ThreePartImage = true;
			this.btnRefresh.UseIconLeft = false;
			this.btnRefresh.UseIconTop = false;
			this.btnRefresh.UseTextLeft = false;
			this.btnRefresh.UseTextTop = false;
			this.btnRefresh.Click += new System.EventHandler(btnRefresh_Click2);
			this.lblBack.AlternateFont = null;
			this.lblBack.AutoSize = true;
			this.lblBack.BackColor = System.Drawing.Color.Transparent;
			this.lblBack.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lblBack.Font = new System.Drawing.Font("Microsoft Sans Serif", 21f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
			this.lblBack.ForeColor = System.Drawing.Color.FromArgb(197, 197, 204);
			this.lblBack.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblBack.Location = new System.Drawing.Point(17, 20);
			this.lblBack.MainFont = null;
			this.lblBack.Name = "lblBack";
			this.lblBack.Size = new System.Drawing.Size(106, 34);
			this.lblBack.TabIndex = 166;
			this.lblBack.Text = "WebProtection";
			this.lblBack.UseCompatibleTextRendering = true;
			this.lblBack.Click += new System.EventHandler(lblBack_Click);
			this.lblFeatureTitle.AlternateFont = null;
			this.lblFeatureTitle.AutoSize = true;
			this.lblFeatureTitle.BackColor = System.Drawing.Color.Transparent;
			this.lblFeatureTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 21f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
			this.lblFeatureTitle.ForeColor = System.Drawing.Color.FromArgb(197, 197, 204);
			this.lblFeatureTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblFeatureTitle.Location = new System.Drawing.Point(127, 20);
			this.lblFeatureTitle.MainFont = null;
			this.lblFeatureTitle.Name = "lblFeatureTitle";
			this.lblFeatureTitle.Size = new System.Drawing.Size(22, 34);
			this.lblFeatureTitle.TabIndex = 167;
			this.lblFeatureTitle.Text = ">";
			this.lblFeatureTitle.UseCompatibleTextRendering = true;
			this.lblFeatureDescription.AlternateFont = null;
			this.lblFeatureDescription.AutoSize = true;
			this.lblFeatureDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 14f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
			this.lblFeatureDescription.ForeColor = System.Drawing.Color.FromArgb(197, 197, 204);
			this.lblFeatureDescription.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblFeatureDescription.Location = new System.Drawing.Point(14, 79);
			this.lblFeatureDescription.MainFont = null;
			this.lblFeatureDescription.Name = "lblFeatureDescription";
			this.lblFeatureDescription.Size = new System.Drawing.Size(415, 24);
			this.lblFeatureDescription.TabIndex = 164;
			this.lblFeatureDescription.Text = "Protects against advanced browser attacks by analyzing your web traffic.";
			this.lblFeatureDescription.UseCompatibleTextRendering = true;
			this.lblFeatureName.AlternateFont = null;
			this.lblFeatureName.AutoSize = true;
			this.lblFeatureName.BackColor = System.Drawing.Color.Transparent;
			this.lblFeatureName.Font = new System.Drawing.Font("Microsoft Sans Serif", 21f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
			this.lblFeatureName.ForeColor = System.Drawing.Color.White;
			this.lblFeatureName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblFeatureName.Location = new System.Drawing.Point(157, 20);
			this.lblFeatureName.MainFont = null;
			this.lblFeatureName.Name = "lblFeatureName";
			this.lblFeatureName.Size = new System.Drawing.Size(156, 34);
			this.lblFeatureName.TabIndex = 163;
			this.lblFeatureName.Text = "Web Protection";
			this.lblFeatureName.UseCompatibleTextRendering = true;
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.FromArgb(51, 51, 63);
			base.Controls.Add(this.DGVextensionList);
			base.Controls.Add(this.lblNoteTitle);
			base.Controls.Add(this.lblFind_More_details);
			base.Controls.Add(this.pictureBox3);
			base.Controls.Add(this.lblWarning);
			base.Controls.Add(this.btnRefresh);
			base.Controls.Add(this.lblBack);
			base.Controls.Add(this.lblFeatureTitle);
			base.Controls.Add(this.PicBoxColor);
			base.Controls.Add(this.lblFeatureDescription);
			base.Controls.Add(this.lblFeatureName);
			base.Name = "ucWebProtection";
			base.Size = new System.Drawing.Size(845, 660);
			base.Load += new System.EventHandler(btnRefresh_Click);
			((System.ComponentModel.ISupportInitialize)this.PicBoxColor).EndInit();
			((System.ComponentModel.ISupportInitialize)this.pictureBox3).EndInit();
			((System.ComponentModel.ISupportInitialize)this.DGVextensionList).EndInit();
			((System.ComponentModel.ISupportInitialize)this.btnRefresh).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
