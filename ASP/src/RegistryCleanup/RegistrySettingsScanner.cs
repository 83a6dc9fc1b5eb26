/*
 * Checks registry values listed in a shared section table against their expected default data,
 * records the ones that differ, and later rewrites or deletes the recorded entries. ScanRegistry
 * and ScanDebuggerEntries both append to the shared cRegistrySections.lstErrorRegDetails list and
 * raise registryFound for each new entry. ApplyErrorFixes then walks that same list, so a scan has
 * to run before fixes do. Quarantine entries are removed through DeleteRegistryValue, and the
 * others are restored through WriteRegistryValue as DWord values. StopRequested and PauseRequested
 * are polled between entries of ScanRegistry, so another thread can halt or suspend it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Win32;

namespace RegistryCleanup
{
	internal class RegistrySettingsScanner
	{
		/// <summary>
		/// Multicast list of section-state subscribers, changed only through AddSectionChanged and
		/// RemoveSectionChanged.
		/// </summary>
		private RegistrySettingsScanner.SectionStateHandler sectionChanged;

		/// <summary>
		/// Used only for its GetRegistryHive mapping from a root-key string to a hive, in
		/// DeleteRegistryValue and WriteRegistryValue.
		/// </summary>
		private ScanEngine.RegistryUtils.cRegistryDetails registryDetails;

		/// <summary>
		/// Catch blocks that log pass their formatted messages to this helper's WriteToFile.
		/// </summary>
		private ScanEngine.Utils.CUtils utils;

		/// <summary>
		/// Checked once per entry at the top of ScanRegistry's loop, so setting it ends the scan
		/// before the next entry, not partway through the current one.
		/// </summary>
		public bool StopRequested;

		/// <summary>
		/// The pause loop runs before the stop check, so a paused scan must be unpaused before a
		/// stop request takes effect.
		/// </summary>
		public bool PauseRequested;

		/// <summary>
		/// Subscribers receive a count of 1 and the entry by ref each time an entry is added to the
		/// error list.
		/// </summary>
		private RegistrySettingsScanner.RegistryFoundHandler registryFound;

		public RegistrySettingsScanner()
		{
			this.registryDetails = new ScanEngine.RegistryUtils.cRegistryDetails();
			this.utils = new ScanEngine.Utils.CUtils();
		}

		/// <summary>
		/// Lock-free subscribe: the handler is combined into a snapshot, which is published with
		/// CompareExchange. The loop retries if another thread replaced the delegate in the
		/// meantime, so concurrent adds are not lost.
		/// </summary>
		public void AddSectionChanged(RegistrySettingsScanner.SectionStateHandler handler)
		{
			RegistrySettingsScanner.SectionStateHandler oldValue = this.sectionChanged;
			RegistrySettingsScanner.SectionStateHandler current;
			do
			{
				current = oldValue;
				RegistrySettingsScanner.SectionStateHandler value = (RegistrySettingsScanner.SectionStateHandler)Delegate.Combine(current, handler);
				// CompareExchange returns the value it found; if that differs from current,
				// another thread won, and the loop retries from that value.
				oldValue = Interlocked.CompareExchange<RegistrySettingsScanner.SectionStateHandler>(ref this.sectionChanged, value, current);
			}
			while (oldValue != current);
		}

		/// <summary>
		/// Same retry loop as AddSectionChanged but with Delegate.Remove; removing a handler that
		/// is not present leaves the list unchanged.
		/// </summary>
		public void RemoveSectionChanged(RegistrySettingsScanner.SectionStateHandler handler)
		{
			RegistrySettingsScanner.SectionStateHandler oldValue = this.sectionChanged;
			RegistrySettingsScanner.SectionStateHandler current;
			do
			{
				current = oldValue;
				RegistrySettingsScanner.SectionStateHandler value = (RegistrySettingsScanner.SectionStateHandler)Delegate.Remove(current, handler);
				oldValue = Interlocked.CompareExchange<RegistrySettingsScanner.SectionStateHandler>(ref this.sectionChanged, value, current);
			}
			while (oldValue != current);
		}

		/// <summary>
		/// Method wrappers around the public StopRequested and PauseRequested fields.
		/// </summary>
		public bool GetStopRequested()
		{
			return this.StopRequested;
		}

		public void SetStopRequested(bool value)
		{
			this.StopRequested = value;
		}

		public bool GetPauseRequested()
		{
			return this.PauseRequested;
		}

		public void SetPauseRequested(bool value)
		{
			this.PauseRequested = value;
		}

		/// <summary>
		/// Same lock-free combine-and-retry loop as AddSectionChanged, for registryFound
		/// subscribers.
		/// </summary>
		public void AddRegistryFound(RegistrySettingsScanner.RegistryFoundHandler handler)
		{
			RegistrySettingsScanner.RegistryFoundHandler oldValue = this.registryFound;
			RegistrySettingsScanner.RegistryFoundHandler current;
			do
			{
				current = oldValue;
				RegistrySettingsScanner.RegistryFoundHandler value = (RegistrySettingsScanner.RegistryFoundHandler)Delegate.Combine(current, handler);
				oldValue = Interlocked.CompareExchange<RegistrySettingsScanner.RegistryFoundHandler>(ref this.registryFound, value, current);
			}
			while (oldValue != current);
		}

		/// <summary>
		/// Lock-free removal counterpart of AddRegistryFound.
		/// </summary>
		public void RemoveRegistryFound(RegistrySettingsScanner.RegistryFoundHandler handler)
		{
			RegistrySettingsScanner.RegistryFoundHandler oldValue = this.registryFound;
			RegistrySettingsScanner.RegistryFoundHandler current;
			do
			{
				current = oldValue;
				RegistrySettingsScanner.RegistryFoundHandler value = (RegistrySettingsScanner.RegistryFoundHandler)Delegate.Remove(current, handler);
				oldValue = Interlocked.CompareExchange<RegistrySettingsScanner.RegistryFoundHandler>(ref this.registryFound, value, current);
			}
			while (oldValue != current);
		}

		/// <summary>
		/// Walks each entry in cRegistrySections.lstRegDetails, reads its value and compares it
		/// case-insensitively with RegDefaultValueData. Values that differ, and missing values
		/// whose action is AddValue, are added to lstErrorRegDetails once and reported through
		/// registryFound.
		/// </summary>
		public void ScanRegistry()
		{
			try
			{
				// Declared outside the loop, but each iteration assigns it before it is read.
				RegistryKey registryKey = null;
				foreach (ScanEngine.RegistryUtils.cRegistryDetails cRegistryDetails in ScanEngine.RegistryUtils.cRegistrySections.lstRegDetails)
				{
					try
					{
						// Blocks here, polling every 200 ms, until PauseRequested is cleared.
						while (this.PauseRequested)
						{
							Thread.Sleep(200);
						}
						// break leaves the foreach entirely; entries already added to the error
						// list stay there.
						if (this.StopRequested)
						{
							break;
						}
						// Entries flagged ScanIn64View on an X64 platform are opened through
						// RegistryOperation with KEY_WOW64_64KEY, so the 64-bit view is read.
						// Other entries use the managed OpenSubKey with read-write permission
						// checking.
						if (cRegistryDetails.ScanIn64View && ScanEngine.Core.cWin32APIs.GetPlatform() == ScanEngine.Core.cEnums.Platform.X64)
						{
							registryKey = ScanEngine.Utils.RegistryOperation._openSubKey(cRegistryDetails.GetRegistryHive(cRegistryDetails.RootKey), cRegistryDetails.RegKey, true, ScanEngine.Utils.RegistryOperation.RegWow64Options.KEY_WOW64_64KEY);
						}
						else
						{
							registryKey = cRegistryDetails.GetRegistryHive(cRegistryDetails.RootKey).OpenSubKey(cRegistryDetails.RegKey, RegistryKeyPermissionCheck.ReadWriteSubTree);
						}
						// A key that cannot be opened yields null, and the entry is skipped
						// without being reported, even for AddValue entries.
						if (registryKey != null)
						{
							object obj = registryKey.GetValue(cRegistryDetails.RegValueName);
							if (obj != null)
							{
								// When the stored text begins and ends with the given markers, a
								// decoded substring is removed throughout it before comparison;
								// from here on obj holds a string.
								if (obj.ToString().StartsWith(StringDecoder.Decode(1692378673 ^ 1691044685)) && obj.ToString().EndsWith(StringDecoder.Decode(1397750713 - 1417343625 ^ -20847540)))
								{
									obj = obj.ToString().Replace(StringDecoder.Decode(-1372290872 ^ -1373606476), string.Empty);
								}
								bool flag = false;
								// A match with either the default data as is, or the default data
								// with a decoded substring removed (both lowercased), means the
								// setting already has its expected value.
								if (obj.ToString().ToLower().Equals(cRegistryDetails.RegDefaultValueData.ToLower()))
								{
									flag = true;
								}
								else if (obj.ToString().ToLower().Equals(cRegistryDetails.RegDefaultValueData.Replace(StringDecoder.Decode(83125398 ^ 81896766), "").ToLower()))
								{
									flag = true;
								}
								if (!flag)
								{
									// For entries with a ServiceName, a mismatch is reported only
									// when the value equals one specific decoded string; any other
									// value skips the entry through continue.
									if (!string.IsNullOrEmpty(cRegistryDetails.ServiceName))
									{
										try
										{
											if (obj.ToString().ToLower() != StringDecoder.Decode(1604157057 ^ 1602884381))
											{
												continue;
											}
										}
										catch (Exception ex)
										{
											// If the comparison throws, the exception is logged
											// and the entry falls through to the duplicate check,
											// so it can still be reported.
											this.utils.WriteToFile(string.Format(StringDecoder.Decode(625305387 ^ 626133641), this, ex.Message));
										}
									}
									// The Contains check keeps repeated scans from adding and
									// reporting the same entry twice.
									if (!ScanEngine.RegistryUtils.cRegistrySections.lstErrorRegDetails.Contains(cRegistryDetails))
									{
										ScanEngine.RegistryUtils.cRegistrySections.lstErrorRegDetails.Add(cRegistryDetails);
										if (this.registryFound != null)
										{
											// Copied into a local because the handler takes it by
											// ref; a handler that reassigns it changes only this
											// local, not the list.
											ScanEngine.RegistryUtils.cRegistryDetails found = cRegistryDetails;
											this.registryFound(1, ref found);
										}
									}
								}
							}
							else if (cRegistryDetails.ActionToPerform == ScanEngine.Core.cEnums.eActionToPerform.AddValue && !ScanEngine.RegistryUtils.cRegistrySections.lstErrorRegDetails.Contains(cRegistryDetails))
							{
								// Reached when the key exists but the value is absent: only
								// AddValue entries count as problems here, and each is added once.
								ScanEngine.RegistryUtils.cRegistrySections.lstErrorRegDetails.Add(cRegistryDetails);
								if (this.registryFound != null)
								{
									ScanEngine.RegistryUtils.cRegistryDetails found = cRegistryDetails;
									this.registryFound(1, ref found);
								}
							}
						}
					}
					catch (Exception ex2)
					{
						// Per-entry catch: a failure on one entry is logged and the loop continues
						// with the next.
						this.utils.WriteToFile(string.Format(StringDecoder.Decode(1127253085 ^ 1126689389), this, ex2.Message));
					}
				}
			}
			catch (Exception ex3)
			{
				// The outer catch covers failures outside the per-entry handling, such as
				// enumerating the section list itself.
				this.utils.WriteToFile(string.Format(StringDecoder.Decode(-1652645055 << 1 ^ 988424200), this, ex3.Message));
			}
		}

		/// <summary>
		/// Opens a fixed HKLM key for writing and checks every subkey for a value whose lowercased
		/// name matches a decoded name. Each hit becomes a Quarantine entry in the
		/// Execution_Debugger section. Any exception, including a null key when it is missing, is
		/// swallowed without logging.
		/// </summary>
		public void ScanDebuggerEntries()
		{
			try
			{
				// The context carries the opened key, the owning scanner and the latest found
				// entry into the per-subkey callbacks.
				RegistrySettingsScanner.SubKeyScanContext context = new RegistrySettingsScanner.SubKeyScanContext();
				context.owner = this;
				context.foundDetails = null;
				context.subKey = Registry.LocalMachine.OpenSubKey(StringDecoder.Decode(1170375017 + -1362059181 ^ -192655502), true);
				// Subkey names are copied to a list first, so the callbacks run over a fixed
				// snapshot.
				List<string> list = new List<string>(context.subKey.GetSubKeyNames().ToList<string>());
				list.ForEach(new Action<string>(context.ScanSubKey));
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Deletes every value under the hive and subKeyPath whose name matches valueName
		/// case-insensitively. A missing key does nothing, and exceptions are swallowed without
		/// logging.
		/// </summary>
		public void DeleteRegistryValue(string rootKey, string subKeyPath, string valueName)
		{
			RegistrySettingsScanner.ValueNameContext nameContext = new RegistrySettingsScanner.ValueNameContext();
			nameContext.valueName = valueName;
			try
			{
				RegistrySettingsScanner.ValueDeleteContext deleteContext = new RegistrySettingsScanner.ValueDeleteContext();
				deleteContext.nameContext = nameContext;
				RegistryKey registryKey = this.registryDetails.GetRegistryHive(rootKey);
				deleteContext.targetKey = registryKey.OpenSubKey(subKeyPath, true);
				if (deleteContext.targetKey != null)
				{
					// Value names are snapshotted before ForEach, so deleting values inside the
					// callback does not disturb the enumeration.
					List<string> list = new List<string>(deleteContext.targetKey.GetValueNames().ToList<string>());
					list.ForEach(new Action<string>(deleteContext.DeleteIfMatches));
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Returns false only when an exception escapes the per-entry handling, for example when
		/// lstOfSections is null. Quarantine entries are deleted whatever their section; other
		/// entries are rewritten only if their section's database name is in lstOfSections.
		/// </summary>
		public bool ApplyErrorFixes(List<string> lstOfSections)
		{
			try
			{
				// Both lists must be non-empty, so with an empty lstOfSections even Quarantine
				// entries are left untouched and the method returns true.
				if (lstOfSections.Count > 0 && ScanEngine.RegistryUtils.cRegistrySections.lstErrorRegDetails.Count > 0)
				{
					foreach (ScanEngine.RegistryUtils.cRegistryDetails cRegistryDetails in ScanEngine.RegistryUtils.cRegistrySections.lstErrorRegDetails)
					{
						try
						{
							if (cRegistryDetails.Action == ScanEngine.Core.cEnums.eActionType.Quarantine)
							{
								this.DeleteRegistryValue(cRegistryDetails.RootKey, cRegistryDetails.RegKey, cRegistryDetails.RegValueName);
							}
							else if (lstOfSections.Contains(ScanEngine.Core.EnumUtils.DBGeneralValueOf(cRegistryDetails.Section)))
							{
								this.WriteRegistryValue(cRegistryDetails.RootKey, cRegistryDetails.RegKey, cRegistryDetails.RegValueName, cRegistryDetails.RegDefaultValueData);
							}
						}
						catch (Exception ex)
						{
							this.utils.WriteToFile(string.Format(StringDecoder.Decode(-1963002285 ^ -1964402377), this, ex.Message));
						}
					}
				}
			}
			catch (Exception ex2)
			{
				this.utils.WriteToFile(string.Format(StringDecoder.Decode(1477715645 << 5 ^ 43235524), this, ex2.Message));
				return false;
			}
			return true;
		}

		/// <summary>
		/// Opens the key for writing, or creates it under the hive if it is missing, and stores
		/// valueData as a DWord. valueData must convert to a 32-bit integer or SetValue throws, and
		/// the failure is only logged.
		/// </summary>
		public void WriteRegistryValue(string rootKey, string subKeyPath, string valueName, object valueData)
		{
			try
			{
				RegistryKey registryHive = this.registryDetails.GetRegistryHive(rootKey);
				RegistryKey registryKey = registryHive.OpenSubKey(subKeyPath, true);
				if (registryKey == null)
				{
					RegistryKey registryKey2 = registryHive.CreateSubKey(subKeyPath);
					registryKey2.SetValue(valueName, valueData, RegistryValueKind.DWord);
				}
				else
				{
					registryKey.SetValue(valueName, valueData, RegistryValueKind.DWord);
				}
			}
			catch (Exception ex)
			{
				this.utils.WriteToFile(string.Format(StringDecoder.Decode(-1131366039 ^ -1131948325), this, ex.Message));
			}
		}

		/// <summary>
		/// Writes one of two fixed settings through WriteRegistryValue depending on enabled; the
		/// root, path, name and data all come from decoded strings.
		/// </summary>
		public void ApplyFeatureFlag(bool enabled)
		{
			try
			{
				if (enabled)
				{
					this.WriteRegistryValue(StringDecoder.Decode(717369294 ^ 717368194), StringDecoder.Decode(-405841897 ^ -405264367), StringDecoder.Decode(83125398 ^ 81990890), StringDecoder.Decode(-1127013717 ^ -1127011871));
					return;
				}
				this.WriteRegistryValue(StringDecoder.Decode(-1876581322 ^ -1876582278), StringDecoder.Decode(-2100413081 ^ -2099688095), StringDecoder.Decode(2003660506 >> 5 ^ 61610762), StringDecoder.Decode(-1963002285 ^ -1964367919));
			}
			catch (Exception ex)
			{
				this.utils.WriteToFile(string.Format(StringDecoder.Decode(613554860 ^ 612723262), this, ex.Message));
			}
		}

		/// <summary>
		/// Subscriber signature: whether the section is checked, plus its area and hives strings.
		/// </summary>
		public delegate void SectionStateHandler(bool bChecked, string sRegArea, string sRegHives);

		/// <summary>
		/// Found-handler signature: a count, always 1 at the call sites here, and the entry by ref.
		/// </summary>
		public delegate void RegistryFoundHandler(int nWinSettingsFound, ref ScanEngine.RegistryUtils.cRegistryDetails oRegistryFound);

		/// <summary>
		/// Closure state for ScanDebuggerEntries: subKey is the opened parent key, owner is the
		/// scanner whose registryFound is raised, and foundDetails is the most recent hit.
		/// </summary>
		private sealed class SubKeyScanContext
		{
			public SubKeyScanContext()
			{
			}

			/// <summary>
			/// Opens one child key for writing and runs CheckDebuggerValue over a snapshot of its
			/// value names. A failure, such as a child key that cannot be opened, is swallowed so
			/// the remaining children are still scanned.
			/// </summary>
			internal void ScanSubKey(string sKey)
			{
				try
				{
					RegistrySettingsScanner.ValueScanContext context = new RegistrySettingsScanner.ValueScanContext();
					context.parent = this;
					context.valueKey = this.subKey.OpenSubKey(sKey, true);
					List<string> list = new List<string>(context.valueKey.GetValueNames().ToList<string>());
					list.ForEach(new Action<string>(context.CheckDebuggerValue));
				}
				catch (Exception)
				{
				}
			}

			public RegistryKey subKey;

			public ScanEngine.RegistryUtils.cRegistryDetails foundDetails;

			public RegistrySettingsScanner owner;
		}

		/// <summary>
		/// Per-child closure: valueKey is the opened child key, and parent gives access to the
		/// shared foundDetails and owner.
		/// </summary>
		private sealed class ValueScanContext
		{
			public ValueScanContext()
			{
			}

			/// <summary>
			/// On a name match, builds a new entry from the key's full path text: RootKey is the
			/// text before the first decoded separator and RegKey the text after it. No Contains
			/// check is made here, so each scan adds a fresh entry.
			/// </summary>
			internal void CheckDebuggerValue(string sExecusionDeb)
			{
				if (sExecusionDeb.ToLower().Equals(StringDecoder.Decode(~1853987048 ^ -1855566637)))
				{
					this.parent.foundDetails = new ScanEngine.RegistryUtils.cRegistryDetails();
					this.parent.foundDetails.Section = ScanEngine.Core.cEnums.eWindowsSettingSection.Execution_Debugger;
					this.parent.foundDetails.RootKey = this.valueKey.ToString().Substring(0, this.valueKey.ToString().IndexOf(StringDecoder.Decode(-2066746325 ^ -2066750833)));
					this.parent.foundDetails.RegKey = this.valueKey.ToString().Substring(this.valueKey.ToString().IndexOf(StringDecoder.Decode(2003660506 >> 5 ^ 62619090)) + 1);
					this.parent.foundDetails.RegValueName = StringDecoder.Decode(1229277518 ^ 1230856842);
					// Empty default data together with the Quarantine action means ApplyErrorFixes
					// deletes this value instead of rewriting it.
					this.parent.foundDetails.RegDefaultValueData = "";
					this.parent.foundDetails.Action = ScanEngine.Core.cEnums.eActionType.Quarantine;
					ScanEngine.RegistryUtils.cRegistrySections.lstErrorRegDetails.Add(this.parent.foundDetails);
					if (this.parent.owner.registryFound != null)
					{
						ScanEngine.RegistryUtils.cRegistryDetails found = this.parent.foundDetails;
						this.parent.owner.registryFound(1, ref found);
					}
				}
			}

			public RegistryKey valueKey;

			public RegistrySettingsScanner.SubKeyScanContext parent;
		}

		/// <summary>
		/// Holds the value name that ValueDeleteContext matches against.
		/// </summary>
		private sealed class ValueNameContext
		{
			public ValueNameContext()
			{
			}

			public string valueName;
		}

		/// <summary>
		/// Closure for DeleteRegistryValue: targetKey is the opened key, and nameContext holds the
		/// name to match.
		/// </summary>
		private sealed class ValueDeleteContext
		{
			public ValueDeleteContext()
			{
			}

			/// <summary>
			/// Compares lowercased names but deletes by the stored name x, so the call uses the
			/// name exactly as the key holds it.
			/// </summary>
			internal void DeleteIfMatches(string x)
			{
				if (x.ToLower().Equals(this.nameContext.valueName.ToLower()))
				{
					this.targetKey.DeleteValue(x);
				}
			}

			public RegistryKey targetKey;

			public RegistrySettingsScanner.ValueNameContext nameContext;
		}
	}
}
