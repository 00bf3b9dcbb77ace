/*
 * Runs the main form only when no other process with a fixed name is running, and relaunches
 * itself with elevation when it lacks administrator rights.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Win32;
using System.Security.Principal;
using Newtonsoft.Json;
namespace WelroTia
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
            // If another instance is found, Main returns without showing anything.
            if (ProcessChecker.IsOnlyProcess("젠포트 자동매매 접속"))
            {
				if (!Program.IsAdministrator())
				{
					try
					{
						// The "runas" verb needs UseShellExecute set to true to request elevation.
						ProcessStartInfo proc = new ProcessStartInfo()
						{
							UseShellExecute = true,
							FileName = Application.ExecutablePath,
							WorkingDirectory = Environment.CurrentDirectory,
							Verb = "runas"
						};
						Process.Start(proc);
					}
					catch (Exception ex)
					{
						System.Windows.Forms.MessageBox.Show(ex.Message);
					}
					// The unelevated process always exits here, whether the elevated copy started
					// or the launch failed and its message was shown.
					return;
				}
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);
				Application.Run(new frmMain());
			}
		}
		public static bool IsAdministrator()
		{
			var identity = WindowsIdentity.GetCurrent();
			return identity != null && new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
		}
	}
}
