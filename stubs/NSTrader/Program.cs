// Stand-in for the trader program NSTrader.exe, which cannot be had here: the program that package.zip holds.
// A window captioned "젠포트 트레이더" that shows the arguments it was started with, running until it is killed.
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace NSTrader
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // Under Mono other programs list every managed program as mono-sgen, not by its name: start again through
            // a copy of the Mono runtime named NSTrader beside this exe, so that the auto starter finds it by name.
            if (Type.GetType("Mono.Runtime") != null && Environment.GetEnvironmentVariable("NSTRADER_RESTARTED") == null)
            {
                string strRuntime = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "NSTrader");
                if (!File.Exists(strRuntime))
                {
                    Process.Start("cp", "/proc/" + Process.GetCurrentProcess().Id + "/exe \"" + strRuntime + "\"").WaitForExit();
                }
                ProcessStartInfo info = new ProcessStartInfo(strRuntime, "\"" + Application.ExecutablePath + "\" " + string.Join(" ", args));
                info.UseShellExecute = false;
                info.EnvironmentVariables["NSTRADER_RESTARTED"] = "1";
                Process.Start(info);
                return;
            }

            Form form = new Form();
            form.Text = "젠포트 트레이더";
            form.ClientSize = new Size(360, 120);
            Label label = new Label();
            label.Dock = DockStyle.Fill;
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.Text = "Trader stand-in\nArguments: " + string.Join(" ", args);
            form.Controls.Add(label);
            Application.Run(form);
        }
    }
}
