/*
 * Starts frmMain only when ProcessChecker reports no other instance under the given name, and only
 * in an elevated process.
 */
using System;
using System.Windows.Forms;
using System.Security.Principal;
using System.Diagnostics;

namespace AlleRex
{
    static class Program
    {
        /// <summary>
        /// 해당 응용 프로그램의 주 진입점입니다.
        /// </summary>
        [STAThread]
        static void Main()
        {
            if (ProcessChecker.IsOnlyProcess("젠포트 자동매매 접속"))
            {
                // When not elevated, starts a second copy of this executable with the "runas"
                // verb, which asks Windows for elevation, then returns so that only the elevated
                // copy runs. If the user refuses, Process.Start throws and the message is shown.
                if (!IsAdministrator())
                {
                    try
                    {
                        ProcessStartInfo processInfo = new ProcessStartInfo
                        {
                            UseShellExecute = true,
                            FileName = Application.ExecutablePath,
                            WorkingDirectory = Environment.CurrentDirectory,
                            Verb = "runas" //Set Administrator Permission

                        };

                        Process.Start(processInfo);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }

                    return;
                }

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new frmMain());
            }
        }

        public static bool IsAdministrator()
        {
            var user = WindowsIdentity.GetCurrent();
            // Under UAC, an administrator's unelevated token reports false here, which is what
            // triggers the relaunch.
            return user != null && new WindowsPrincipal(user).IsInRole(WindowsBuiltInRole.Administrator);
        }
    }
}
