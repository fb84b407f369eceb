/*
 * Turns the last Win32 error code into readable text headed by a given function name, for tracing
 * a failed native call.
 */
using System;
using System.Runtime.InteropServices;

namespace Lorvator.Remotes.HID
{
    public class Debugging
    {
        internal string ResultOfAPICall(string FunctionName)
        {
            Int32 LastError, ThisError;
            string ResultText = string.Empty;

            // Any exception is swallowed, so the caller gets whatever ResultText held at that
            // point: either empty or the NUL-filled buffer.
            try
            {
                //Get the error code.
                ResultText = new String((char)0x00, 129);
                LastError = Marshal.GetLastWin32Error();

                //Get the corresponding error message text and add it with the function name.
                Int64 pointerAfterFormatting = 0;

                ThisError = DebuggingDeclarations.FormatMessage(
                    DebuggingDeclarations.FORMAT_MESSAGE_FROM_SYSTEM,
                    ref pointerAfterFormatting,
                    LastError,
                    0,
                    ResultText,
                    128,
                    0);

                // The returned count is taken as the message length, and above 2 its last two
                // characters are cut; for example, a count of 30 removes positions 28 and 29.
                if (ThisError > 2)
                {
                    //remove cr/lf at end
                    ResultText = ResultText.Remove(ThisError - 2, 2);
                }

                // Trailing NULs left over from the 129-character fill are trimmed before the
                // function name is added.
                ResultText = "\n" + FunctionName + "\n  Result = " + ResultText.TrimEnd('\0') + "\n";
            }
            catch (Exception)
            {
            }
            return ResultText;
        }
    }
}
