/*
 * Holds the display, download and install details of one product as a set of values that can be
 * changed. Each public property reads and writes only its own private field, with no validation,
 * conversion or events, so unset values keep the language defaults: null for strings and the
 * Image, false for IsInstalled and 0 for both short values. No property depends on another, so
 * callers set and keep in step any values that belong together.
 */
using System.Drawing;

namespace ScanEngine.Utils
{
	public class cUtilitiesDetails
	{
		private string productName;

		private string productTitle;

		private string buttonText;

		/// <summary>
		/// Only a reference is kept, and this class never disposes the Image, so whoever creates it
		/// stays responsible for releasing it.
		/// </summary>
		private Image productImage;

		/// <summary>
		/// Stays false until a caller sets it; nothing here derives it from CompletePath or checks
		/// the disk.
		/// </summary>
		private bool isInstalled;

		private string completePath;

		private string downloadURL;

		/// <summary>
		/// A short holds -32768 to 32767, so an int must be cast to be stored here and wraps when
		/// too large: (short)40000 becomes -25536.
		/// </summary>
		private short key;

		private string keyFeaturestr1;

		private string keyFeaturestr2;

		private string keyFeaturestr3;

		/// <summary>
		/// Stored exactly as given; it is not decoded or checked against ProductImage or ImageURL.
		/// </summary>
		private string base64String;

		private string imageURL;

		private string eula;

		private string privacyPolicy;

		/// <summary>
		/// Also a short with default 0, and no ordering or range rule is applied here.
		/// </summary>
		private short priority;

		private string productkey;

		private string productFolder;

		private string productexe;

		private string productkeyVal;

		private string scanparams;

		private string buttonClass;

		public string ProductName
		{
			get
			{
				return this.productName;
			}
			set
			{
				this.productName = value;
			}
		}

		public string ProductTitle
		{
			get
			{
				return this.productTitle;
			}
			set
			{
				this.productTitle = value;
			}
		}

		public string ButtonText
		{
			get
			{
				return this.buttonText;
			}
			set
			{
				this.buttonText = value;
			}
		}

		public Image ProductImage
		{
			get
			{
				return this.productImage;
			}
			set
			{
				this.productImage = value;
			}
		}

		public bool IsInstalled
		{
			get
			{
				return this.isInstalled;
			}
			set
			{
				this.isInstalled = value;
			}
		}

		public string CompletePath
		{
			get
			{
				return this.completePath;
			}
			set
			{
				this.completePath = value;
			}
		}

		public string DownloadURL
		{
			get
			{
				return this.downloadURL;
			}
			set
			{
				this.downloadURL = value;
			}
		}

		public short Key
		{
			get
			{
				return this.key;
			}
			set
			{
				this.key = value;
			}
		}

		public string KeyFeaturestr1
		{
			get
			{
				return this.keyFeaturestr1;
			}
			set
			{
				this.keyFeaturestr1 = value;
			}
		}

		public string KeyFeaturestr2
		{
			get
			{
				return this.keyFeaturestr2;
			}
			set
			{
				this.keyFeaturestr2 = value;
			}
		}

		public string KeyFeaturestr3
		{
			get
			{
				return this.keyFeaturestr3;
			}
			set
			{
				this.keyFeaturestr3 = value;
			}
		}

		public string Base64String
		{
			get
			{
				return this.base64String;
			}
			set
			{
				this.base64String = value;
			}
		}

		public string ImageURL
		{
			get
			{
				return this.imageURL;
			}
			set
			{
				this.imageURL = value;
			}
		}

		public string EULA
		{
			get
			{
				return this.eula;
			}
			set
			{
				this.eula = value;
			}
		}

		public string PrivacyPolicy
		{
			get
			{
				return this.privacyPolicy;
			}
			set
			{
				this.privacyPolicy = value;
			}
		}

		public short Priority
		{
			get
			{
				return this.priority;
			}
			set
			{
				this.priority = value;
			}
		}

		public string Productkey
		{
			get
			{
				return this.productkey;
			}
			set
			{
				this.productkey = value;
			}
		}

		public string ProductFolder
		{
			get
			{
				return this.productFolder;
			}
			set
			{
				this.productFolder = value;
			}
		}

		public string Productexe
		{
			get
			{
				return this.productexe;
			}
			set
			{
				this.productexe = value;
			}
		}

		/// <summary>
		/// Kept apart from Productkey, so setting either one leaves the other unchanged.
		/// </summary>
		public string ProductkeyVal
		{
			get
			{
				return this.productkeyVal;
			}
			set
			{
				this.productkeyVal = value;
			}
		}

		public string Scanparams
		{
			get
			{
				return this.scanparams;
			}
			set
			{
				this.scanparams = value;
			}
		}

		public string ButtonCLass
		{
			get
			{
				return this.buttonClass;
			}
			set
			{
				this.buttonClass = value;
			}
		}
	}
}
