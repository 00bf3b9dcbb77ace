/*
 * Static helpers for process control, a wait that keeps pumping messages, time strings, random
 * numbers, login error text, the local IPv4 address and SHA-256 hex digests. The only state they
 * share is the one Random instance.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace AlleRex
{
    class Util
    {
        /// <summary>
        /// One generator is reused by every GetRandomValue call.
        /// </summary>
        private static Random random = new Random();

        public static void KillProcess(string strProc)
        {
            try
            {
                Process[] procCollection = Process.GetProcessesByName(strProc);
                // If any Kill throws, the remaining processes keep running and the error is only
                // logged.
                foreach (Process p in procCollection)
                {
                    p.Kill();
                }
            }
            catch (Exception ex)
            {
                LogTrace.GetInst().AddLog(true, string.Format("프로세스 종료 오류 발생 - {0}", ex.Message));
            }
        }

        // 프로세스 실행 여부
        public static bool CheckProcess(string strProc)
        {
            return Process.GetProcessesByName(strProc).Length > 0;
        }

        // DoEvets 딜레이
        public static DateTime Delay(int MS)
        {
            DateTime ThisMoment = DateTime.Now;

            TimeSpan duration = new TimeSpan(0, 0, 0, 0, MS);
            DateTime AfterWards = ThisMoment.Add(duration);

            // Busy-waits while pumping window messages so the UI keeps responding. With MS 0 the
            // loop still runs once; with a negative MS it does not run at all.
            while (AfterWards >= ThisMoment)
            {
                Application.DoEvents();
                ThisMoment = DateTime.Now;
            }
            return DateTime.Now;
        }

        // 현재 시간 반환
        public static DateTime GetNow()
        {
            return DateTime.Now;
        }

        // min 이상 max 이하 난수 반환
        public static int GetRandomValue(int nMin, int nMax)
        {
            // Next excludes its upper bound, hence the +1: (1, 3) calls Next(1, 4) and yields 1, 2
            // or 3. An nMax of int.MaxValue wraps to a negative bound, and Next then throws for
            // any larger nMin.
            return random.Next(nMin, nMax + 1);
        }

        // 현재 날짜 반환
        public static string getCurDate()
        {
            return DateTime.Now.ToString("yyyyMMdd");
        }

        // 현재 시간 반환
        public static string getCurTimeFmt()
        {
            return DateTime.Now.ToString("HH:mm:ss");
        }

        // 로그인 오류 코드 반환
        public static string GetLoginErrorMsg(string strErrorCode, bool bAdmin)
        {
            string strLoginErrorMsg = "";

            // An unknown code returns an empty string. bAdmin chooses the detailed text; otherwise
            // the user gets a generic message.
            switch (strErrorCode)
            {
                case "ERROR1":
                    strLoginErrorMsg = (bAdmin) ? "ShowYMD 확인 실패" : "로그인에 실패하였습니다. 관리자에게 문의해주세요.";
                    break;
                case "ERROR2":
                    strLoginErrorMsg = (bAdmin) ? "ShowYMD와 입력된 날짜가 다름" : "로그인에 실패하였습니다. 관리자에게 문의해주세요.";
                    break;
                case "ERROR3":
                    strLoginErrorMsg = (bAdmin) ? "아이디 오류" : "로그인 정보를 확인 후 다시 입력해 주세요.";
                    break;
                case "ERROR4":
                    strLoginErrorMsg = (bAdmin) ? "패스워드 오류" : "로그인 정보를 확인 후 다시 입력해 주세요.";
                    break;
                case "ERROR5":
                    strLoginErrorMsg = (bAdmin) ? "B2B 회원코드 오류" : "아이디를 다시 확인해 주세요.";
                    break;
                case "ERROR6":
                    strLoginErrorMsg = (bAdmin) ? "신규 회원정보 생성 실패" : "로그인에 실패하였습니다. 관리자에게 문의해주세요.";
                    break;
                case "ERROR7":
                    strLoginErrorMsg = (bAdmin) ? "회원정보 없음" : "로그인 정보를 확인 후 다시 입력해 주세요.";
                    break;
            }
            return strLoginErrorMsg;
        }

        // IP 반환
        public static string GetIPAddress()
        {
            IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
            string ipaddress = string.Empty;
            // Each IPv4 entry overwrites the previous one, so the last in the list is returned, or
            // an empty string if there is none.
            for (int i = 0; i < host.AddressList.Length; i++)
            {
                if (host.AddressList[i].AddressFamily == AddressFamily.InterNetwork)
                {
                    ipaddress = host.AddressList[i].ToString();
                }
            }

            return ipaddress;
        }

        // SHA 256으로 변경
        public static string GetSHA256(string strText)
        {
            SHA256Managed sha256 = new SHA256Managed();
            // ASCII encoding turns every non-ASCII character into '?' before hashing.
            byte[] bHash = sha256.ComputeHash(Encoding.ASCII.GetBytes(strText));
            StringBuilder builder = new StringBuilder();
            foreach (byte byHash in bHash)
            {
                // Each byte becomes two lowercase hex digits, so 32 hash bytes give a 64-character
                // string.
                builder.AppendFormat("{0:x2}", byHash);
            }
            return builder.ToString();
        }
    }
}
