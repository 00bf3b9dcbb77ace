/*
 * Appends encoded log lines to a date-named file in a log folder beside the application. AddLog
 * builds each line, GetLogFileName picks the target file and creates the folder, and _writeToFile
 * appends the line under a lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace WelroTia
{
    class LogTrace
    {
        #region [지역변수 선언]
        List<string> lstLog = new List<string>();
        private object lockObj = new object();
        #endregion

        #region [싱글톤]
        private static LogTrace _LogTrace;
        public static LogTrace GetInst()
        {
            if (_LogTrace == null)
            {
                _LogTrace = new LogTrace();
            }
            return _LogTrace;
        }
        #endregion

        #region [함수.0 : 로그 추가]
        public void AddLog(bool bError, string _log)
        {
            //문구 암호화
            string strSeedStr = SeedUtil.GetTextSeedEnc((string.IsNullOrEmpty(_log) ? "\r\n" : string.Format("{0} {1}", bError ? "[ERROR]" : "", _log.Trim())).Replace("{", "(").Replace("}", ")"));
            strSeedStr = String.Format("[{0}] {1}", Util.getCurTimeFmt(), strSeedStr);

            string strFileName = GetLogFileName();
            _writeToFile(strFileName, strSeedStr);
        }
        #endregion

        #region [함수.1 : 로그파일명 리턴]
        /// <summary>로그파일명 리턴</summary>
        public string GetLogFileName()
        {
            string strLogFolder = AppDomain.CurrentDomain.BaseDirectory + "log\\";
            // The file name changes whenever Util.getCurDate() does, and the folder is created on
            // demand.
            string fileName = strLogFolder + "Launcher_" + Util.getCurDate() + ".log";

            if (!Directory.Exists(strLogFolder))
            {
                Directory.CreateDirectory(strLogFolder);
            }
            return fileName;
        }

        /// <summary>로그 남기기</summary>
        /// <param name="filePath"></param>
        /// <param name="message"></param>
        public void _writeToFile(string filePath, string message)
        {
            // The lock serialises appends made through this instance; each line reopens the file
            // in append mode and closes it.
            lock (lockObj)
            {
                using (StreamWriter writer = new StreamWriter(filePath, true))
                {
                    writer.WriteLine(message);
                    writer.Close();
                }
            }
        }
        #endregion

        public override string ToString()
        {
            StringBuilder strData = new StringBuilder();

            // Joins lstLog entries, each followed by CRLF.
            for (int i = 0; i < lstLog.Count; i++)
            {
                strData.Append(lstLog[i]);
                strData.Append("\r\n");
            }
            return strData.ToString();
        }
    }
}
