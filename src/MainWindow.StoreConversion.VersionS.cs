/*
 * Converts a list of mailbox source files into Outlook PST stores through Aspose.Email, rebuilding
 * each file's directory path as a folder tree inside the store. ConvertMailboxes writes into one
 * PST at the chosen output path, or, when desktopCheckBox is checked, creates an output directory
 * and splits files across several PSTs keyed by a store name cut out of each source path. For each
 * file it picks or creates the target folder, then hands the path, a per-directory file index and
 * that folder to ReadFolderStructure. The form fields strSourceDirectory, currentMboxDirectory and
 * cancelRequested carry state between iterations and the UI. ConvertExtension separately maps
 * folder names between a per-mode string set and one shared canonical set, chosen by
 * conversionMode.
 */
using App.Strings;
using Aspose.Email.Storage.Pst;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EMLConverterWizard
{
	public partial class MainWindow : System.Windows.Forms.Form
	{
		/// <summary>
		/// Runs two passes over the same nine-entry table for the current conversionMode. The first
		/// pass replaces the whole of folderName, not just its ending, with the canonical entry
		/// when it ends with that mode's entry; the second pass maps a name ending in a canonical
		/// entry back to the mode's entry and returns it. A mode-specific name therefore comes back
		/// normalised through the ref argument and also returned. Names that match nothing leave
		/// folderName unchanged and return an empty string.
		/// </summary>
		private string ConvertExtension(ref string folderName)
		{
			// Stays empty when conversionMode is outside 1 to 8 or no entry matches, so callers
			// must handle an empty result.
			string localized = System.String.Empty;
			// Each mode branch pairs its own nine entries with the same canonical entries (570,
			// 527, 571, 572, 573, 575, 574, 577, 576) in the same order.
			if (conversionMode == 1)
			{
				// The suffix test is case-sensitive and stops at the first match, so the order of
				// the tests decides the result when one entry is a suffix of another.
				if (folderName.EndsWith(StringTable.GetString602()))
					folderName = StringTable.GetString570();
				else if (folderName.EndsWith(StringTable.GetString603()))
					folderName = StringTable.GetString527();
				else if (folderName.EndsWith(StringTable.GetString604()))
					folderName = StringTable.GetString571();
				else if (folderName.EndsWith(StringTable.GetString605()))
					folderName = StringTable.GetString572();
				else if (folderName.EndsWith(StringTable.GetString606()))
					folderName = StringTable.GetString573();
				else if (folderName.EndsWith(StringTable.GetString608()))
					folderName = StringTable.GetString575();
				else if (folderName.EndsWith(StringTable.GetString607()))
					folderName = StringTable.GetString574();
				else if (folderName.EndsWith(StringTable.GetString646()))
					folderName = StringTable.GetString577();
				else if (folderName.EndsWith(StringTable.GetString647()))
					folderName = StringTable.GetString576();
				
				// This pass lowercases the name before testing, so only the case-folded name is
				// compared with the canonical entries; entry 578 is accepted as an alternative to
				// 573 for the fifth pair.
				if (folderName.ToLower().EndsWith(StringTable.GetString570()))
					localized = StringTable.GetString602();
				else if (folderName.ToLower().EndsWith(StringTable.GetString527()))
					localized = StringTable.GetString603();
				else if (folderName.ToLower().EndsWith(StringTable.GetString571()))
					localized = StringTable.GetString604();
				else if (folderName.ToLower().EndsWith(StringTable.GetString572()))
					localized = StringTable.GetString605();
				else if (folderName.ToLower().EndsWith(StringTable.GetString573()) || folderName.ToLower().EndsWith(StringTable.GetString578()))
					localized = StringTable.GetString606();
				else if (folderName.ToLower().EndsWith(StringTable.GetString575()))
					localized = StringTable.GetString608();
				else if (folderName.ToLower().EndsWith(StringTable.GetString574()))
					localized = StringTable.GetString607();
				else if (folderName.ToLower().EndsWith(StringTable.GetString577()))
					localized = StringTable.GetString646();
				else if (folderName.ToLower().EndsWith(StringTable.GetString576()))
					localized = StringTable.GetString647();
				
			}
			else if (conversionMode == 2)
			{
				// Mode 2 uses CachedString324 rather than a GetString entry for the sixth pair, in
				// both passes.
				if (folderName.EndsWith(StringTable.GetString609()))
					folderName = StringTable.GetString570();
				else if (folderName.EndsWith(StringTable.GetString610()))
					folderName = StringTable.GetString527();
				else if (folderName.EndsWith(StringTable.GetString611()))
					folderName = StringTable.GetString571();
				else if (folderName.EndsWith(StringTable.GetString612()))
					folderName = StringTable.GetString572();
				else if (folderName.EndsWith(StringTable.GetString648()))
					folderName = StringTable.GetString573();
				else if (folderName.EndsWith(StringTable.CachedString324()))
					folderName = StringTable.GetString575();
				else if (folderName.EndsWith(StringTable.GetString613()))
					folderName = StringTable.GetString574();
				else if (folderName.EndsWith(StringTable.GetString649()))
					folderName = StringTable.GetString577();
				else if (folderName.EndsWith(StringTable.GetString650()))
					folderName = StringTable.GetString576();
				
				// Mirrors the first pass of mode 2, so a name rewritten there to a canonical entry
				// always maps back to the entry it started from.
				if (folderName.ToLower().EndsWith(StringTable.GetString570()))
					localized = StringTable.GetString609();
				else if (folderName.ToLower().EndsWith(StringTable.GetString527()))
					localized = StringTable.GetString610();
				else if (folderName.ToLower().EndsWith(StringTable.GetString571()))
					localized = StringTable.GetString611();
				else if (folderName.ToLower().EndsWith(StringTable.GetString572()))
					localized = StringTable.GetString612();
				else if (folderName.ToLower().EndsWith(StringTable.GetString573()) || folderName.ToLower().EndsWith(StringTable.GetString578()))
					localized = StringTable.GetString648();
				else if (folderName.ToLower().EndsWith(StringTable.GetString575()))
					localized = StringTable.CachedString324();
				else if (folderName.ToLower().EndsWith(StringTable.GetString574()))
					localized = StringTable.GetString613();
				else if (folderName.ToLower().EndsWith(StringTable.GetString577()))
					localized = StringTable.GetString649();
				else if (folderName.ToLower().EndsWith(StringTable.GetString576()))
					localized = StringTable.GetString650();
				
			}
			else if (conversionMode == 3)
			{
				// Mode 3 reuses entry 618 for the seventh pair, which modes 5 and 6 also use.
				if (folderName.EndsWith(StringTable.GetString651()))
					folderName = StringTable.GetString570();
				else if (folderName.EndsWith(StringTable.GetString615()))
					folderName = StringTable.GetString527();
				else if (folderName.EndsWith(StringTable.GetString616()))
					folderName = StringTable.GetString571();
				else if (folderName.EndsWith(StringTable.GetString617()))
					folderName = StringTable.GetString572();
				else if (folderName.EndsWith(StringTable.GetString652()))
					folderName = StringTable.GetString573();
				else if (folderName.EndsWith(StringTable.GetString619()))
					folderName = StringTable.GetString575();
				else if (folderName.EndsWith(StringTable.GetString618()))
					folderName = StringTable.GetString574();
				else if (folderName.EndsWith(StringTable.GetString653()))
					folderName = StringTable.GetString577();
				else if (folderName.EndsWith(StringTable.GetString654()))
					folderName = StringTable.GetString576();
				
				if (folderName.ToLower().EndsWith(StringTable.GetString570()))
					localized = StringTable.GetString651();
				else if (folderName.ToLower().EndsWith(StringTable.GetString527()))
					localized = StringTable.GetString615();
				else if (folderName.ToLower().EndsWith(StringTable.GetString571()))
					localized = StringTable.GetString616();
				else if (folderName.ToLower().EndsWith(StringTable.GetString572()))
					localized = StringTable.GetString617();
				else if (folderName.ToLower().EndsWith(StringTable.GetString573()) || folderName.ToLower().EndsWith(StringTable.GetString578()))
					localized = StringTable.GetString652();
				else if (folderName.ToLower().EndsWith(StringTable.GetString575()))
					localized = StringTable.GetString619();
				else if (folderName.ToLower().EndsWith(StringTable.GetString574()))
					localized = StringTable.GetString618();
				else if (folderName.ToLower().EndsWith(StringTable.GetString577()))
					localized = StringTable.GetString653();
				else if (folderName.ToLower().EndsWith(StringTable.GetString576()))
					localized = StringTable.GetString654();
				
			}
			else if (conversionMode == 4)
			{
				// Mode 4 shares entry 624 for the seventh pair with mode 7.
				if (folderName.EndsWith(StringTable.GetString620()))
					folderName = StringTable.GetString570();
				else if (folderName.EndsWith(StringTable.GetString621()))
					folderName = StringTable.GetString527();
				else if (folderName.EndsWith(StringTable.GetString622()))
					folderName = StringTable.GetString571();
				else if (folderName.EndsWith(StringTable.GetString623()))
					folderName = StringTable.GetString572();
				else if (folderName.EndsWith(StringTable.GetString655()))
					folderName = StringTable.GetString573();
				else if (folderName.EndsWith(StringTable.GetString625()))
					folderName = StringTable.GetString575();
				else if (folderName.EndsWith(StringTable.GetString624()))
					folderName = StringTable.GetString574();
				else if (folderName.EndsWith(StringTable.GetString656()))
					folderName = StringTable.GetString577();
				else if (folderName.EndsWith(StringTable.GetString657()))
					folderName = StringTable.GetString576();
				
				if (folderName.ToLower().EndsWith(StringTable.GetString570()))
					localized = StringTable.GetString620();
				else if (folderName.ToLower().EndsWith(StringTable.GetString527()))
					localized = StringTable.GetString621();
				else if (folderName.ToLower().EndsWith(StringTable.GetString571()))
					localized = StringTable.GetString622();
				else if (folderName.ToLower().EndsWith(StringTable.GetString572()))
					localized = StringTable.GetString623();
				else if (folderName.ToLower().EndsWith(StringTable.GetString573()) || folderName.ToLower().EndsWith(StringTable.GetString578()))
					localized = StringTable.GetString655();
				else if (folderName.ToLower().EndsWith(StringTable.GetString575()))
					localized = StringTable.GetString625();
				else if (folderName.ToLower().EndsWith(StringTable.GetString574()))
					localized = StringTable.GetString624();
				else if (folderName.ToLower().EndsWith(StringTable.GetString577()))
					localized = StringTable.GetString656();
				else if (folderName.ToLower().EndsWith(StringTable.GetString576()))
					localized = StringTable.GetString657();
				
			}
			else if (conversionMode == 5)
			{
				// Modes 5 and 6 both map the sixth and seventh canonical entries to 630 and 618,
				// so those two names come out the same in either mode.
				if (folderName.EndsWith(StringTable.GetString626()))
					folderName = StringTable.GetString570();
				else if (folderName.EndsWith(StringTable.GetString627()))
					folderName = StringTable.GetString527();
				else if (folderName.EndsWith(StringTable.GetString628()))
					folderName = StringTable.GetString571();
				else if (folderName.EndsWith(StringTable.GetString629()))
					folderName = StringTable.GetString572();
				else if (folderName.EndsWith(StringTable.GetString658()))
					folderName = StringTable.GetString573();
				else if (folderName.EndsWith(StringTable.GetString630()))
					folderName = StringTable.GetString575();
				else if (folderName.EndsWith(StringTable.GetString618()))
					folderName = StringTable.GetString574();
				else if (folderName.EndsWith(StringTable.GetString659()))
					folderName = StringTable.GetString577();
				else if (folderName.EndsWith(StringTable.GetString660()))
					folderName = StringTable.GetString576();
				
				if (folderName.ToLower().EndsWith(StringTable.GetString570()))
					localized = StringTable.GetString626();
				else if (folderName.ToLower().EndsWith(StringTable.GetString527()))
					localized = StringTable.GetString627();
				else if (folderName.ToLower().EndsWith(StringTable.GetString571()))
					localized = StringTable.GetString628();
				else if (folderName.ToLower().EndsWith(StringTable.GetString572()))
					localized = StringTable.GetString629();
				else if (folderName.ToLower().EndsWith(StringTable.GetString573()) || folderName.ToLower().EndsWith(StringTable.GetString578()))
					localized = StringTable.GetString658();
				else if (folderName.ToLower().EndsWith(StringTable.GetString575()))
					localized = StringTable.GetString630();
				else if (folderName.ToLower().EndsWith(StringTable.GetString574()))
					localized = StringTable.GetString618();
				else if (folderName.ToLower().EndsWith(StringTable.GetString577()))
					localized = StringTable.GetString659();
				else if (folderName.ToLower().EndsWith(StringTable.GetString576()))
					localized = StringTable.GetString660();
				
			}
			else if (conversionMode == 6)
			{
				// Same table layout as the other modes, with entries 631 to 634 and 661 to 663 for
				// the pairs unique to mode 6.
				if (folderName.EndsWith(StringTable.GetString631()))
					folderName = StringTable.GetString570();
				else if (folderName.EndsWith(StringTable.GetString632()))
					folderName = StringTable.GetString527();
				else if (folderName.EndsWith(StringTable.GetString633()))
					folderName = StringTable.GetString571();
				else if (folderName.EndsWith(StringTable.GetString634()))
					folderName = StringTable.GetString572();
				else if (folderName.EndsWith(StringTable.GetString661()))
					folderName = StringTable.GetString573();
				else if (folderName.EndsWith(StringTable.GetString630()))
					folderName = StringTable.GetString575();
				else if (folderName.EndsWith(StringTable.GetString618()))
					folderName = StringTable.GetString574();
				else if (folderName.EndsWith(StringTable.GetString662()))
					folderName = StringTable.GetString577();
				else if (folderName.EndsWith(StringTable.GetString663()))
					folderName = StringTable.GetString576();
				
				if (folderName.ToLower().EndsWith(StringTable.GetString570()))
					localized = StringTable.GetString631();
				else if (folderName.ToLower().EndsWith(StringTable.GetString527()))
					localized = StringTable.GetString632();
				else if (folderName.ToLower().EndsWith(StringTable.GetString571()))
					localized = StringTable.GetString633();
				else if (folderName.ToLower().EndsWith(StringTable.GetString572()))
					localized = StringTable.GetString634();
				else if (folderName.ToLower().EndsWith(StringTable.GetString573()) || folderName.ToLower().EndsWith(StringTable.GetString578()))
					localized = StringTable.GetString661();
				else if (folderName.ToLower().EndsWith(StringTable.GetString575()))
					localized = StringTable.GetString630();
				else if (folderName.ToLower().EndsWith(StringTable.GetString574()))
					localized = StringTable.GetString618();
				else if (folderName.ToLower().EndsWith(StringTable.GetString577()))
					localized = StringTable.GetString662();
				else if (folderName.ToLower().EndsWith(StringTable.GetString576()))
					localized = StringTable.GetString663();
				
			}
			else if (conversionMode == 7)
			{
				// Mode 7 uses entries 635 to 639 and 664 to 666, plus the shared 624.
				if (folderName.EndsWith(StringTable.GetString635()))
					folderName = StringTable.GetString570();
				else if (folderName.EndsWith(StringTable.GetString636()))
					folderName = StringTable.GetString527();
				else if (folderName.EndsWith(StringTable.GetString637()))
					folderName = StringTable.GetString571();
				else if (folderName.EndsWith(StringTable.GetString638()))
					folderName = StringTable.GetString572();
				else if (folderName.EndsWith(StringTable.GetString664()))
					folderName = StringTable.GetString573();
				else if (folderName.EndsWith(StringTable.GetString639()))
					folderName = StringTable.GetString575();
				else if (folderName.EndsWith(StringTable.GetString624()))
					folderName = StringTable.GetString574();
				else if (folderName.EndsWith(StringTable.GetString665()))
					folderName = StringTable.GetString577();
				else if (folderName.EndsWith(StringTable.GetString666()))
					folderName = StringTable.GetString576();
				
				if (folderName.ToLower().EndsWith(StringTable.GetString570()))
					localized = StringTable.GetString635();
				else if (folderName.ToLower().EndsWith(StringTable.GetString527()))
					localized = StringTable.GetString636();
				else if (folderName.ToLower().EndsWith(StringTable.GetString571()))
					localized = StringTable.GetString637();
				else if (folderName.ToLower().EndsWith(StringTable.GetString572()))
					localized = StringTable.GetString638();
				else if (folderName.ToLower().EndsWith(StringTable.GetString573()) || folderName.ToLower().EndsWith(StringTable.GetString578()))
					localized = StringTable.GetString664();
				else if (folderName.ToLower().EndsWith(StringTable.GetString575()))
					localized = StringTable.GetString639();
				else if (folderName.ToLower().EndsWith(StringTable.GetString574()))
					localized = StringTable.GetString624();
				else if (folderName.ToLower().EndsWith(StringTable.GetString577()))
					localized = StringTable.GetString665();
				else if (folderName.ToLower().EndsWith(StringTable.GetString576()))
					localized = StringTable.GetString666();
				
			}
			else if (conversionMode == 8)
			{
				// Mode 8 uses entries 640 to 645 and 667 to 669; none of its entries appear in
				// another mode.
				if (folderName.EndsWith(StringTable.GetString640()))
					folderName = StringTable.GetString570();
				else if (folderName.EndsWith(StringTable.GetString641()))
					folderName = StringTable.GetString527();
				else if (folderName.EndsWith(StringTable.GetString642()))
					folderName = StringTable.GetString571();
				else if (folderName.EndsWith(StringTable.GetString643()))
					folderName = StringTable.GetString572();
				else if (folderName.EndsWith(StringTable.GetString667()))
					folderName = StringTable.GetString573();
				else if (folderName.EndsWith(StringTable.GetString645()))
					folderName = StringTable.GetString575();
				else if (folderName.EndsWith(StringTable.GetString644()))
					folderName = StringTable.GetString574();
				else if (folderName.EndsWith(StringTable.GetString668()))
					folderName = StringTable.GetString577();
				else if (folderName.EndsWith(StringTable.GetString669()))
					folderName = StringTable.GetString576();
				
				if (folderName.ToLower().EndsWith(StringTable.GetString570()))
					localized = StringTable.GetString640();
				else if (folderName.ToLower().EndsWith(StringTable.GetString527()))
					localized = StringTable.GetString641();
				else if (folderName.ToLower().EndsWith(StringTable.GetString571()))
					localized = StringTable.GetString642();
				else if (folderName.ToLower().EndsWith(StringTable.GetString572()))
					localized = StringTable.GetString643();
				else if (folderName.ToLower().EndsWith(StringTable.GetString573()) || folderName.ToLower().EndsWith(StringTable.GetString578()))
					localized = StringTable.GetString667();
				else if (folderName.ToLower().EndsWith(StringTable.GetString575()))
					localized = StringTable.GetString645();
				else if (folderName.ToLower().EndsWith(StringTable.GetString574()))
					localized = StringTable.GetString644();
				else if (folderName.ToLower().EndsWith(StringTable.GetString577()))
					localized = StringTable.GetString668();
				else if (folderName.ToLower().EndsWith(StringTable.GetString576()))
					localized = StringTable.GetString669();
			}
			// Returns the mode-specific name found by the second pass; folderName has already been
			// updated through ref by the first pass.
			return localized;
		}
		/// <summary>
		/// Each source file is processed inside its own try, so a failure on one file is swallowed
		/// and the loop moves to the next; only setup and the final report run under the outer
		/// handler.
		/// </summary>
		private void ConvertMailboxes()
		{
			try
			{
				// Length of the source root prefix; the part of each file path after this offset
				// becomes its folder path inside the PST.
				int pathOffset = -1;
				string storeName = string.Empty;
				string currentStoreName = string.Empty;
				PersonalStorage personalStorage = null;
				// Without the desktop option every file goes into one PST created up front at the
				// output path, in Unicode format, with the save dialog file name as its display
				// name.
				if (!desktopCheckBox.Checked)
				{
					personalStorage = PersonalStorage.Create(outputPathTextBox.Text.Trim(), FileFormatVersion.Unicode);
					personalStorage.Store.ChangeDisplayName(saveDialog.FileName);
					pathOffset = strSourceDirectory.Length;
				}
				else
				{
					// With the desktop option the output path is a directory, and PSTs are created
					// inside it later as store names or folder names are found.
					DirectoryInfo directoryInfo = System.IO.Directory.CreateDirectory(outputPathTextBox.Text.Trim());
				}
				// Never changed in this method, so the store-splitting branch always runs whenever
				// the desktop option is checked.
				bool splitByStore = true;
				// Reset for each file; when true the file's folders are built under the PST root
				// instead of under a named predefined folder.
				bool useRootFolder = false;
				// Together with fileIndex, counts consecutive files from the same directory.
				string previousDirectory = string.Empty;
				int fileIndex = 0;
				// Tracks the PST created for a folder-named store, so consecutive files that
				// resolve to the same path reuse it instead of recreating it.
				PersonalStorage folderStorage = null;
				string folderStoragePath = string.Empty;
				for (int i = 0; i < srcMboxFiles.Count; i++)
				{
					try
					{
						// Cancellation is checked only between files, so a file already handed to
						// ReadFolderStructure completes first.
						if (cancelRequested)
						{
							break;
						}
						try
						{
							// Without a configured prefix the source root is derived from each
							// file path. Example: if the first separator at or after index 3 is at
							// index 9, the first 9 characters become strSourceDirectory and
							// pathOffset is 9.
							if (sourceRootPrefix.Length == 0)
							{
								int separatorIndex = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString15(), 3);
								if (separatorIndex != -1)
								{
									string rootPath = srcMboxFiles[i].ToString().Substring(0, separatorIndex);
									strSourceDirectory = rootPath;
									pathOffset = strSourceDirectory.Length;
								}
								else
								{
									// No further separator: the root falls back to the first three
									// characters of the path.
									strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, 3);
									pathOffset = strSourceDirectory.Length;
								}
							}
						}
						catch
						{
						}
						// storeName and currentStoreName are declared outside the loop, so a file
						// that yields no new store name keeps writing into the previous store.
						useRootFolder = false;
						string displayName = string.Empty;
						if (desktopCheckBox.Checked && splitByStore)
						{
							pathOffset = strSourceDirectory.Length;
							// Set when the path contains entry 670 followed by a separator; that
							// case reads the store name from a later path segment.
							bool isSpecialPath = false;
							int markerIndex = -1;
							markerIndex = srcMboxFiles[i].ToString().IndexOf(StringTable.GetString670(), 0, StringComparison.CurrentCultureIgnoreCase);
							if (markerIndex != -1)
							{
								markerIndex = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString15(), markerIndex, StringComparison.CurrentCultureIgnoreCase);
							}
							// Entry 670 was absent, or had no separator after it, so entry 671 is
							// tried next, and failing that the first separator after the source
							// root.
							if (markerIndex == -1)
							{
								markerIndex = srcMboxFiles[i].ToString().IndexOf(StringTable.GetString671(), 0, StringComparison.CurrentCultureIgnoreCase);
								if (markerIndex == -1)
								{
									markerIndex = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString15(), strSourceDirectory.Length, StringComparison.CurrentCultureIgnoreCase);
								}
								else
								{
									// After entry 671, the separator that follows it starts the
									// store name; if another separator exists after that, the root
									// folder is used and everything up to that second separator is
									// cut from the relative path.
									markerIndex = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString15(), markerIndex, StringComparison.CurrentCultureIgnoreCase);
									if (markerIndex != -1)
									{
										int nextSeparator = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString15(), markerIndex + 1, StringComparison.CurrentCultureIgnoreCase);
										if (nextSeparator != -1)
										{
											useRootFolder = true;
											pathOffset = nextSeparator;
										}
									}
								}
								if (markerIndex != -1)
								{
									// Moves past the separator so the store name starts at its
									// first character.
									markerIndex++;
								}
								else
								{
									// No store name can be found: the PST is named after the last
									// segment of the source root and placed in the output
									// directory.
									string folderName = string.Empty;
									int lastSeparator = strSourceDirectory.ToString().LastIndexOf('\\');
									if (lastSeparator != -1)
									{
										folderName = strSourceDirectory.ToString().Substring(lastSeparator + 1);
									}
									string newFolderStoragePath = outputPathTextBox.Text.Trim() + StringTable.CachedString15() + folderName + StringTable.CachedString426();
									// Creates a new PST only when none is tracked yet, the current
									// one is a different store, or the target path changed; the
									// store being replaced is disposed first.
									if (folderStorage == null || personalStorage != folderStorage || folderStoragePath != newFolderStoragePath)
									{
										if (personalStorage != null)
										{
											personalStorage.Dispose();
										}
										personalStorage = PersonalStorage.Create(newFolderStoragePath, FileFormatVersion.Unicode);
										personalStorage.Store.ChangeDisplayName(saveDialog.FileName);
										folderStorage = personalStorage;
										folderStoragePath = newFolderStoragePath;
									}
									// The folder path is then taken relative to the whole source
									// root.
									pathOffset = strSourceDirectory.Length;
								}
							}
							else
							{
								isSpecialPath = true;
							}
							if (markerIndex != -1)
							{
								if (!isSpecialPath)
								{
									// Store name is the segment from markerIndex to the next
									// separator, or to the end of the path. Example: markerIndex
									// 11 and next separator at 17 give the six characters 11 to
									// 16.
									int endIndex = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString15(), markerIndex);
									if (endIndex != -1)
									{
										storeName = srcMboxFiles[i].ToString().Substring(markerIndex, endIndex - markerIndex);
									}
									else
									{
										storeName = srcMboxFiles[i].ToString().Substring(markerIndex, srcMboxFiles[i].ToString().Length - markerIndex);
									}
								}
								else
								{
									// Skips a fixed eight characters past the entry 670 match
									// before looking for the separator that starts the store name.
									markerIndex += 8;
									int startIndex = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString15(), markerIndex);
									if (startIndex != -1)
									{
										startIndex++;
										int nameEnd = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString15(), startIndex);
										if (nameEnd != -1)
										{
											useRootFolder = true;
											storeName = srcMboxFiles[i].ToString().Substring(startIndex, nameEnd - startIndex);
											// Equals nameEnd, so the relative path starts just
											// after the separator that closes the store name.
											pathOffset = startIndex + nameEnd - startIndex;
										}
										else
										{
											storeName = srcMboxFiles[i].ToString().Substring(startIndex, srcMboxFiles[i].ToString().Length - startIndex);
										}
									}
								}
							}
							// A new non-empty store name disposes the open PST and creates one
							// named after the store in the output directory, with the save dialog
							// name and the store name joined as its display name.
							if (currentStoreName != storeName && storeName.Length > 0)
							{
								useRootFolder = true;
								if (personalStorage != null)
								{
									personalStorage.Dispose();
								}
								// Substring over the full length keeps the text untrimmed here,
								// while the PST path as a whole is trimmed when created.
								string storePath = outputPathTextBox.Text.Substring(0, outputPathTextBox.Text.Length);
								storePath = storePath + StringTable.CachedString15() + storeName + StringTable.CachedString426();
								personalStorage = PersonalStorage.Create(storePath.Trim(), FileFormatVersion.Unicode);
								displayName = saveDialog.FileName + StringTable.CachedString352() + storeName;
								personalStorage.Store.ChangeDisplayName(displayName);
								currentStoreName = storeName;
							}
							else
							{
								// Files that stay in the current store are also placed from the
								// PST root.
								useRootFolder = true;
							}
						}
						FolderInfo folderInfo = null;
						int separatorPos = -1;
						string topFolderName = string.Empty;
						// An exception reading the root is swallowed and leaves folderInfo null;
						// building subfolders on it then throws, and the per-file catch skips that
						// file.
						if (useRootFolder)
						{
							try
							{
								folderInfo = personalStorage.RootFolder;
							}
							catch
							{
							}
						}
						else
						{
							// Without the root folder, files go under a predefined Appointments
							// folder named after the last segment of the source root.
							separatorPos = strSourceDirectory.ToString().LastIndexOf('\\');
							if (separatorPos != -1)
							{
								int fileSeparator = srcMboxFiles[i].ToString().LastIndexOf('\\');
								if (fileSeparator != -1)
								{
									currentMboxDirectory = srcMboxFiles[i].ToString().Substring(0, fileSeparator);
									string shortDirectory = currentMboxDirectory;
									// Keeps only the last 40 characters, behind a prefix string.
									// Example: a 55-character directory loses its first 15
									// characters.
									if (shortDirectory.Length > 40)
									{
										shortDirectory = shortDirectory.Remove(0, shortDirectory.Length - 40);
										shortDirectory = StringTable.CachedString104() + shortDirectory;
									}
									currentMboxDirectory = shortDirectory;
								}
								topFolderName = strSourceDirectory.ToString().Substring(separatorPos + 1);
								// A source root ending in a backslash leaves an empty last
								// segment, so a fallback name from the string table is used.
								if (topFolderName == string.Empty)
								{
									topFolderName = StringTable.GetString672();
								}
								try
								{
									folderInfo = personalStorage.CreatePredefinedFolder(topFolderName, StandardIpmFolder.Appointments);
								}
								catch
								{
									// If creating the folder fails, the existing predefined
									// Appointments folder is used instead.
									folderInfo = personalStorage.GetPredefinedFolder(StandardIpmFolder.Appointments);
								}
							}
							else
							{
								// A source root without any backslash gets a predefined folder
								// with a fixed table name.
								folderInfo = personalStorage.CreatePredefinedFolder(StringTable.GetString521(), StandardIpmFolder.Appointments);
							}
						}
						// Example: a three-character root gives offset 3, changed to 2 so
						// Substring(pathOffset + 1) starts at index 3 instead of 4 and keeps the
						// fourth character of the path.
						if (pathOffset == 3)
						{
							pathOffset = 2;
						}
						// Paths not longer than the offset add no subfolders and are written
						// directly into folderInfo.
						if (pathOffset + 1 < srcMboxFiles[i].ToString().Length)
						{
							string relativePath = srcMboxFiles[i].ToString().Substring(pathOffset + 1);
							if (useRootFolder)
							{
								try
								{
									// The store name was already used to pick the PST, so its
									// segment is cut out of the relative path to avoid a duplicate
									// folder level.
									relativePath = relativePath.Replace(currentStoreName + StringTable.CachedString15(), StringTable.CachedString1());
								}
								catch
								{
								}
							}
							separatorPos = strSourceDirectory.ToString().LastIndexOf('\\');
							if (separatorPos != -1)
							{
								int mboxSeparator = srcMboxFiles[i].ToString().LastIndexOf('\\');
								if (mboxSeparator != -1)
								{
									currentMboxDirectory = srcMboxFiles[i].ToString().Substring(0, mboxSeparator);
									string shortMboxDirectory = currentMboxDirectory;
									if (shortMboxDirectory.Length > 40)
									{
										shortMboxDirectory = shortMboxDirectory.Remove(0, shortMboxDirectory.Length - 40);
										shortMboxDirectory = StringTable.CachedString104() + shortMboxDirectory;
									}
									currentMboxDirectory = shortMboxDirectory;
								}
								// Each backslash-separated segment except the last becomes a
								// subfolder, reused if it already exists. Example: A\B\file opens
								// or adds A, then B under it, and stops at file, which names no
								// folder.
								while (separatorPos != -1)
								{
									separatorPos = relativePath.IndexOf('\\');
									// A leading backslash is dropped without creating an
									// empty-named folder.
									if (separatorPos == 0)
									{
										relativePath = relativePath.Remove(0, separatorPos + 1);
									}
									else
									{
										if (separatorPos != -1)
										{
											string subFolderName = relativePath.Substring(0, separatorPos);
											FolderInfo subFolder = folderInfo.GetSubFolder(subFolderName);
											if (subFolder == null)
											{
												folderInfo = folderInfo.AddSubFolder(subFolderName);
											}
											else
											{
												folderInfo = subFolder;
											}
											relativePath = relativePath.Remove(0, separatorPos + 1);
											continue;
										}
										// No separator remains, so only the file name is left and
										// the walk ends.
										break;
									}
								}
							}
						}
						string mboxDirectory = string.Empty;
						int directoryEnd = srcMboxFiles[i].ToString().LastIndexOf('\\');
						if (directoryEnd != -1)
						{
							mboxDirectory = srcMboxFiles[i].ToString().Substring(0, directoryEnd);
							// The first file has an empty previousDirectory, so it also
							// increments, making the index 1-based within each run of files from
							// one directory.
							if (mboxDirectory == previousDirectory || previousDirectory.Length == 0)
							{
								fileIndex++;
							}
							else
							{
								fileIndex = 1;
							}
							previousDirectory = mboxDirectory;
						}
						else
						{
							// Paths without a backslash use the loop position instead.
							fileIndex = i;
						}
						// Hands the file, its index and the chosen target folder on for the actual
						// conversion.
						ReadFolderStructure(fileIndex, 0, folderInfo, StringTable.CachedString1(), srcMboxFiles[i].ToString(), StringTable.CachedString1(), null, null, null, null);
					}
					catch
					{
					}
				}
				// Closes the last PST opened in the loop or created up front; earlier PSTs were
				// disposed when replaced.
				personalStorage.Dispose();
				string message;
				if (cancelRequested)
				{
					message = StringTable.GetString529();
				}
				else
				{
					message = StringTable.GetString530();
				}
				string outputPath = outputPathTextBox.Text.Trim();
				if (desktopCheckBox.Checked)
				{
					// The desktop-mode path shown to the user gets an extra table string appended;
					// the single-PST path is shown as entered.
					outputPath = outputPath.Substring(0, outputPath.Length);
					outputPath += StringTable.GetString673();
				}
				message = message + StringTable.GetString531() + outputPath;
				// Logging failures are swallowed so the completion message is still shown.
				try
				{
					string logLine = StringTable.GetString532() + outputPathTextBox.Text.Trim();
					AppendLineToLog(logLine);
					if (cancelRequested)
					{
						AppendLineToLog(string.Concat(new string[]
						{
							StringTable.GetString533()
						}));
					}
					else
					{
						AppendLineToLog(string.Concat(new string[]
						{
							StringTable.GetString534()
						}));
					}
				}
				catch
				{
				}
				string folderToOpen = string.Empty;
				// Desktop mode opens the output directory itself; single-PST mode cuts the path
				// after its last backslash to open the folder holding the PST. Without a backslash
				// nothing is opened, since the empty path fails the existence check.
				int outputSeparator = outputPathTextBox.Text.LastIndexOf('\\');
				if (outputSeparator != -1)
				{
					if (desktopCheckBox.Checked)
					{
						folderToOpen = outputPathTextBox.Text.Substring(0);
					}
					else
					{
						folderToOpen = outputPathTextBox.Text.Substring(0);
						folderToOpen = folderToOpen.Remove(outputSeparator + 1);
					}
				}
				// Controls are reset before the blocking message box, so the UI is back in its
				// idle state while the message is shown.
				ResetControls();
				MainWindow.TopMostMessageBox.Show(message, dialogTitle);
				if (showCompletionNotice)
				{
					message = StringTable.GetString535();
					MainWindow.TopMostMessageBox.Show(message, dialogTitle);
				}
				// The log file and folder are each opened through the same table-named program,
				// and only if they exist on disk.
				string logFile = LogFolder + StringTable.CachedString50();
				if (System.IO.File.Exists(logFile))
				{
					System.Diagnostics.Process.Start(StringTable.GetString536(), logFile);
				}
				if (System.IO.Directory.Exists(folderToOpen))
				{
					System.Diagnostics.Process.Start(StringTable.GetString536(), folderToOpen);
				}
            }
			catch (Exception ex)
			{
				// Errors outside the per-file handler, including setup failures, are shown to the
				// user and the controls are reset so another run can start.
				System.Windows.Forms.MessageBox.Show(ex.Message);
				ResetControls();
            }
		}
		public bool ContainsUnicodeCharacter(string input)
		{
			// True only when some character is above 0x7F, i.e. outside the ASCII range; an empty
			// string returns false, and a null string makes Any throw ArgumentNullException.
			return input.Any((char ch) => ch > '\u007f');
		}
	}
}
