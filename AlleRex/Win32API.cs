/*
 * Finds a window by its title and sends it a string through WM_COPYDATA, returning the receiver's
 * reply. Both methods report problems through strErrMsg instead of throwing.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace AlleRex
{
    class Win32API
    {
        private const int WM_COPYDATA = 0x004A;
        private const int SMTO_ABORTIFHUNG = 0x0002;
        private const int SEND_TIMEOUT = 5000;

        [StructLayout(LayoutKind.Sequential)]
        private struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            /// <summary>
            /// The string is marshalled as a null-terminated ANSI buffer for the receiving window.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        }

        [DllImport("user32.dll")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessageTimeout(IntPtr hWnd, int Msg, IntPtr wParam, ref COPYDATASTRUCT lParam, int fuFlags, int uTimeout, out IntPtr lpdwResult);

        // 트레이더 창 핸들 찾기
        public static IntPtr SendMessageToTraderHandleValue(string strTitle, out string strErrMsg)
        {
            strErrMsg = "";
            try
            {
                IntPtr hWnd = FindWindow(null, strTitle);
                if (hWnd == IntPtr.Zero)
                {
                    strErrMsg = "트레이더 창 없음";
                }
                return hWnd;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message;
                return IntPtr.Zero;
            }
        }

        // 트레이더 창에 WM_COPYDATA 전송 후 응답값 반환
        public static int SendMessageToTraderTimeoutValue(IntPtr hWnd, string strMsg, out string strErrMsg)
        {
            strErrMsg = "";
            try
            {
                COPYDATASTRUCT cds = new COPYDATASTRUCT();
                cds.dwData = IntPtr.Zero;
                // The byte count in the ANSI code page plus one for the terminating null, so "ABC"
                // gives 4.
                cds.cbData = Encoding.Default.GetByteCount(strMsg) + 1;
                cds.lpData = strMsg;

                IntPtr nResult;
                // A zero return means the call failed or the receiver did not answer within
                // SEND_TIMEOUT ms. SMTO_ABORTIFHUNG makes it return early for a hung window.
                if (SendMessageTimeout(hWnd, WM_COPYDATA, IntPtr.Zero, ref cds, SMTO_ABORTIFHUNG, SEND_TIMEOUT, out nResult) == IntPtr.Zero)
                {
                    strErrMsg = "응답 시간 초과";
                    return 0;
                }
                // In a 64-bit process, a reply outside the Int32 range throws here, and the catch
                // turns it into 0.
                return nResult.ToInt32();
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message;
                return 0;
            }
        }
    }
}
