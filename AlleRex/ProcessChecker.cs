/*
 * Checks whether this is the only running instance of the program. If another process with the
 * same name exists, it brings the window with the given title to the front and returns false.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace AlleRex
{
    class ProcessChecker
    {
        [DllImport("user32.dll")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        // 같은 프로그램이 이미 실행 중이면 그 창(strTitle)을 앞으로 가져오고 false
        public static bool IsOnlyProcess(string strTitle)
        {
            int nCurrentID = Process.GetCurrentProcess().Id;
            // Matches processes by the running application's product name and skips this process
            // by comparing IDs.
            foreach (Process p in Process.GetProcessesByName(Application.ProductName))
            {
                if (p.Id != nCurrentID)
                {
                    try
                    {
                        // FindWindow with a null class matches on the title alone. If no window
                        // has that title, a zero handle is passed on.
                        SetForegroundWindow(FindWindow(null, strTitle));
                    }
                    catch (Exception)
                    {
                        // user32 가 없는 환경(Mono): 창 전환 없이 종료
                    }
                    return false;
                }
            }
            return true;
        }
    }
}
