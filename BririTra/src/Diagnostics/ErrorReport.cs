/*
 * Appends text entries to a log file in a per-product folder under the user's ApplicationData
 * folder, and shows errors in message boxes. WriteTimestampedEntry wraps a message with lookup
 * strings and the current time, then hands it to WriteLogEntry and AppendWithRetry. Those resolve
 * the folder, creating it if absent, and append the text as UTF-8. BuildExceptionReport turns an
 * exception and its chain of inner exceptions into text. Most members are thin wrappers over
 * framework calls that take and return object and cast inside.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

namespace Diagnostics
{
	internal static class ErrorReport
	{
		/// <summary>
		/// Passed as the options argument only when ShowMessage is asked to force the box on top.
		/// </summary>
		private const MessageBoxOptions TopMost = (MessageBoxOptions)0x40000;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AppendWithRetry(object entry)
		{
			// Any failure here is swallowed, including resolving the path and the second write, so
			// logging never throws to the caller.
			try
			{
				string path = (string)CombinePaths(GetDataFolder(), LookupString(168));
				try
				{
					WriteEntryToFile(path, entry);
				}
				catch (Exception)
				{
					// A failed first write gets exactly one retry after a 5 ms sleep; the retry
					// has no catch of its own, so its exception falls to the outer catch.
					Pause(5);
					WriteEntryToFile(path, entry);
				}
			}
			catch (Exception)
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void WriteTimestampedEntry(object message)
		{
			// The entry is a lookup prefix, the timestamp formatted with a lookup format string, a
			// lookup separator, the message and the platform newline; a null message adds nothing,
			// because string.Concat treats null as empty.
			WriteLogEntry(ConcatStrings(new string[]
			{
				(string)LookupString(186),
				GetTimestamp().ToString((string)LookupString(192)),
				(string)LookupString(244),
				(string)message,
				(string)GetNewLine()
			}));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static string ResolveDataFolder()
		{
			try
			{
				// The first folder level is named by a lookup string and the second by the product
				// name; each is created only if missing, so repeated calls reuse them.
				string dataFolder = (string)CombinePaths(GetFolderPath(Environment.SpecialFolder.ApplicationData), LookupString(252));
				if (!DirectoryExists(dataFolder))
				{
					CreateDirectory(dataFolder);
				}
				string productFolder = (string)CombinePaths(dataFolder, GetProductName());
				if (!DirectoryExists(productFolder))
				{
					CreateDirectory(productFolder);
				}
				return productFolder;
			}
			catch (Exception ex)
			{
				// On failure the error is shown without forcing it on top. The empty return makes
				// the caller's Path.Combine yield the file name alone, which is a path relative to
				// the current directory.
				ShowMessage(ex.ToString(), false);
				return "";
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void AppendToFile(object path, object text)
		{
			// FileMode.Append creates the file when it is absent and places writes at its end, so
			// earlier entries are kept.
			FileStream fileStream = new FileStream((string)path, FileMode.Append);
			try
			{
				byte[] array = (byte[])GetBytes(new UTF8Encoding(true), text);
				WriteBytes(fileStream, array, 0, array.Length);
			}
			finally
			{
				// Disposing in finally releases the handle even when the write fails, so the retry
				// in AppendWithRetry can open the file again.
				if (fileStream != null)
				{
					DisposeObject(fileStream);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ShowMessage(object message, bool forceOnTop = false)
		{
			// forceOnTop adds TopMost and an explicit first default button; both branches use the
			// product name as caption, an OK button and the Hand icon.
			if (forceOnTop)
			{
				ShowMessageBoxOnTop(message, GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, TopMost);
			}
			else
			{
				ShowMessageBox(message, GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static string BuildExceptionReport(object exception)
		{
			try
			{
				// Sections are joined by two newlines, leaving one blank line between message,
				// source and stack trace; a null Source or StackTrace becomes empty in
				// string.Concat.
				string separator = (string)ConcatTwoStrings(GetNewLine(), GetNewLine());
				string report = (string)ConcatStrings(new string[]
				{
					(string)GetExceptionMessage(exception),
					separator,
					(string)GetExceptionSource(exception),
					separator,
					(string)GetExceptionStackTrace(exception)
				});
				// An inner exception is appended after a lookup heading by recursing through
				// BuildInnerExceptionReport, so a chain of two inner exceptions yields three
				// nested section groups.
				if (GetInnerException(exception) != null)
				{
					report = (string)ConcatStrings(new string[]
					{
						report,
						separator,
						(string)LookupString(266),
						separator,
						(string)BuildInnerExceptionReport(GetInnerException(exception))
					});
				}
				return report;
			}
			catch
			{
			}
			// A null or non-Exception argument ends here with an empty string; a failure inside an
			// inner report empties only that inner part.
			return string.Empty;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DoNothing(object value)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDataFolder()
		{
			return ResolveDataFolder();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object LookupString(int id)
		{
			return ResourceLookup.StringResources.GetString(id);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CombinePaths(object first, object second)
		{
			return Path.Combine((string)first, (string)second);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WriteEntryToFile(object path, object text)
		{
			AppendToFile(path, text);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Pause(int milliseconds)
		{
			System.Threading.Thread.Sleep(milliseconds);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DateTimeOffset GetTimestamp()
		{
			return DateTimeOffset.Now;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetNewLine()
		{
			return Environment.NewLine;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatStrings(object parts)
		{
			return string.Concat((string[])parts);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WriteLogEntry(object entry)
		{
			AppendWithRetry(entry);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFolderPath(Environment.SpecialFolder folder)
		{
			return Environment.GetFolderPath(folder);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool DirectoryExists(object path)
		{
			return Directory.Exists((string)path);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateDirectory(object path)
		{
			return Directory.CreateDirectory((string)path);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetProductName()
		{
			// Used as the caption of every message box and as the name of the inner data folder.
			return Application.ProductName;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetBytes(object encoding, object text)
		{
			// Encoding.GetBytes returns only the encoded text, so no byte order mark is written
			// even though AppendToFile creates its encoding with one enabled.
			return ((Encoding)encoding).GetBytes((string)text);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WriteBytes(object stream, object buffer, int offset, int count)
		{
			((Stream)stream).Write((byte[])buffer, offset, count);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DisposeObject(object value)
		{
			((IDisposable)value).Dispose();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DialogResult ShowMessageBox(object text, object caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return System.Windows.Forms.MessageBox.Show((string)text, (string)caption, buttons, icon);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DialogResult ShowMessageBoxOnTop(object text, object caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, MessageBoxOptions options)
		{
			return System.Windows.Forms.MessageBox.Show((string)text, (string)caption, buttons, icon, defaultButton, options);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatTwoStrings(object first, object second)
		{
			return string.Concat((string)first, (string)second);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetExceptionMessage(object exception)
		{
			return ((Exception)exception).Message;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetExceptionSource(object exception)
		{
			return ((Exception)exception).Source;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetExceptionStackTrace(object exception)
		{
			return ((Exception)exception).StackTrace;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetInnerException(object exception)
		{
			return ((Exception)exception).InnerException;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object BuildInnerExceptionReport(object exception)
		{
			// The recursion depth follows the length of the InnerException chain.
			return BuildExceptionReport(exception);
		}
	}
}
