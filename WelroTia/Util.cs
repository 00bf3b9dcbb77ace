/*
 * Static helpers: killing processes by name, fetching text over HTTP, deleting directory trees,
 * waiting while still pumping Windows Forms messages, formatting the current date and time, and
 * mapping server error codes to display messages. Other helpers read the local IPv4 and MAC
 * addresses and produce a SHA-256 hex digest. Setting.LoadServerSystemInfo gets its version JSON
 * from RequestAPI. KillProcess and RequestAPI log their errors through LogTrace instead of
 * throwing.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace WelroTia
{
    class Util
    {
        public static void KillProcess(string strProc)
        {
            try
            {
                // The name is matched without the ".exe" extension; a Kill that throws ends the
                // loop, leaving later matches running.
                Process[] procCollection = Process.GetProcessesByName(strProc);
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

        public static string RequestAPI(string strUrl)
        {
            string jsonString = "";
            try
            {
                // These are process-wide settings, so they also affect later requests made
                // elsewhere in the application.
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                WebRequest webrequest = WebRequest.Create(strUrl);
                webrequest.ContentType = "application/json; char-set:utf-8";

                using (WebResponse response = webrequest.GetResponse())
                using (StreamReader stream = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    // The whole body is read as UTF-8 regardless of the charset the server
                    // declares.
                    jsonString = stream.ReadToEnd();
                    stream.Close();
                }
            }
            catch (Exception ex)
            {
                LogTrace.GetInst().AddLog(true, string.Format("RequestAPI 예외 - {0}", ex.Message));
            }

            // Returns "" on any error, so callers can tell an error from an empty body only
            // through the log.
            return jsonString;
        }

        public static void RecursiveDelete(System.IO.DirectoryInfo baseDir)
        {
            if (!baseDir.Exists)
                return;

            // Subdirectories are visited depth-first before the base directory itself is deleted
            // with all its contents.
            foreach (var dir in baseDir.EnumerateDirectories())
            {
                RecursiveDelete(dir);
            }
            baseDir.Delete(true);
        }

        // DoEvets 딜레이
        public static DateTime Delay(int MS)
        {
            DateTime ThisMoment = DateTime.Now;

            TimeSpan duration = new TimeSpan(0, 0, 0, 0, MS);
            DateTime AfterWards = ThisMoment.Add(duration);

            // Loops until the clock passes the target, so even MS = 0 runs DoEvents at least once,
            // while a negative MS skips the loop.
            while (AfterWards >= ThisMoment)
            {
                Application.DoEvents();
                ThisMoment = DateTime.Now;
            }
            return DateTime.Now;
        }

        // 현재 날짜 반환
        public static string getCurDate()
        {
            // Eight digits without separators, such as "20240315".
            return DateTime.Now.ToString("yyyyMMdd");
        }

        // 현재 시간 반환
        public static string getCurTimeFmt()
        {
            // 24-hour clock, such as "14:05:09".
            return DateTime.Now.ToString("HH:mm:ss");
        }

        // 로그인 오류 코드 반환
        public static string GetLoginErrorMsg(string strErrorCode, bool bAdmin)
        {
            string strLoginErrorMsg = "";

            // Unknown codes, including null, match no case and return "".
            switch (strErrorCode)
            {
                case "ERROR1":
                    // bAdmin selects a diagnostic text; otherwise several codes share the same
                    // user-facing message.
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
            for (int i = 0; i < host.AddressList.Length; i++)
            {
                // Later IPv4 entries overwrite earlier ones, so the last IPv4 address wins, or ""
                // if there is none.
                if (host.AddressList[i].AddressFamily == AddressFamily.InterNetwork)
                {
                    ipaddress = host.AddressList[i].ToString();
                }
            }

            return ipaddress;
        }

        // MAC 주소 반환
        public static string GetMacAddress()
        {
            // 동작 중인 실제 어댑터(루프백, 터널 제외)를 먼저 사용
            NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
            // Falls back to the first interface when none qualifies; with no interfaces at all,
            // interfaces[0] throws.
            var macAddress = (interfaces.FirstOrDefault(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.NetworkInterfaceType != NetworkInterfaceType.Tunnel) ?? interfaces[0]).GetPhysicalAddress();

            // Uppercase hex digits with no separators, such as "00155D012345".
            return macAddress.ToString();
        }

        // 모바일 인증 오류 코드 반환
        public static string GetMobileAuthErrorMsg(string strErrorCode, bool bAdmin)
        {
            string strMobileAuthErrorMsg = "";

            // Same scheme as GetLoginErrorMsg: unmatched codes return "".
            switch (strErrorCode)
            {
                case "ERROR1":
                    strMobileAuthErrorMsg = (bAdmin) ? "수신번호 오류" : "입력된 전화번호를 확인해주세요.";
                    break;
                case "ERROR2":
                    strMobileAuthErrorMsg = (bAdmin) ? "회원 코드 확인 실패" : "인증 문자 전송에 실패하였습니다.";
                    break;
                case "ERROR3":
                    strMobileAuthErrorMsg = (bAdmin) ? "젠트레이더 키 오류" : "인증 문자 전송에 실패하였습니다.";
                    break;
                case "ERROR4":
                    strMobileAuthErrorMsg = (bAdmin) ? "이미 등록된 전화번호" : "기 가입된 전화번호는 인증이 불가합니다.";
                    break;
                case "ERROR5":
                    strMobileAuthErrorMsg = (bAdmin) ? "젠트레이더 모바일 등록 인증 문자 오류" : "인증 문자 전송에 실패하였습니다.";
                    break;
                case "ERROR6":
                    strMobileAuthErrorMsg = (bAdmin) ? "젠트레이더 모바일 등록 인증 문자 전송 실패" : "인증 문자 전송에 실패하였습니다.";
                    break;
            }
            return strMobileAuthErrorMsg;
        }

        // SHA 256으로 변경
        public static string GetSHA256(string strText)
        {
            SHA256Managed sha256 = new SHA256Managed();
            // ASCII encoding turns non-ASCII characters into '?', so different non-ASCII texts of
            // equal length hash the same.
            byte[] bHash = sha256.ComputeHash(Encoding.ASCII.GetBytes(strText));
            StringBuilder builder = new StringBuilder();
            foreach (byte byHash in bHash)
            {
                // Two lowercase hex digits per byte give a 64-character result.
                builder.AppendFormat("{0:x2}", byHash);
            }
            return builder.ToString();
        }
    }
}
