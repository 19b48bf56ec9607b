// Stand-in for the DllExportAttribute of the UnmanagedExports package, which no registry here
// serves. It only lets CertLib compile: no build step reads it, so nothing is exported for native
// callers; .NET callers use the methods as they are.
using System;
using System.Runtime.InteropServices;

namespace RGiesecke.DllExport
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public sealed class DllExportAttribute : Attribute
    {
        public DllExportAttribute(string exportName)
        {
            ExportName = exportName;
        }

        public string ExportName { get; set; }

        public CallingConvention CallingConvention { get; set; }
    }
}
