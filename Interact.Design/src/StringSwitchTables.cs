/*
 * Five static string-to-integer tables shared within the assembly; as static fields they start
 * null and must be assigned before any lookup.
 */
using System.Collections.Generic;
using System.IO.Compression;
using System.Windows.Forms;

internal class StringSwitchTables
{
    internal static Dictionary<string, int> SwitchTable1;
    internal static Dictionary<string, int> SwitchTable2;
    internal static Dictionary<string, int> SwitchTable3;
    internal static Dictionary<string, int> SwitchTable4;
    internal static Dictionary<string, int> SwitchTable5;
}
