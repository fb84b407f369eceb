/*
 * Asks the user for a file name and checks names and paths against character rules. Each
 * GetFilename overload shows an InputForm, trims what was typed, and rejects it with a message if
 * HasInvalidChars finds a bad character; an empty string means the user cancelled or the name was
 * rejected. GetNewName picks a numbered name that no existing file uses.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Lorvator.Utility.Dialogs;

namespace Lorvator.Utility
{
	public static class Filenames
	{
		/// <summary>
		/// Checked after the system lists, so the single quote is rejected too; path checks
		/// reject these characters except the separators and the drive colon.
		/// </summary>
		public const string InvalidChars = "\\/:*?\"<>|'";

		/// <summary>
		/// Matches names starting with digits, "-Slide", digits and ".JPG" (as in "12-Slide3.JPG")
		/// or "Slide" plus digits and ".JPG"; matching is case-sensitive, so "slide3.jpg" fails.
		/// </summary>
		public static bool IsPPTScreenName(string sName)
		{
			var r = new Regex("^\\d+-Slide\\d+\\.JPG");
			var b = r.IsMatch(sName);

			if (!b)
			{
				r = new Regex("^Slide\\d+\\.JPG");
				b = r.IsMatch(sName);
			}

			return b;
		}

		public static string GetFilename(string description, string input, IWin32Window owner)
		{
			var form = new InputForm
			{
				Text = "Content Manager",
				Description = description,
				Input = input
			};

			if (form.ShowDialog(owner) == DialogResult.Cancel)
			{
				return string.Empty;
			}

			// Trimming happens before the check, so a blank entry passes and comes back as an
			// empty string, the same value as a cancel.
			form.Input = form.Input.Trim();

			if (HasInvalidChars(form.Input))
			{
				MessageBox.Show(@"The new name has invalid characters. You may not use any of the following:\/:*?""<>|'");
				return string.Empty;
			}

			var name = form.Input;
			form.Dispose();
			return name;
		}

		public static string GetFilename(string description, string input, string dialogText,
												IWin32Window owner)
		{
			var form = new InputForm
			{
				Text = dialogText,
				Description = description,
				Input = input
			};

			if (form.ShowDialog(owner) == DialogResult.Cancel)
			{
				return string.Empty;
			}

			form.Input = form.Input.Trim();

			if (HasInvalidChars(form.Input))
			{
				MessageBox.Show(@"The new name has invalid characters. You may not use any of the following:\/:*?""<>|'");
				return string.Empty;
			}

			var name = form.Input;
			form.Dispose();
			return name;
		}

		/// <summary>
		/// Suggests "Untitled" and uses the "Content Manager" title of the overload it calls.
		/// </summary>
		public static string GetFilename(string description, IWin32Window owner)
		{
			return GetFilename(description, "Untitled", owner);
		}

		/// <summary>
		/// Runs three checks and stops at the first hit: the system's invalid file name characters,
		/// any character outside printable ASCII, then InvalidChars. A null name throws.
		/// </summary>
		public static bool HasInvalidChars(string sName)
		{
			bool b = false;

			char[] cChars = System.IO.Path.GetInvalidFileNameChars();
			int i = sName.IndexOfAny(cChars);

			b = (i != -1);

			if (!b)
			{
				// Make sure the file only contains valid characters (32-126)
				for (i = sName.Length - 1; i >= 0; i--)
				{
					// Rejects control characters and every non-ASCII character, accented letters
					// included.
					if ((sName[i] < 32) || (sName[i] > 126))
					{
						b = true;
						break;
					}
				}
			}

			if (!b)
			{
				cChars = InvalidChars.ToCharArray();
				i = sName.IndexOfAny(cChars);
				b = (i != -1);
			}

			return b;
		}

		public static bool HasInvalidPathChars(string sName)
		{
			bool b = false;

			char[] cChars = System.IO.Path.GetInvalidPathChars();
			int i = sName.IndexOfAny(cChars);

			b = (i != -1);

			if (!b)
			{
				// Make sure the file only contains valid characters (32-126)
				for (i = sName.Length - 1; i >= 0; i--)
				{
					if ((sName[i] < 32) || (sName[i] > 126))
					{
						b = true;
						break;
					}
				}
			}

			if (!b)
			{
				// InvalidChars begins with "\/:", so removing that substring leaves "*?\"<>|'" to
				// check.
				cChars = InvalidChars.Replace("\\/:", "").ToCharArray();
				i = sName.IndexOfAny(cChars);
				b = (i != -1);
			}

			return b;
		}

		public static string GetNewName(string existingPath)
		{
			if (!File.Exists(existingPath))
			{
				return existingPath;
			}

			string newName = existingPath;
			string existingFilename = Path.GetFileNameWithoutExtension(existingPath);
			string folder = Path.GetDirectoryName(existingPath);
			string extension = Path.GetExtension(existingPath);

			if (File.Exists(newName))
			{
				int i = 1;
				bool foundNewName = true;

				while (foundNewName)
				{
					// If "a.txt" and "a1.txt" both exist, this loop tries "a1.txt" and then
					// settles on "a2.txt".
					newName = Path.Combine(folder, existingFilename + i + extension);

					if (!File.Exists(newName))
					{
						foundNewName = false;
					}

					++i;
				}
			}

			return newName;
		}
	}
}
