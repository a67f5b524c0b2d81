using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("SimpleSlideShow Viewer")]
[assembly: AssemblyDescription("Shows and synchronizes SimpleSlideShow slide shows")]
[assembly: AssemblyCompany("Zenvotec Family Industry")]
[assembly: AssemblyProduct("SimpleSlideShow")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
