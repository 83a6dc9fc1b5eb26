/*
 * Merges update data into the engine's stored data sets and moves rows between SQLite databases.
 * MergeSerializedData loads one stored collection through oSerializer, applies removals and then
 * additions, and writes it back. The container is a HashSet when cGlobal.LoadConfiguration is
 * BEST_APPLICATION_PERFORMANCE and a List otherwise, and every branch repeats that test.
 * ImportTableData and MoveDeletedData read rows from a source database and write them to, or
 * delete them from, the per-type database; when a stored file for that type exists, they also
 * collect the values into the caller's collection. SerializeAllDatabases rebuilds the stored files
 * from the databases and drops the in-memory lookup sets, and the Raise methods share one
 * cProgressArgs instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using ScanEngine.Core;
using ScanEngine.Data;
using ScanEngine.Utils;

namespace ScanEngine.Updator
{
	public partial class cUpdator
	{
		/// <summary>
		/// Returns true when there is nothing to merge or the merged set has been written back.
		/// Returns false when deserialization fails or an exception is caught. Both ref collections
		/// are only read here, never reassigned.
		/// </summary>
		internal bool MergeSerializedData<T>(cEnums.eDbType dbType, ref ICollection<T> removedItems,
			ref ICollection<T> addedItems, bool option)
		{
			bool result = false;
			try
			{
				// When both sets are empty this reports success without loading or rewriting the
				// stored file.
				if (removedItems.Count <= 0 && addedItems.Count <= 0)
				{
					result = true;
				}
				else
				{
					ICollection<T> current = null;
					// The container chosen here must match the casts below; a mismatch throws
					// InvalidCastException, which the catch turns into false.
					current = ((!cGlobal.LoadConfiguration.Equals(cEnums.eLoadConfiguration.BEST_APPLICATION_PERFORMANCE))
						? ((ICollection<T>)new List<T>())
						: ((ICollection<T>)new HashSet<T>()));
					// If DeserializeData returns false, result stays false and nothing is written.
					if (oSerializer.DeserializeData<T>(ref current, dbType, false))
					{
						if (removedItems.Count > 0)
						{
							// Removals run before additions, so an item present in both sets ends
							// up in the stored set.
							if (cGlobal.LoadConfiguration.Equals(cEnums.eLoadConfiguration.BEST_APPLICATION_PERFORMANCE))
							{
								((HashSet<T>)(object)current).ExceptWith((IEnumerable<T>)removedItems);
							}
							else
							{
								List<T> list = (List<T>)(object)current;
								// BinarySearch needs a sorted list, and both use the default
								// comparer, so T must be comparable in this mode. Each removed
								// item deletes at most one entry: [5,3,5] sorts to [3,5,5], and
								// removing 5 leaves [3,5].
								list.Sort();
								// In list mode removedItems is cast to List<T>, so it must
								// actually be a List.
								foreach (T item in (List<T>)(object)removedItems)
								{
									// BinarySearch returns a negative value when the item is
									// absent, so num > -1 means a match at index num.
									int num = list.BinarySearch(item);
									if (num > -1)
									{
										list.RemoveAt(num);
									}
								}
							}
						}
						if (addedItems.Count > 0)
						{
							if (cGlobal.LoadConfiguration.Equals(cEnums.eLoadConfiguration.BEST_APPLICATION_PERFORMANCE))
							{
								((HashSet<T>)(object)current).UnionWith((IEnumerable<T>)addedItems);
							}
							else
							{
								((List<T>)(object)current).AddRange((IEnumerable<T>)addedItems);
								// AddRange can create duplicates, and RemoveDuplicates keeps the
								// first occurrence. For example, [3,5] plus [5,7] gives [3,5,5,7]
								// and then [3,5,7]; the appended items are not sorted.
								current = RemoveDuplicates((List<T>)(object)current);
							}
						}
						oSerializer.SerializeData<T>(ref current, dbType);
						current.Clear();
						current = null;
						// Clearing, dropping the reference and forcing a full generation-2
						// collection release the merged set right after it is saved.
						GC.Collect(2, GCCollectionMode.Forced);
						result = true;
					}
				}
			}
			catch (Exception ex)
			{
				// The exception text is logged and the merge reports failure.
				oUtils.WriteToFile(string.Format(StringDecoder.Decode(-519730429 << 5 ^ 547864130),
					ex.Message));
				result = false;
			}

			return result;
		}

		/// <summary>
		/// Removes duplicates while keeping order, using the Dictionary keys as a set under T's
		/// default equality. A null item of a reference type makes the Dictionary throw
		/// ArgumentNullException.
		/// </summary>
		internal List<T> RemoveDuplicates<T>(List<T> items)
		{
			List<T> list = new List<T>(items.Count);
			Dictionary<T, object> dictionary = new Dictionary<T, object>();
			foreach (T item in items)
			{
				if (!dictionary.ContainsKey(item))
				{
					list.Add(item);
					dictionary.Add(item, null);
				}
			}

			return list;
		}

		/// <summary>
		/// Raises a progress event that carries only a message: empty scan item and zero counts.
		/// </summary>
		internal void RaiseUpdateMessage(string message, bool printOnNewLine)
		{
			RaiseUpdateProgress(message, string.Empty, 0, 0, printOnNewLine);
		}

		/// <summary>
		/// Does nothing unless a handler is attached and _RaiseEvents is set. The single
		/// oUpdateProgressClass is overwritten on each call, so a handler that keeps the object
		/// sees its values change on the next event. Handler exceptions are logged, not rethrown.
		/// </summary>
		internal void RaiseUpdateProgress(string message, string scanItem, int maxCount, int progress, bool printOnNewLine)
		{
			try
			{
				if (UpdateProgressEvent != null && _RaiseEvents)
				{
					if (oUpdateProgressClass == null)
					{
						oUpdateProgressClass = new cProgressArgs();
					}

					oUpdateProgressClass.CustomMessage = message;
					oUpdateProgressClass.PrintOnNewLine = printOnNewLine;
					oUpdateProgressClass.MaxCount = maxCount;
					oUpdateProgressClass.Progress = progress;
					oUpdateProgressClass.ScanItem = scanItem;
					oUpdateProgressClass.StartTime = DateTime.Now;
					UpdateProgressEvent(oUpdateProgressClass);
				}
			}
			catch (Exception ex)
			{
				oUtils.WriteToFile(StringDecoder.Decode(1311872188 ^ 1311197932) +
				                   ex.Message);
			}
		}

		/// <summary>
		/// Fills the shared arguments like RaiseUpdateProgress and also passes printOnNewLine as a
		/// second argument. There is no catch here, so handler exceptions reach the caller.
		/// </summary>
		internal void RaiseTotalInitialized(string message, string scanItem, int maxCount, int progress, bool printOnNewLine)
		{
			if (UpdateTotalInitializedEvent != null && _RaiseEvents)
			{
				if (oUpdateProgressClass == null)
				{
					oUpdateProgressClass = new cProgressArgs();
				}

				oUpdateProgressClass.CustomMessage = message;
				oUpdateProgressClass.PrintOnNewLine = printOnNewLine;
				oUpdateProgressClass.MaxCount = maxCount;
				oUpdateProgressClass.Progress = progress;
				oUpdateProgressClass.ScanItem = scanItem;
				oUpdateProgressClass.StartTime = DateTime.Now;
				UpdateTotalInitializedEvent(oUpdateProgressClass, printOnNewLine);
			}
		}

		/// <summary>
		/// Same as RaiseUpdateProgress but raises the total-progress event, and handler exceptions
		/// are not caught.
		/// </summary>
		internal void RaiseTotalProgress(string message, string scanItem, int maxCount, int progress, bool printOnNewLine)
		{
			if (UpdateTotalProgressEvent != null && _RaiseEvents)
			{
				if (oUpdateProgressClass == null)
				{
					oUpdateProgressClass = new cProgressArgs();
				}

				oUpdateProgressClass.CustomMessage = message;
				oUpdateProgressClass.PrintOnNewLine = printOnNewLine;
				oUpdateProgressClass.MaxCount = maxCount;
				oUpdateProgressClass.Progress = progress;
				oUpdateProgressClass.ScanItem = scanItem;
				oUpdateProgressClass.StartTime = DateTime.Now;
				UpdateTotalProgressEvent(oUpdateProgressClass);
			}
		}

		/// <summary>
		/// Returns false when the disk check fails or an exception is caught, and true otherwise.
		/// </summary>
		internal bool SerializeAllDatabases()
		{
			bool result = true;
			try
			{
				// When the disk check fails, the finished event gets a resource message and
				// nothing is serialized or cleared.
				if (!cWin32APIs.IsMinDiskAvalaible(200ul))
				{
					if (UpdateFinishedEvent != null)
					{
						UpdateFinishedEvent(
							cResourceManager.LoadString(StringDecoder.Decode(872769242 ^
							                                                                        873707618)), true,
							false);
					}

					result = false;
				}
				else
				{
					DirectoryInfo directoryInfo = new DirectoryInfo(cGlobal.SPYWARE_PARAMETERS_SQL_LOCAL_FOLDER);
					// Files in the local SQL folder that match the decoded pattern are deleted
					// before the rebuild. A file that cannot be deleted is logged and the loop
					// goes on to the next one.
					if (directoryInfo.GetFiles(
						    StringDecoder.Decode(738548383 ^ 739477227))
					    .Length > 0)
					{
						FileInfo[] files = directoryInfo.GetFiles(
							StringDecoder.Decode(unchecked(-(-610458122)) ^
							                                                      611583614));
						foreach (FileInfo fileInfo in files)
						{
							try
							{
								fileInfo.Delete();
							}
							catch (Exception ex)
							{
								oUtils.WriteToFile(string.Format(
									StringDecoder.Decode(1326395928 ^ 1327099126),
									ex.Message));
							}
						}
					}

					if (UpdateInstallStatusEvent != null)
					{
						UpdateInstallStatusEvent(string.Format(
							cResourceManager.LoadString(StringDecoder.Decode(
								-1057532355 ^ -1058914371))), false);
					}

					// Each type's stored file is rebuilt from its database table before the sets
					// are cleared below.
					oSerializer.SerializeDataFromDB<string>(cEnums.eDbType.Cookies);
					oSerializer.SerializeDataFromDB<ulong>(cEnums.eDbType.FilePaths);
					oSerializer.SerializeDataFromDB<ulong>(cEnums.eDbType.FileSignature);
					oSerializer.SerializeDataFromDB<ulong>(cEnums.eDbType.Folders);
					oSerializer.SerializeDataFromDB<ulong>(cEnums.eDbType.Md5);
					oSerializer.SerializeDataFromDB<string>(cEnums.eDbType.Registry);
					oSerializer.SerializeDataFromDB<ulong>(cEnums.eDbType.DigSign);
					oSerializer.SerializeDataFromDB<ulong>(cEnums.eDbType.SetupSign);
					oSerializer.SerializeDataFromDB<string>(cEnums.eDbType.StrSetupSign);
					oSerializer.SerializeDataFromDB<string>(cEnums.eDbType.FilePathFIX);
					if (UpdateInstallStatusEvent != null)
					{
						UpdateInstallStatusEvent(string.Format(
							cResourceManager.LoadString(StringDecoder.Decode(
								298707783 >> 3 ^ 36492520))), false);
					}

					// The null checks let this run even when a set was never loaded.
					if (_ldicFileTypesMeta != null)
					{
						_ldicFileTypesMeta.Clear();
					}

					if (_ldicGeneralKeys != null)
					{
						_ldicGeneralKeys.Clear();
					}

					if (_ldicRespKeys != null)
					{
						_ldicRespKeys.Clear();
					}

					if (_ldicRespKeysMeta != null)
					{
						_ldicRespKeysMeta.Clear();
					}

					if (_ldicFileTypes != null)
					{
						_ldicFileTypes.Clear();
					}

					if (_ldicGeneralMD5Keys != null)
					{
						_ldicGeneralMD5Keys.Clear();
					}

					if (_ldicFileTypesPriv != null)
					{
						_ldicFileTypesPriv.Clear();
					}

					if (_ldicRespKeysPriv != null)
					{
						_ldicRespKeysPriv.Clear();
					}

					if (_ldicFileTypesMetaPriv != null)
					{
						_ldicFileTypesMetaPriv.Clear();
					}

					if (_ldicFileTypesMetaExtra != null)
					{
						_ldicFileTypesMetaExtra.Clear();
					}

					if (_ldicGeneralKeysExtra != null)
					{
						_ldicGeneralKeysExtra.Clear();
					}

					if (_ldicRespKeysExtra != null)
					{
						_ldicRespKeysExtra.Clear();
					}

					if (_ldicRespKeysMetaExtra != null)
					{
						_ldicRespKeysMetaExtra.Clear();
					}

					if (_ldicFileTypesExtra != null)
					{
						_ldicFileTypesExtra.Clear();
					}

					if (_ldicGeneralMD5KeysExtra != null)
					{
						_ldicGeneralMD5KeysExtra.Clear();
					}

					if (_ldicGeneralKeysPriv != null)
					{
						_ldicGeneralKeysPriv.Clear();
					}

					if (_ldicGeneralMD5KeysPriv != null)
					{
						_ldicGeneralMD5KeysPriv.Clear();
					}

					if (_ldicRespKeysMetaPriv != null)
					{
						_ldicRespKeysMetaPriv.Clear();
					}

					// Every set cleared above is also set to null, so the GC.Collect below can
					// reclaim them. Later code must rebuild any set it uses.
					this._ldicFileTypesMetaPriv = (_ldicFileTypesMeta = (_ldicRespKeysMeta = (this._ldicFileTypesMetaExtra = (this._ldicRespKeysMetaExtra = null))));
					this._ldicGeneralKeys = (_ldicRespKeys = (_ldicGeneralMD5Keys = null));
					this._ldicFileTypes = null;
					_ldicRespKeysPriv = (_ldicFileTypesPriv = null);
					_ldicRespKeysMetaPriv = null;
					_ldicGeneralKeysExtra = (_ldicGeneralMD5KeysExtra = (_ldicFileTypesExtra = (_ldicRespKeysExtra = null)));
					_ldicGeneralMD5KeysPriv = (_ldicGeneralKeysPriv = null);
					GC.Collect();
				}
				
			}
			catch (Exception ex)
			{
				// Any exception during the disk check, folder cleanup or serialization is logged,
				// and the method returns false.
				oUtils.WriteToFile(StringDecoder.Decode(unchecked(1286565217 -
				                                                                          -693399553) ^
				                                                                       1981088376) +
				                   ex.Message);
				result = false;
			}

			return result;
		}

		/// <summary>
		/// Runs selectQuery against the source database and appends each result row to tableName in
		/// targetDbFile inside one transaction. Columns are copied by position, so the query's
		/// column order must match the target table.
		/// </summary>
		internal void CopyTableData(string selectQuery, string tableName, string targetDbFile, string sourcePath, string sourceDbFile)
		{
			cSQliteFunction cSQliteFunction = new cSQliteFunction();
			cSQliteFunction.CreateConnection(sourcePath, sourceDbFile, false, false);
			DataSet dataSet = null;
			SQLiteConnection sQLiteConnection =
				new SQLiteConnection(cSQliteFunction.CreateConnectionString(targetDbFile, false, false));
			sQLiteConnection.Open();
			using (SQLiteTransaction sQLiteTransaction = sQLiteConnection.BeginTransaction())
			{
				try
				{
					// Loading the target table into dataSet gives the adapter the table's schema,
					// so new rows can be built with NewRow.
					SQLiteCommand selectCommand = new SQLiteCommand(
						StringDecoder.Decode(-79101228 ^ -77603436) + tableName +
						StringDecoder.Decode(unchecked(-(-446253823)) ^ 445641819),
						sQLiteConnection);
					SQLiteDataAdapter sQLiteDataAdapter = new SQLiteDataAdapter(selectCommand);
					// Creating the builder attaches it to the adapter, which lets Update generate
					// INSERT statements for the added rows.
					new SQLiteCommandBuilder(sQLiteDataAdapter);
					dataSet = new DataSet();
					sQLiteDataAdapter.Fill(dataSet);
					DataSet dataSet2 = cSQliteFunction.SelectData(selectQuery);
					for (int i = 0; i < dataSet2.Tables[0].Rows.Count; i++)
					{
						try
						{
							DataRow dataRow = dataSet.Tables[0].NewRow();
							// The loop runs over the target's column count; if the query returns
							// fewer columns, the row indexer throws and the row is logged.
							for (int j = 0; j < dataSet.Tables[0].Columns.Count; j++)
							{
								dataRow[j] = dataSet2.Tables[0].Rows[i][j];
							}

							dataSet.Tables[0].Rows.Add(dataRow);
						}
						catch (Exception ex3)
						{
							oUtils.WriteToFile(
								StringDecoder.Decode(653430021 ^
								                                                       652497525) + ex3.Message);
							sQLiteTransaction.Rollback();
						}
					}

					// Update writes only rows in the Added state; rows loaded by Fill are
					// unchanged and are not written again.
					sQLiteDataAdapter.Update(dataSet.Tables[0]);
					sQLiteTransaction.Commit();
					dataSet2.Clear();
					dataSet2.Dispose();
				}
				catch (Exception ex2)
				{
					oUtils.WriteToFile(
						StringDecoder.Decode(677268302 ^ 675845182) + ex2.Message);
					sQLiteTransaction.Rollback();
				}
				finally
				{
					// The target connection is closed here whether the copy succeeded or failed.
					sQLiteConnection.Close();
					dataSet.Clear();
					dataSet.Dispose();
				}
			}
		}

		/// <summary>
		/// Checks for a file named after the enum value plus a decoded suffix in the local SQL
		/// folder. Callers use this to decide whether to collect values for a later merge.
		/// </summary>
		internal bool IsSerializedFileAvailable(cEnums.eDbType dbType)
		{
			return File.Exists(Path.Combine(cGlobal.SPYWARE_PARAMETERS_SQL_LOCAL_FOLDER,
				dbType + StringDecoder.Decode(unchecked(-1906651211 +
				                                                                    -890961319) ^
				                                                         1495862674)));
		}

		/// <summary>
		/// Copies the first two columns of each selectQuery row into the table named after dbType
		/// in that type's database file. When a stored file exists, it also adds column 1 to items.
		/// If the query returns no rows, the target database is never opened.
		/// </summary>
		internal void ImportTableData<T>(string selectQuery, cEnums.eDbType dbType, string sourcePath, string sourceDbFile,
			ref System.Collections.Generic.ICollection<T> items)
		{
			bool flag = IsSerializedFileAvailable(dbType);
			cSQliteFunction cSQliteFunction = new cSQliteFunction();
			cSQliteFunction.CreateConnection(sourcePath, sourceDbFile, false, false);
			DataSet dataSet = cSQliteFunction.SelectData(selectQuery);
			if (dataSet.Tables[0].Rows.Count > 0)
			{
				SQLiteConnection sQLiteConnection =
					new SQLiteConnection(
						cSQliteFunction.CreateConnectionString(EnumUtils.DBFileNameValueOf(dbType), false, false));
				sQLiteConnection.Open();
				using (SQLiteTransaction sQLiteTransaction = sQLiteConnection.BeginTransaction())
				{
					try
					{
						DataSet dataSet2 = null;
						SQLiteCommand selectCommand =
							new SQLiteCommand(
								StringDecoder.Decode(-127240286 ^ -1337050385 ^
								                                                       1211273957) +
								dbType + StringDecoder.Decode(
									-1057532355 ^ -1058936679), sQLiteConnection);
						SQLiteDataAdapter sQLiteDataAdapter = new SQLiteDataAdapter(selectCommand);
						SQLiteCommandBuilder sQLiteCommandBuilder = new SQLiteCommandBuilder(sQLiteDataAdapter);
						dataSet2 = new DataSet();
						sQLiteDataAdapter.Fill(dataSet2);
						// A null items is created with the same container rule as
						// MergeSerializedData, so the caller gets back a usable collection.
						if (items == null)
						{
							if (cGlobal.LoadConfiguration.Equals(cEnums.eLoadConfiguration.BEST_APPLICATION_PERFORMANCE))
							{
								items = new HashSet<T>();
							}
							else
							{
								// The list is presized to the number of source rows.
								items = new List<T>(dataSet.Tables[0].Rows.Count);
							}
						}

						int i = 0;
						while (i < dataSet.Tables[0].Rows.Count)
						{
							try
							{
								DataRow dataRow = dataSet2.Tables[0].NewRow();
								dataRow[0] = dataSet.Tables[0].Rows[i][0];
								dataRow[1] = dataSet.Tables[0].Rows[i][1];
								dataSet2.Tables[0].Rows.Add(dataRow);
								if (flag)
								{
									if (typeof(T) != typeof(ulong))
									{
										// Non-ulong values are stored as the result of
										// oUtils.EncryptString on the column text.
										items.Add((T)Convert.ChangeType(
											oUtils.EncryptString(dataSet.Tables[0].Rows[i][1].ToString()),
											typeof(T)));
									}
									else
									{
										// ToInt64 followed by a ulong cast wraps negative values:
										// -1 becomes 18446744073709551615.
										items.Add((T)Convert.ChangeType(
											(ulong)Convert.ToInt64(dataSet.Tables[0].Rows[i][1]),
											typeof(T)));
									}
								}
							}
							catch (Exception ex3)
							{
								oUtils.WriteToFile(
									StringDecoder.Decode(-922477473 >> 1 ^
									                                                       -460008985) +
									ex3.Message);
								// The first failing row rolls back and ends the loop. Values
								// already added to items stay there.
								sQLiteTransaction.Rollback();
								break;
							}

							int num = i + 1;
							i = num;
						}

						sQLiteDataAdapter.Update(dataSet2.Tables[0]);
						sQLiteTransaction.Commit();
						// The adapter, command and builder are disposed only on the success path.
						sQLiteDataAdapter.Dispose();
						selectCommand.Dispose();
						sQLiteCommandBuilder.Dispose();
						dataSet2.Clear();
						dataSet2.Dispose();
					}
					catch (Exception ex2)
					{
						oUtils.WriteToFile(
							StringDecoder.Decode(288604127 ^ 287662103) +
							ex2.Message);
						sQLiteTransaction.Rollback();
					}
					finally
					{
						sQLiteConnection.Close();
						dataSet.Clear();
						dataSet.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Runs one delete statement on targetDbFile, built from the full source file path, table
		/// name, column name and value in that order. Errors are logged, not thrown.
		/// </summary>
		internal void DeleteAttachedData(string value, string tableName, string columnName, string targetDbFile,
			string sourcePath, string sourceDbFile)
		{
			try
			{
				new cSQliteFunction().CreateConnection(sourcePath, sourceDbFile, false, false);
				cSQliteFunction cSQliteFunction = new cSQliteFunction();
				cSQliteFunction.CreateConnection(targetDbFile, false, false);
				cSQliteFunction.deleteData(string.Format(
					StringDecoder.Decode(-1350134781 << 5 ^ -255565922),
					Path.Combine(sourcePath, sourceDbFile), tableName, columnName, value));
			}
			catch (Exception ex)
			{
				oUtils.WriteToFile(
					StringDecoder.Decode(-519730429 << 5 ^ 547848370) +
					ex.Message);
			}
		}

		/// <summary>
		/// Reads the first column of each selectQuery row from the source. When a stored file
		/// exists, it converts each value into items as ImportTableData does. It then runs a delete
		/// on that type's database, built from the source path, the dbType name and columnName.
		/// </summary>
		internal void MoveDeletedData<T>(string selectQuery, cEnums.eDbType dbType, string columnName, string sourcePath,
			string sourceDbFile, ref System.Collections.Generic.ICollection<T> items)
		{
			try
			{
				bool flag = IsSerializedFileAvailable(dbType);
				cSQliteFunction cSQliteFunction = new cSQliteFunction();
				cSQliteFunction.CreateConnection(sourcePath, sourceDbFile, false, false);
				SQLiteDataReader sQLiteDataReader = cSQliteFunction.SelectDataReader(selectQuery);
				if (sQLiteDataReader.HasRows)
				{
					// Unlike ImportTableData, items is not created here, so it must be non-null
					// when the stored file exists and the query has rows.
					if (flag)
					{
						while (sQLiteDataReader.Read())
						{
							if (typeof(T) != typeof(ulong))
							{
								items.Add((T)Convert.ChangeType(
									oUtils.EncryptString(sQLiteDataReader.GetString(0)), typeof(T)));
							}
							else
							{
								// GetInt64 followed by a ulong cast wraps negative values the same
								// way as in ImportTableData.
								items.Add((T)Convert.ChangeType(
									(ulong)sQLiteDataReader.GetInt64(0), typeof(T)));
							}
						}
					}

					// The source connection is closed before the per-type database is opened for
					// the delete.
					cSQliteFunction.DatabaseConnection.Close();
					cSQliteFunction cSQliteFunction2 = new cSQliteFunction();
					cSQliteFunction2.CreateConnection(EnumUtils.DBFileNameValueOf(dbType), false, false);
					cSQliteFunction2.deleteData(string.Format(
						StringDecoder.Decode(1082092156 ^ 1080658562),
						Path.Combine(sourcePath, sourceDbFile), dbType, columnName));
				}
				else
				{
					// With no rows, the source connection is closed and no delete runs.
					cSQliteFunction.DatabaseConnection.Close();
				}
			}
			catch (Exception ex)
			{
				// Any failure in reading or deleting is logged, and items keeps the values added
				// before it.
				oUtils.WriteToFile(
					StringDecoder.Decode(711120845 ^ 712259103) +
					ex.Message);
			}
		}
	}
}
