using System.Diagnostics;
using System.Windows.Forms;

namespace Lorvator.Utility
{
	/// <summary>
	/// DebugHelper provides a set of utilities to help in debugging.
	/// </summary>
  public class DebugHelper
	{
    /// <summary>
    /// Outputs the Current Call Stack to the Trace. Useful to
    /// quickly determine the call trace that leads to this point in code
    /// </summary>
    public static void DisplayCallStack()
    {
      // Skip one frame so this method is left out; true requests file and line numbers.
      StackTrace st = new StackTrace(1, true);
      Trace.WriteLine(st.ToString());   
    }
  }
}
