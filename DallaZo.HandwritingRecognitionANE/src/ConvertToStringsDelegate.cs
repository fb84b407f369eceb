/*
 * Delegate turning arrays of stroke points into a string; the flag marshals as one byte.
 */
using System.Drawing;

internal delegate string ConvertToStringsDelegate(Point[][] data, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool checkWords);
