using System.Runtime.InteropServices;

namespace Agilent.MVC.TransAxle.XMLDataHandling
{
    /// <summary>
    /// Wraps native APIs that need to be called for parsing files
    /// </summary>
    public class Win32Wrapper
    {
        /// <summary>
        /// Overload declaration for GetPrivateProfileSection API
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileSectionW", CharSet = CharSet.Unicode)]
        public static extern int GetPrivateProfileSection(string lpAppName, [MarshalAs(UnmanagedType.LPArray)] byte[] lpReturnedString, int nSize, string lpFileName);

        /// <summary>
        /// Overload declaration for GetPrivateProfileSectionNames API
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileSectionNamesW", CharSet = CharSet.Unicode)]
        public static extern int GetPrivateProfileSectionNames([MarshalAs(UnmanagedType.LPArray)] byte[] lpszReturnBuffer, int nSize, string lpFileName);
    }
}
