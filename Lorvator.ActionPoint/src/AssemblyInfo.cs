#region using
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
#endregion

// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
[assembly: AssemblyTitle( "Lorvator.ActionPoint" )]
[assembly: AssemblyDescription( "Lorvator 5 Launcher Application" )]
[assembly: AssemblyConfiguration( "" )]
[assembly: AssemblyCompany( "Lorvator Inc." )]
[assembly: AssemblyProduct( "Lorvator.ActionPoint" )]
[assembly: AssemblyCopyright( "Copyright © Lorvator Inc. 2008-2009" )]
[assembly: AssemblyTrademark( "" )]
[assembly: AssemblyCulture( "" )]

// Setting ComVisible to false makes the types in this assembly not visible 
// to COM components.  If you need to access a type in this assembly from 
// COM, set the ComVisible attribute to true on that type.
[assembly: ComVisible( false )]

// The assembly version has the format "{Major}.{Minor}.{Build}.{Revision}".
[assembly: AssemblyVersion( "4.7.7.0" )]
