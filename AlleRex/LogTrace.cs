/*
 * Appends encrypted, time-stamped lines to a per-date log file under the program's log folder,
 * through one shared LogTrace instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace AlleRex
{
    class LogTrace
    {
        private static LogTrace _LogTrace = null;

        public static LogTrace GetInst()
        {
            if (_LogTrace == null)
            {
                _LogTrace = new LogTrace();
            }

            return _LogTrace;
        }

        private List<string> lstLog = new List<string>();

        private object lockObj = new object();

        public void AddLog(bool bError, string _log)
        {
            // Builds the plain line first. Empty input becomes a bare line break; otherwise it is
            // "[ERROR]" or nothing, then a space and the trimmed text, with braces turned into
            // parentheses. For example, error "a{b}" gives "[ERROR] a(b)". Only the timestamp
            // added next stays unencrypted.
            _log = SeedUtil.GetTextSeedEnc((string.IsNullOrEmpty(_log) ? "\r\n" : string.Format("{0} {1}", bError ? "[ERROR]" : "", _log.Trim())).Replace("{", "(").Replace("}", ")"));
            _log = string.Format("[{0}] {1}", Util.getCurTimeFmt(), _log);

            string strLogFileName = GetLogFileName();
            _writeToFile(strLogFileName, _log);
        }

        public string GetLogFileName()
        {
            string strLogPath = AppDomain.CurrentDomain.BaseDirectory + "log\\";
            // The value from Util.getCurDate goes into the name, so each date gets its own Auto_
            // file. The folder is created on demand.
            string strLogFileName = strLogPath + "Auto_" + Util.getCurDate() + ".log";

            if (!Directory.Exists(strLogPath))
            {
                Directory.CreateDirectory(strLogPath);
            }

            return strLogFileName;
        }

        public void _writeToFile(string filePath, string message)
        {
            // The lock makes appends from this process run one at a time. Each call opens the file
            // in append mode and closes it again.
            lock (lockObj)
            {
                using (StreamWriter writer = new StreamWriter(filePath, true))
                {
                    writer.WriteLine(message);
                    writer.Close();
                }
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < lstLog.Count; i++)
            {
                sb.Append(lstLog[i]);
                sb.Append("\r\n");
            }
            return sb.ToString();
        }
    }
}
