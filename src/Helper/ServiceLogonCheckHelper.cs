/*
 * Checks whether an account name and password can log on as a Windows service by calling LogonUser
 * from advapi32. Any token that LogonUser returns is closed with CloseHandle at once, so only the
 * success flag leaves the method.
 */
using System;
using System.Runtime.InteropServices;

namespace taldario.PDFCreator.Setup.GUI.Helper
{
    public class ServiceLogonCheckHelper : IServiceLogonCheckHelper
    {
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool LogonUser(string pszUsername, string pszDomain, string pszPassword,
            int dwLogonType, int dwLogonProvider, ref IntPtr phToken);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr hObject);

        public bool CanLogon(string fullName, string password)
        {
            var handle = IntPtr.Zero;

            string username;
            string domain;
            if (fullName.Contains("\\"))
            {
                username = fullName.Split('\\')[1];
                domain = fullName.Split('\\')[0];
            }
            else
            {
                username = fullName;
                domain = "";
            }

            //logonType = LOGON32_LOGON_SERVICE LogonProvider = LOGON32_PROVIDER_DEFAULT
            var canLogon = LogonUser(username, domain, password, 5, 0, ref handle);
            // A token is only returned on a successful logon, and it is released right away so no
            // handle outlives the check.
            if (handle != IntPtr.Zero)
                CloseHandle(handle);
            return canLogon;
        }
    }
}
