using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// General Information about an assembly is controlled through the following
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
[assembly: AssemblyTitle("Create Company")]
[assembly: AssemblyDescription("Creates a Sage 300 company database on Microsoft SQL Server and registers it in the Sage 300 org list.")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("LansaTra Software Inc.")]
[assembly: AssemblyProduct("Create Company")]
[assembly: AssemblyCopyright("Copyright © LansaTra Software Inc. 2026")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

// Setting ComVisible to false makes the types in this assembly not visible
// to COM components.
[assembly: ComVisible(false)]

[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]

[assembly: InternalsVisibleTo("CreateCompany.Tests")]
