/*
 * Turns registry subkeys and named values into Registry hits, matches single files against ignore
 * and exclusion lists and then MD5, file-signature, path-CRC and optional YARA databases, and
 * merges stored results into one threat-keyed dictionary. The registry walk files each new hit
 * through AddFoundItemsInGenericArray, bumps the shared counters and fires
 * oRegistryInfectionFound. The file matchers fill the caller's cFoundItems by ref and report the
 * hash, database type and malware info through out parameters. ScanFileUsingScanDll relies on the
 * ScanDll scanner, and ScanFileUsingUtils on oUtil helpers. LoadResults reads the stored
 * per-database results through oLoadDatabase.
 */
using Microsoft.Win32;
using ScanDll;
using ScanEngine.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Permissions;
using System.Text;

namespace ScanEngine.Core
{
	public partial class cScanEngine
	{
		/// <summary>
		/// Builds the account name from the user domain, a separator string and the user name. It
		/// then fills a RegistrySecurity with a FullControl allow rule for that account, which
		/// container keys inherit. Removing the equal rule and adding it again leaves the object
		/// holding that single rule.
		/// </summary>
		public void SetPermission()
		{
			string name = Environment.UserDomainName + StringDecoder.Decode(-1080047736 ^ -1080045268) + Environment.UserName;
			RegistrySecurity registrySecurity = new RegistrySecurity();
			RegistryAccessRule rule = new RegistryAccessRule(name, RegistryRights.FullControl, InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Allow);
			registrySecurity.AddAccessRule(rule);
			rule = new RegistryAccessRule(name, RegistryRights.FullControl, InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Allow);
			registrySecurity.RemoveAccessRule(rule);
			registrySecurity.AddAccessRule(rule);
		}

		/// <summary>
		/// Walks oRegistry depth first: its own values first, then for each subkey a key hit, that
		/// subkey's values and a recursive walk into it. oBaseFoundItem supplies the threat level,
		/// spyware name and category that every hit inherits, and FullKey is the database key the
		/// hits are filed under. The finally block closes oRegistry, so the caller must not use the
		/// key afterwards.
		/// </summary>
		public void GetRegistryTree(RegistryKey oRegistry, string FullKey, ref cFoundItems oBaseFoundItem)
		{
			try
			{
				// An empty subkey name makes GetRegistryValueTree read the values of oRegistry
				// itself.
				GetRegistryValueTree(oRegistry, string.Empty, FullKey, ref oBaseFoundItem);
				string[] subKeyNames = oRegistry.GetSubKeyNames();
				foreach (string text in subKeyNames)
				{
					string text2 = Path.Combine(oRegistry.Name, text);
					cFoundItems cFoundItems = new cFoundItems();
					cFoundItems.FoundType = cEnums.eDbType.Registry;
					cFoundItems.FoundArea = cEnums.eScanArea.Registry;
					// Value_1 is the full key path up to the first occurrence of the separator
					// string, and Value_2 is the rest, skipping one character. If the separator is
					// absent, IndexOf gives -1, Substring throws and the catch below ends the walk
					// at this level. Unlike GetRegistryValueTree, the key name keeps its case
					// here.
					cFoundItems.Value_1 = text2.Substring(0, text2.IndexOf(StringDecoder.Decode(unchecked(-394994952 + 234105553) ^ -160885907)));
					cFoundItems.Value_2 = text2.Substring(text2.IndexOf(StringDecoder.Decode(1311872188 ^ 1311867416)) + 1);
					cFoundItems.Value_3 = string.Empty;
					cFoundItems.IsParentId = false;
					cFoundItems.ThreatLevel = oBaseFoundItem.ThreatLevel;
					cFoundItems.SpywareName = oBaseFoundItem.SpywareName;
					cFoundItems.Category = oBaseFoundItem.Category;
					// lsRegistryDuplicateList holds every hit already recorded in this run, so a key reached
					// twice is reported once.
					if (lsRegistryDuplicateList.Contains(cFoundItems))
					{
						cFoundItems = null;
						continue;
					}
					// The counters, the event and the duplicate list change only when the item was
					// actually added to oRegistryFoundItems.
					if (this.AddFoundItemsInGenericArray(ref oRegistryFoundItems, FullKey, cFoundItems))
					{
						iTotalItemsFound++;
						iRegistryInfectionCount++;
						if (oRegistryInfectionFound != null)
						{
							// iRegistryInfectionCount is passed after its increment, so the first
							// hit reports 1.
							oRegistryInfectionFound.Invoke(iRegistryInfectionCount, ref cFoundItems, FullKey);
						}
						lsRegistryDuplicateList.Add(cFoundItems);
					}
					// The subkey's values are read here and again at the start of the recursive
					// call below, so each of them reaches the duplicate check twice.
					GetRegistryValueTree(oRegistry, text, FullKey, ref oBaseFoundItem);
					cFoundItems = null;
					RegistryKey registryKey = oRegistry.OpenSubKey(text);
					GetRegistryTree(registryKey, FullKey, ref oBaseFoundItem);
				}
			}
			catch (Exception ex)
			{
				// Any exception at this level ends the loop over the remaining subkeys and is only
				// logged with FullKey and the message.
				oUtil.WriteToFile(string.Format(StringDecoder.Decode(unchecked(-(-446253823)) ^ 444681239), FullKey, ex.Message));
			}
			finally
			{
				oRegistry.Close();
			}
		}

		/// <summary>
		/// Records each named value of oRegistry, or of its child SubKeyToGetValues when one is
		/// given, as a Registry hit whose Value_3 is the lowercased value name. When that child
		/// does not exist, OpenSubKey returns null and nothing is recorded.
		/// </summary>
		public void GetRegistryValueTree(RegistryKey oRegistry, string SubKeyToGetValues, string FullKey, ref cFoundItems oBaseFoundItem)
		{
			try
			{
				if (!string.IsNullOrEmpty(SubKeyToGetValues))
				{
					oRegistry = oRegistry.OpenSubKey(SubKeyToGetValues);
				}
				if (oRegistry != null)
				{
					string[] valueNames = oRegistry.GetValueNames();
					foreach (string text in valueNames)
					{
						// The unnamed default value has an empty name and is not recorded.
						if (string.IsNullOrEmpty(text))
						{
							continue;
						}
						// The key path is lowercased before the split, so value hits carry
						// lowercase Value_1 and Value_2.
						string text2 = oRegistry.Name.ToLower();
						cFoundItems cFoundItems = new cFoundItems();
						cFoundItems.FoundType = cEnums.eDbType.Registry;
						cFoundItems.FoundArea = cEnums.eScanArea.Registry;
						cFoundItems.Value_1 = text2.Substring(0, text2.IndexOf(StringDecoder.Decode(500094941 ^ 500089209)));
						cFoundItems.Value_2 = text2.Substring(text2.IndexOf(StringDecoder.Decode(unchecked(771501344 - -1042954463) ^ 1814459227)) + 1);
						cFoundItems.Value_3 = text.ToLower();
						cFoundItems.IsParentId = false;
						cFoundItems.ThreatLevel = oBaseFoundItem.ThreatLevel;
						cFoundItems.SpywareName = oBaseFoundItem.SpywareName;
						cFoundItems.Category = oBaseFoundItem.Category;
						if (lsRegistryDuplicateList.Contains(cFoundItems))
						{
							cFoundItems = null;
						}
						else
						{
							if (this.AddFoundItemsInGenericArray(ref oRegistryFoundItems, FullKey, cFoundItems))
							{
								iTotalItemsFound++;
								iRegistryInfectionCount++;
								if (oRegistryInfectionFound != null)
								{
									oRegistryInfectionFound.Invoke(iRegistryInfectionCount, ref cFoundItems, FullKey);
								}
								lsRegistryDuplicateList.Add(cFoundItems);
							}
							cFoundItems = null;
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Failures are logged with FullKey and the message, and the values not yet reached
				// are skipped.
				oUtil.WriteToFile(string.Format(StringDecoder.Decode(33758317 ^ -1555286518 ^ -1588122329), FullKey, ex.Message));
			}
		}

		/// <summary>
		/// Returns true when the file matches a database and fills oFoundItem, Hash, DatabaseType
		/// and MalwareInfo. False means the file was skipped, not matched, allowed by its digital
		/// signature, or failed. Checks run in this order: the ignore and exclusion lists, the
		/// scanner's MD5 or file-signature result, optional YARA, then the path CRC and YARA once
		/// more.
		/// </summary>
		private bool ScanFileUsingScanDll(string FilePath, ref cFoundItems oFoundItem, out ulong Hash, out cEnums.eDbType DatabaseType, string ZipFilePath, out cMalwareInfo<ulong> MalwareInfo, bool CheckYaraRules = false)
		{
			MalwareInfo = null;
			Hash = 0uL;
			DatabaseType = cEnums.eDbType.None;
			try
			{
				// The scanner, both lists and the path CRC all work on these lowercased paths.
				FilePath = FilePath.ToLower();
				ZipFilePath = ZipFilePath.ToLower();
				string arg = FilePath;
				if (!string.IsNullOrEmpty(ZipFilePath))
				{
					// lsIgnoreFileList is searched with BinarySearch, so it must stay sorted in the
					// same order and hold lowercase paths, because both paths are lowercased
					// above. The zip container is checked before the entry, so an excluded archive
					// skips every entry in it.
					if (lsIgnoreFileList.BinarySearch(ZipFilePath) > -1)
					{
						return false;
					}
					// lsExcludedPathList is matched by substring, not equality, so any entry found
					// anywhere in the path excludes it. An entry of lowercase folder text excludes
					// everything beneath it.
					if (lsExcludedPathList.Count((string l) => ZipFilePath.IndexOf(l) > -1) > 0)
					{
						return false;
					}
					// For an archive entry, the display text joins the archive path, a separator,
					// the entry name after its last separator and a closing string. The
					// CompressedZip mark later makes Value_1 the archive path and keeps the
					// Packed/Setup override from replacing it.
					arg = ZipFilePath + StringDecoder.Decode(1082092156 ^ 1080520158) + FilePath.Substring(FilePath.LastIndexOf(StringDecoder.Decode(unchecked(-(-862367083)) ^ 862370767)) + 1) + StringDecoder.Decode(771561922 ^ 771560070);
					oFoundItem.PackedType = cEnums.ePackedType.CompressedZip;
				}
				if (lsIgnoreFileList.BinarySearch(FilePath) > -1)
				{
					return false;
				}
				if (lsExcludedPathList.Count((string l) => FilePath.IndexOf(l) > -1) > 0)
				{
					return false;
				}
				eScanResult eScanResult = default(eScanResult);
				try
				{
					cScanFile cScanFile = new cScanFile();
					cScanFile.FileName = FilePath;
					eScanResult = cScanFile.ScanFile();
					// Only a SignatureSuccess result reaches the MD5, file-signature and YARA
					// checks. A miss in any of them falls through to the path lookup below, unless
					// the scanner reported HighSpeed.
					if (eScanResult == eScanResult.SignatureSuccess)
					{
						if (cScanFile.SignatureType == eSignatureType.Md5)
						{
							MalwareInfo = this.SearchInGenericCollection(cScanFile.Md5Signature, ref oMd5Signatures);
							if (MalwareInfo != null)
							{
								cScanFile.VerifyDigitalSignature();
								// A hit whose digital signature carries a public key listed in
								// lsDigSignSignatures is dropped as not found. That list is searched with
								// BinarySearch and must stay sorted.
								if (cScanFile.IsDigitallySigned && lsDigSignSignatures.BinarySearch(cScanFile.PublicKey) > -1)
								{
									cScanFile = null;
									return false;
								}
								// Hash takes cScanFile.Signature even in this MD5 branch, while
								// Value_2 and Value_3 keep the MD5 and the signature as text.
								Hash = cScanFile.Signature;
								cFoundItems cFoundItems = oFoundItem;
								// Inside an archive, the archive path is recorded as Value_1,
								// while DisplayValue keeps the combined entry text.
								cFoundItems.Value_1 = ((cFoundItems.PackedType == cEnums.ePackedType.CompressedZip) ? ZipFilePath : FilePath);
								oFoundItem.Value_2 = cScanFile.Md5Signature.ToString();
								oFoundItem.Value_3 = cScanFile.Signature.ToString();
								oFoundItem.Value_4 = oUtil.getMD5(FilePath);
								oFoundItem.Value_5 = string.Format(StringDecoder.Decode(-2108662080 << 6 ^ -1811716060), cScanFile.PublicKey.ToString(), cScanFile.DigSignSubject);
								oFoundItem.DisplayValue = arg;
								oFoundItem.FoundType = cEnums.eDbType.Md5;
								DatabaseType = cEnums.eDbType.Md5;
								// Packed takes precedence over Setup, and an archive entry keeps
								// CompressedZip.
								if (oFoundItem.PackedType != cEnums.ePackedType.CompressedZip)
								{
									if (cScanFile.Packed)
									{
										oFoundItem.PackedType = cEnums.ePackedType.Packed;
									}
									else if (cScanFile.Setup)
									{
										oFoundItem.PackedType = cEnums.ePackedType.Setup;
									}
								}
								cScanFile = null;
								return true;
							}
						}
						else if (cScanFile.SignatureType == eSignatureType.Signature)
						{
							MalwareInfo = this.SearchInGenericCollection(cScanFile.Signature, ref oFileSignatureSignatures);
							if (MalwareInfo != null)
							{
								cScanFile.VerifyDigitalSignature();
								if (cScanFile.IsDigitallySigned && lsDigSignSignatures.BinarySearch(cScanFile.PublicKey) > -1)
								{
									cScanFile = null;
									return false;
								}
								Hash = cScanFile.Signature;
								cFoundItems cFoundItems = oFoundItem;
								cFoundItems.Value_1 = ((cFoundItems.PackedType == cEnums.ePackedType.CompressedZip) ? ZipFilePath : FilePath);
								oFoundItem.Value_2 = cScanFile.Md5Signature.ToString();
								oFoundItem.Value_3 = cScanFile.Signature.ToString();
								oFoundItem.DisplayValue = arg;
								oFoundItem.FoundType = cEnums.eDbType.FileSignature;
								oFoundItem.Value_4 = oUtil.getMD5(FilePath);
								oFoundItem.Value_5 = string.Format(StringDecoder.Decode(~1413628343 ^ -1414961556), cScanFile.PublicKey.ToString(), cScanFile.DigSignSubject);
								DatabaseType = cEnums.eDbType.FileSignature;
								if (oFoundItem.PackedType != cEnums.ePackedType.CompressedZip)
								{
									if (cScanFile.Packed)
									{
										oFoundItem.PackedType = cEnums.ePackedType.Packed;
									}
									else if (cScanFile.Setup)
									{
										oFoundItem.PackedType = cEnums.ePackedType.Setup;
									}
								}
								cScanFile = null;
								return true;
							}
						}
						else if (cGlobal.bIsWindows7SP1OrAbove & CheckYaraRules && ScanFileYARA(FilePath, ref oFoundItem, ZipFilePath, arg))
						{
							DatabaseType = cEnums.eDbType.YARARuleSet;
							cScanFile = null;
							return true;
						}
					}
					// A HighSpeed result skips the path lookup and the YARA fallback, so the
					// method returns false.
					if (eScanResult != eScanResult.HighSpeed)
					{
						ulong value = 0uL;
						string text = FilePath.ToLower();
						// ValidateFilePath may rewrite the text through ref. The result is hashed
						// as Encoding.Default bytes with Crc64New.Compute seeded with 0, and the
						// emptiness check comes after hashing, so an emptied path is never looked
						// up.
						oFileCacheVault.ValidateFilePath(ref text);
						byte[] bytes = Encoding.Default.GetBytes(text);
						value = Crc64New.Compute(0uL, bytes);
						bytes = null;
						if (!string.IsNullOrEmpty(text))
						{
							MalwareInfo = this.SearchInGenericCollection(value, ref oFilePathsSignatures);
							if (MalwareInfo != null)
							{
								cScanFile.VerifyDigitalSignature();
								if (cScanFile.IsDigitallySigned && lsDigSignSignatures.BinarySearch(cScanFile.PublicKey) > -1)
								{
									cScanFile = null;
									return false;
								}
								Hash = value;
								cFoundItems cFoundItems = oFoundItem;
								cFoundItems.Value_1 = ((cFoundItems.PackedType == cEnums.ePackedType.CompressedZip) ? ZipFilePath : FilePath);
								oFoundItem.Value_2 = cScanFile.Md5Signature.ToString();
								oFoundItem.Value_3 = cScanFile.Signature.ToString();
								oFoundItem.Value_4 = oUtil.getMD5(FilePath);
								oFoundItem.Value_5 = string.Format(StringDecoder.Decode(unchecked(898870951 - 260848809) ^ 638822874), cScanFile.PublicKey.ToString(), cScanFile.DigSignSubject);
								oFoundItem.DisplayValue = arg;
								oFoundItem.FoundType = cEnums.eDbType.FilePaths;
								DatabaseType = cEnums.eDbType.FilePaths;
								// When the matched path passes the IsShortcutFile check, its shortcut
								// target is recorded as a separate FilePaths hit under the same
								// hash and malware info. Network targets and targets that do not
								// exist are not recorded.
								if (IsShortcutFile(FilePath))
								{
									string text2 = oUtil.GetShortcutTargetFile(FilePath);
									if (!string.IsNullOrEmpty(text2) && !cWin32APIs.PathIsNetworkPath(text2) && File.Exists(text2))
									{
										ulong hash = value;
										// The target item gets its own MD5 but no signature, and
										// it is filed directly through
										// _AddInfectionToDicDictionary instead of being returned
										// to the caller.
										cFoundItems cFoundItems2 = new cFoundItems();
										cFoundItems2.Value_1 = text2;
										cFoundItems2.Value_2 = oUtil.getMD5(text2);
										cFoundItems2.Value_3 = string.Empty;
										cFoundItems2.DisplayValue = text2;
										cFoundItems2.FoundType = cEnums.eDbType.FilePaths;
										cEnums.eDbType databaseType = cEnums.eDbType.FilePaths;
										this._AddInfectionToDicDictionary<ulong>(cFoundItems2, hash, databaseType, cEnums.eScanArea.FileSystem, MalwareInfo);
									}
								}
								cScanFile = null;
								return true;
							}
							// YARA runs here as the last check, also for files whose scanner
							// result was not SignatureSuccess. An exception from it returns false
							// instead of reaching the outer log.
							if (cGlobal.bIsWindows7SP1OrAbove & CheckYaraRules)
							{
								try
								{
									if (ScanFileYARA(FilePath, ref oFoundItem, ZipFilePath, arg))
									{
										DatabaseType = cEnums.eDbType.YARARuleSet;
										cScanFile = null;
										return true;
									}
								}
								catch (Exception)
								{
									return false;
								}
							}
						}
					}
					cScanFile = null;
				}
				catch (Exception ex)
				{
					// Errors are logged with the engine instance and the message, and the file
					// counts as not found.
					oUtil.WriteToFile(string.Format(StringDecoder.Decode(852102032 << 6 ^ -1298471990), this, ex.Message));
					return false;
				}
			}
			catch (Exception ex2)
			{
				oUtil.WriteToFile(string.Format(StringDecoder.Decode(171726644 ^ 170155780), this, ex2.Message));
				return false;
			}
			return false;
		}

		/// <summary>
		/// Does the same matching as ScanFileUsingScanDll but uses oUtil helpers instead of the
		/// scanner. It has the same list checks and archive display text, then MD5, file-signature
		/// and path lookups, with no digital-signature allowance and no YARA. Each database key is
		/// getUnmanagedFileCrc of a string: the MD5 text, the signature text, or the lowercased and
		/// validated path.
		/// </summary>
		private bool ScanFileUsingUtils(string FilePath, ref cFoundItems oFoundItem, out ulong Hash, out cEnums.eDbType DatabaseType, string ZipFilePath, out cMalwareInfo<ulong> MalwareInfo)
		{
			MalwareInfo = null;
			Hash = 0uL;
			DatabaseType = cEnums.eDbType.None;
			try
			{
				FilePath = FilePath.ToLower();
				ZipFilePath = ZipFilePath.ToLower();
				string arg = FilePath;
				if (!string.IsNullOrEmpty(ZipFilePath))
				{
					if (lsIgnoreFileList.BinarySearch(ZipFilePath) > -1)
					{
						return false;
					}
					if (lsExcludedPathList.Count((string l) => ZipFilePath.IndexOf(l) > -1) > 0)
					{
						return false;
					}
					arg = ZipFilePath + StringDecoder.Decode(-1105514019 ^ -1107085697) + FilePath.Substring(FilePath.LastIndexOf(StringDecoder.Decode(852102032 << 6 ^ -1300041052)) + 1) + StringDecoder.Decode(-1145465081 ^ -1145463741);
					oFoundItem.PackedType = cEnums.ePackedType.CompressedZip;
				}
				if (lsIgnoreFileList.BinarySearch(FilePath) > -1)
				{
					return false;
				}
				if (lsExcludedPathList.Count((string l) => FilePath.IndexOf(l) > -1) > 0)
				{
					return false;
				}
				ulong num = 0uL;
				ulong num2 = 0uL;
				string text = string.Empty;
				string text2 = string.Empty;
				long num3 = 0L;
				// isFilePE returns the file type and gives, through num3, the value that is
				// compared with nMaxFileSizeToHash below.
				cEnums.eFileType eFileType = oUtil.isFilePE(FilePath, out num3);
				// Hashes are computed only for files that are not NONPE and whose size is below
				// cGlobal.nMaxFileSizeToHash. Larger files and non-PE files reach the path lookup only.
				if (!eFileType.Equals(cEnums.eFileType.NONPE) && num3 < cGlobal.nMaxFileSizeToHash)
				{
					// A file that isFileSystemProtected accepts returns false at once, so it also
					// skips the path lookup.
					if (cWin32APIs.isFileSystemProtected(FilePath))
					{
						return false;
					}
					text = oUtil.getMD5(FilePath);
					if (!string.IsNullOrEmpty(text))
					{
						num = oUtil.getUnmanagedFileCrc(text);
						MalwareInfo = this.SearchInGenericCollection(num, ref oMd5Signatures);
						if (MalwareInfo != null)
						{
							Hash = num;
							cFoundItems cFoundItems = oFoundItem;
							cFoundItems.Value_1 = ((cFoundItems.PackedType == cEnums.ePackedType.CompressedZip) ? ZipFilePath : FilePath);
							oFoundItem.Value_2 = text;
							oFoundItem.Value_3 = oUtil.getFileSign(FilePath);
							oFoundItem.DisplayValue = arg;
							oFoundItem.FoundType = cEnums.eDbType.Md5;
							DatabaseType = cEnums.eDbType.Md5;
							return true;
						}
					}
					// The file-signature lookup runs only for PE files, and only when an MD5 was
					// obtained.
					if (eFileType.Equals(cEnums.eFileType.PE) && !string.IsNullOrEmpty(text))
					{
						text2 = oUtil.getFileSign(FilePath);
						if (!string.IsNullOrEmpty(text2))
						{
							num2 = oUtil.getUnmanagedFileCrc(text2);
							MalwareInfo = this.SearchInGenericCollection(num2, ref oFileSignatureSignatures);
							if (MalwareInfo != null)
							{
								Hash = num2;
								cFoundItems cFoundItems = oFoundItem;
								cFoundItems.Value_1 = ((cFoundItems.PackedType == cEnums.ePackedType.CompressedZip) ? ZipFilePath : FilePath);
								oFoundItem.Value_2 = text;
								oFoundItem.Value_3 = text2;
								oFoundItem.DisplayValue = arg;
								oFoundItem.FoundType = cEnums.eDbType.FileSignature;
								DatabaseType = cEnums.eDbType.FileSignature;
								return true;
							}
						}
					}
				}
				ulong num4 = 0uL;
				string text3 = FilePath.ToLower();
				oFileCacheVault.ValidateFilePath(ref text3);
				num4 = oUtil.getUnmanagedFileCrc(text3);
				// Value_2 and Value_3 of a path hit stay empty when hashing was skipped or
				// produced no MD5 or signature.
				if (!string.IsNullOrEmpty(text3))
				{
					MalwareInfo = this.SearchInGenericCollection(num4, ref oFilePathsSignatures);
					if (MalwareInfo != null)
					{
						Hash = num4;
						cFoundItems cFoundItems = oFoundItem;
						cFoundItems.Value_1 = ((cFoundItems.PackedType == cEnums.ePackedType.CompressedZip) ? ZipFilePath : FilePath);
						oFoundItem.Value_2 = text;
						oFoundItem.Value_3 = text2;
						oFoundItem.DisplayValue = arg;
						oFoundItem.FoundType = cEnums.eDbType.FilePaths;
						DatabaseType = cEnums.eDbType.FilePaths;
						if (IsShortcutFile(FilePath))
						{
							string text4 = oUtil.GetShortcutTargetFile(FilePath);
							if (!string.IsNullOrEmpty(text4) && !cWin32APIs.PathIsNetworkPath(text4) && File.Exists(text4))
							{
								ulong hash = num4;
								cFoundItems cFoundItems2 = new cFoundItems();
								cFoundItems2.Value_1 = text4;
								cFoundItems2.Value_2 = oUtil.getMD5(text4);
								cFoundItems2.Value_3 = string.Empty;
								cFoundItems2.DisplayValue = text4;
								cFoundItems2.FoundType = cEnums.eDbType.FilePaths;
								cEnums.eDbType databaseType = cEnums.eDbType.FilePaths;
								this._AddInfectionToDicDictionary<ulong>(cFoundItems2, hash, databaseType, cEnums.eScanArea.FileSystem, MalwareInfo);
							}
						}
						return true;
					}
				}
			}
			catch (Exception ex)
			{
				oUtil.WriteToFile(string.Format(StringDecoder.Decode(-127240286 ^ -1337050385 ^ 1211909595), this, ex.Message));
				return false;
			}
			return false;
		}

		/// <summary>
		/// Matches on the exact runtime type. A List&lt;ulong&gt; is searched with BinarySearch and
		/// must be sorted ascending, and a HashSet&lt;ulong&gt; uses Contains. Any other type,
		/// subclasses included, gives false; a SortedSet&lt;ulong&gt; holding the value still
		/// returns false.
		/// </summary>
		public bool SearchInICollection(ref ICollection<ulong> oCollection, ulong SearchValue)
		{
			if (oCollection.GetType().Equals(typeof(List<ulong>)))
			{
				List<ulong> list = oCollection as List<ulong>;
				return list.BinarySearch(SearchValue) > -1;
			}
			return oCollection.GetType().Equals(typeof(HashSet<ulong>)) && oCollection.Contains(SearchValue);
		}

		/// <summary>
		/// Loads the stored per-database results, merges them with the Windows settings results
		/// into oFinalResultList, drops registry-only threats and raises the completion event. An
		/// Idle scan type returns before anything is touched.
		/// </summary>
		public void LoadResults()
		{
			try
			{
				if (m_ScanType == cEnums.eScanType.Idle)
				{
					return;
				}
				if (pArgs == null)
				{
					pArgs = new cProgressArgs();
				}
				if (oShowScanProgressEvent != null)
				{
					pArgs.PrintOnNewLine = true;
					pArgs.CustomMessage = cResourceManager.LoadString(StringDecoder.Decode(203255504 ^ 251365870 ^ 49432682));
					oShowScanProgressEvent(pArgs);
				}
				// The handler is added again on every call that gets this far.
				oLoadDatabase.oShowResultProgress += OnScanResultProgress;
				// Cookies, FilePathFIX and Registry results use string keys and the rest use
				// ulong, matching the generic argument of each CreateFinalList call below.
				oLoadDatabase.LoadResultSetArray(ref oCookiesFoundItems, cEnums.eDbType.Cookies);
				oLoadDatabase.LoadResultSetArray(ref oFilePathFIXFoundItems, cEnums.eDbType.FilePathFIX);
				oLoadDatabase.LoadResultSetArray(ref oMd5FoundItems, cEnums.eDbType.Md5);
				oLoadDatabase.LoadResultSetArray(ref oFilePathsFoundItems, cEnums.eDbType.FilePaths);
				oLoadDatabase.LoadResultSetArray(ref oFoldersFoundItems, cEnums.eDbType.Folders);
				oLoadDatabase.LoadResultSetArray(ref oFileSignatureFoundItems, cEnums.eDbType.FileSignature);
				oLoadDatabase.LoadResultSetArray(ref oRegistryFoundItems, cEnums.eDbType.Registry);
				if (oInitializeScanResultEvent != null)
				{
					string arg = string.Format(StringDecoder.Decode(132520241 ^ 134091263), DateTime.Now);
					oInitializeScanResultEvent(arg);
				}
				// All databases merge into the single dictionary oFinalResultList, keyed by threat,
				// followed by the Windows settings results.
				oLoadDatabase.CreateFinalList<string>(oCookiesFoundItems, ref oFinalResultList);
				oLoadDatabase.CreateFinalList<string>(oFilePathFIXFoundItems, ref oFinalResultList);
				oLoadDatabase.CreateFinalList<ulong>(oMd5FoundItems, ref oFinalResultList);
				oLoadDatabase.CreateFinalList<ulong>(oFilePathsFoundItems, ref oFinalResultList);
				oLoadDatabase.CreateFinalList<ulong>(oFoldersFoundItems, ref oFinalResultList);
				oLoadDatabase.CreateFinalList<ulong>(oFileSignatureFoundItems, ref oFinalResultList);
				oLoadDatabase.CreateFinalList<string>(oRegistryFoundItems, ref oFinalResultList);
				Merge_WindowsSettings_ResultIn_FinalList(ref oFinalResultList);
				// Once merged, the per-database arrays are emptied, so the results live only in
				// oFinalResultList.
				oCookiesFoundItems.Clear();
				oMd5FoundItems.Clear();
				oFilePathsFoundItems.Clear();
				oFilePathFIXFoundItems.Clear();
				oFoldersFoundItems.Clear();
				oFileSignatureFoundItems.Clear();
				oRegistryFoundItems.Clear();
				// Threats whose hits are all registry items are gathered here and then removed,
				// leaving threats with at least one hit outside the registry. For example, a key
				// with [Registry, FileSystem] hits is kept, while a key with [Registry] alone is
				// dropped. Except compares the key and list reference, which match because both
				// come from the same dictionary.
				Dictionary<string, List<cFoundItems>> rhs = System.Linq.Enumerable.ToDictionary(System.Linq.Enumerable.Where(oFinalResultList, (KeyValuePair<string, List<cFoundItems>> entry) => entry.Value.Count((cFoundItems item) => item.FoundArea != cEnums.eScanArea.Registry) == 0), (KeyValuePair<string, List<cFoundItems>> keyItem) => keyItem.Key, (KeyValuePair<string, List<cFoundItems>> valueItem) => valueItem.Value);
				oFinalResultList = System.Linq.Enumerable.ToDictionary(System.Linq.Enumerable.Except(oFinalResultList, rhs), (KeyValuePair<string, List<cFoundItems>> keyItem) => keyItem.Key, (KeyValuePair<string, List<cFoundItems>> valueItem) => valueItem.Value);
				rhs = null;
				// A full collection is forced after the per-database arrays and the temporary
				// dictionary are released.
				GC.Collect();
				if (oScanResultLoadCompleteEvent != null)
				{
					// The message carries iTotalItemsFound and the current long date and time.
					oScanResultLoadCompleteEvent.Invoke(string.Format(StringDecoder.Decode(unchecked(-502446338 - 1737064397) ^ 2057031399), iTotalItemsFound, DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()));
				}
			}
			catch (Exception ex)
			{
				// Any failure is logged and ends loading, and the completion event is then not
				// raised.
				oUtil.WriteToFile(string.Format(StringDecoder.Decode(845942179 >> 2 ^ 209914248), ex.Message));
			}
		}
	}
}
