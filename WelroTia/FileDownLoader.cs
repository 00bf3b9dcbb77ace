/*
 * Checks whether a newer build of one of two program types exists. If one does, it stops the
 * running copy, downloads the new file with WebClient and, for the TRADER type, unpacks the zip
 * beside the application. Callers construct the object, then call Init to attach the UI controls
 * and the result callback, SetFileInfo to choose the type, and Start; the rest runs in WebClient's
 * progress and completion events. Every step reads the shared DownLoadInfo record that SetFileInfo
 * fills. The callback reports 1 when already current, 2 when the file is downloaded and ready, and
 * 3 on failure, and StartAndExitMe then launches the stored executable.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Diagnostics;
using System.IO.Compression;
using System.Net;
using System.Windows.Forms;

namespace WelroTia
{
    class FileDownLoader
    {
        #region [지역변수 선언]
        /// <summary>
        /// Receives the outcome code; it stays null until Init runs, which is why several paths
        /// check it before calling.
        /// </summary>
        protected DelegateOnResult delegateOnResult;
        private ProgressBar barUpdate;
        private Label lbDownload;
        /// <summary>
        /// One client is reused for the download, so its event handlers are attached once, in Init.
        /// </summary>
        private WebClient m_client { get; set; }
        private DownLoadInfo downloadInfo { get; set; }
        #endregion

        #region [생성자.1]
        public FileDownLoader()
        {
            m_client = new WebClient();
            downloadInfo = new DownLoadInfo();
        }
        #endregion

        #region [함수.1.1 : 다운로드 초기설정]

        /// <summary>초기설정</summary>
        /// <param name="_bar"></param>
        /// <param name="_label"></param>
        /// <param name="_delegate"></param>
        public void Init(ProgressBar _bar, Label _label, DelegateOnResult _delegate)
        {
            // Must run before Start, because the handlers and controls set here are used by every
            // later step; each call adds another subscription, so calling Init twice makes each
            // event run the handlers twice.
            m_client.DownloadProgressChanged += m_client_DownloadProgressChanged;
            m_client.DownloadFileCompleted += m_client_DownloadFileCompleted;
            barUpdate = _bar;
            lbDownload = _label;
            delegateOnResult = _delegate;
        }

        /// <summary>각 종 설정</summary>
        /// <param name="strFIleType"></param>
        public void SetFileInfo(string strFIleType)
        {
            // Paths are joined by plain concatenation, so LOCAL_PATH gets a trailing backslash and
            // DOWNLOAD_URL must end in a slash for the file name to append correctly.
            downloadInfo.LOCAL_PATH = AppDomain.CurrentDomain.BaseDirectory + "\\";
            downloadInfo.DOWNLOAD_URL = Environment.GetEnvironmentVariable("URL_DOWNLOAD") ?? "https://downloads.example/GenTrader/Kw/Download/";

            // strFIleType must not be null since ToUpper is called on it; upper-casing makes
            // matching case-insensitive, e.g. "trader" selects the TRADER case.
            string strType = strFIleType.ToUpper();
            string _processName = "";
            string _downloadFIleName = "";
            string _fileName = "";
            // An unrecognised type leaves the three names empty while UPDATE_TYPE still takes the
            // upper-cased text; GetFileVersion then returns 0.0 for both sides, so Start reports 1
            // without downloading.
            switch (strType)
            {
                case "AUTOSTARTER":
                    _processName = "AlleRex";
                    _downloadFIleName = "AlleRex.exe";
                    _fileName = "AlleRex.exe";
                    break;
                case "TRADER":
                    _processName = "NSTrader";
                    // For TRADER the downloaded file is a zip, and the executable path points
                    // inside the package folder it is extracted to.
                    _downloadFIleName = "package.zip";
                    _fileName = "package/NSTrader.exe";
                    break;
            }
            downloadInfo.UPDATE_TYPE = strType;
            downloadInfo.PROCESS_NAME = _processName;
            downloadInfo.PATH_DOWNLOAD_FILE = _downloadFIleName;
            downloadInfo.PATH_EXE_FILE = _fileName;
        }
        #endregion

        #region [함수.1.2 : 다운로드 시작]
        public void Start()
        {
            // Both versions come from GlobalData, which LoadSystemInfo must have filled; a side
            // that failed to load holds 0.01, so e.g. server 1.2 against an unloaded local side
            // gives 1.2 > 0.01 and triggers a download.
            double serverVer = GetFileVersion(downloadInfo.UPDATE_TYPE, true);  //서버 업데이트할 버전
            double localVer = GetFileVersion(downloadInfo.UPDATE_TYPE, false);  //내 쪽 업데이트 된 버전

            if (serverVer > localVer)
            {
                bool bSuccessKill = false;

                string strProcessName = downloadInfo.PROCESS_NAME;

                // Up to 20 kill-and-check rounds with no pause between them, stopping at the first
                // round where no process of that name remains; GetProcessesByName expects the name
                // without ".exe", which matches PROCESS_NAME.
                for (int i = 0; i < 20; i++)
                {
                    Util.KillProcess(strProcessName);
                    if (IsApplicationAlreadyRunning(strProcessName) == false)
                    {
                        bSuccessKill = true;
                        break;
                    }
                }

                if (bSuccessKill)
                {
                    // Progress is reset before the asynchronous download begins so the bar starts
                    // from zero.
                    barUpdate.Value = 0;
                    lbDownload.Text = "패키지 파일 다운로드중 ...";
                    DownloadNext();
                }
                else
                {
                    // If the process still exists after all rounds, nothing is downloaded and the
                    // caller gets 3.
                    MessageBox.Show("프로그램 업데이트 중 오류가 발생하였습니다.");
                    delegateOnResult(3);
                }
            }
            else
            {
                if (delegateOnResult != null)
                {
                    delegateOnResult(1);
                }
            }
        }

        public bool IsApplicationAlreadyRunning(string strProcessName)
        {
            // True when at least one process with exactly this name exists.
            Process[] p = Process.GetProcessesByName(strProcessName);
            bool bAlreadyRunning = false;

            try
            {
                if (p.Length > 0)
                {
                    bAlreadyRunning = true;
                }
                return bAlreadyRunning;
            }
            catch (Exception)
            {
                return bAlreadyRunning;
            }
        }


        /// <summary>서버 혹은 로컬 환경에 파일 버전을 리턴해준다.</summary>
        /// <param name="strType"></param>
        /// <param name="bServer"></param>
        /// <returns></returns>
        private double GetFileVersion(string strType, bool bServer)
        {
            double retVal = 0.0;

            // Unknown types fall through and yield 0.0 for both server and local, which never
            // satisfies the server > local test in Start.
            switch (strType)
            {
                case "AUTOSTARTER":
                    retVal = bServer ? GlobalData.GetInst().GenTraderServerSystemInfo.dubGenStarterVersion : GlobalData.GetInst().GenTraderLocalSystemInfo.dubGenStarterVersion;
                    break;
                case "TRADER":
                    retVal = bServer ? GlobalData.GetInst().GenTraderServerSystemInfo.dubTraderVersion : GlobalData.GetInst().GenTraderLocalSystemInfo.dubTraderVersion;
                    break;
            }
            return retVal;
        }

        /// <summary>파일 다운로드</summary>
        private void DownloadNext()
        {
            try
            {
                // The remote URL and the local target share the same file name, and any stale copy
                // is deleted first; a malformed URI or a locked file lands in the catch and is
                // reported as 3, since the download never started.
                Uri pathURI = new Uri(downloadInfo.DOWNLOAD_URL + downloadInfo.PATH_DOWNLOAD_FILE);
                string filePath = downloadInfo.LOCAL_PATH + downloadInfo.PATH_DOWNLOAD_FILE;

                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
                m_client.DownloadFileAsync(pathURI, filePath);
            }
            catch (Exception)
            {
                lbDownload.Text = "프로그램 다운로드 도중 오류가 발생하였습니다.";
                if (delegateOnResult != null)
                {
                    delegateOnResult(3);
                }
            }
        }
        #endregion

        public void StartAndExitMe(string[] arrArg = null)
        {
            // Stops any running copy, then launches LOCAL_PATH + PATH_EXE_FILE from the
            // application folder.
            Util.KillProcess(downloadInfo.PROCESS_NAME);

            Process Prs = new Process();
            Prs.StartInfo.FileName = downloadInfo.LOCAL_PATH + downloadInfo.PATH_EXE_FILE; //실행할 파일

            // Only argument arrays of exactly 3 or 4 items are passed on, joined by single spaces;
            // null or any other length launches with no arguments, and items containing spaces are
            // not quoted.
            if (arrArg != null)
            {
                if (arrArg.Length == 3)
                {
                    Prs.StartInfo.Arguments = string.Format("{0} {1} {2}", arrArg[0], arrArg[1], arrArg[2]); //실행할 파일의 인수
                }
                else if (arrArg.Length == 4)
                {
                    Prs.StartInfo.Arguments = string.Format("{0} {1} {2} {3}", arrArg[0], arrArg[1], arrArg[2], arrArg[3]); //실행할 파일의 인수
                }
            }

            Prs.StartInfo.RedirectStandardOutput = false; //true로 설정하면 프로세스 실행 창에 값을 넘겨준다. 이때는 UseShellExecute를 반드시 false로 해주어야 한다.
            Prs.StartInfo.UseShellExecute = true; //true이면 운영체제 쉘을 사용하고 false이면 쉘을 사용하지 않고 바로 실행한다.
            Prs.StartInfo.CreateNoWindow = false; //실행할 창을 보이게 한다.
            Prs.Start(); //실행
        }

        #region 다운로드 처리 관련 이벤트
        /// <summary>파일 다운로드 처리 이벤트</summary>
        private void m_client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // When the download is started from the UI thread, WebClient raises this event through
            // the captured synchronization context, so the controls are updated directly;
            // ProgressPercentage runs 0–100, matching the default bar range.
            lbDownload.Text = "다운로드 중입니다. (파일명:" + downloadInfo.PATH_DOWNLOAD_FILE + ")";
            barUpdate.Value = e.ProgressPercentage;
        }

        /// <summary>파일 다운로드 완료 이벤트</summary>
        private void m_client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // An error or a cancellation ends the run with 3, and the downloaded file is not used.
            if (e.Error != null || e.Cancelled)
            {
                lbDownload.Text = "프로그램 다운로드 도중 오류가 발생하였습니다.";
                if (delegateOnResult != null)
                {
                    delegateOnResult(3);
                }
                return;
            }
            lbDownload.Text = "다운로드가 완료되었습니다.";

            if ("TRADER".Equals(downloadInfo.UPDATE_TYPE))
            {
                try
                {
                    string strFullFileName = downloadInfo.LOCAL_PATH + downloadInfo.PATH_DOWNLOAD_FILE;
                    // The extract folder is emptied first because ZipFile.ExtractToDirectory
                    // throws when a target file already exists; any failure while deleting or
                    // extracting is reported as 3.
                    string strExtractPath = downloadInfo.LOCAL_PATH + "package/";
                    Util.RecursiveDelete(new DirectoryInfo(strExtractPath));

                    ZipFile.ExtractToDirectory(strFullFileName, strExtractPath);
                    if (delegateOnResult != null)
                    {
                        // 2 means the new executable is in place for StartAndExitMe to run.
                        delegateOnResult(2);
                    }
                }
                catch (Exception)
                {
                    lbDownload.Text = "압축 해제중 오류가 발생하였습니다.";
                    //압축 해제에 실패했다는 메세지
                    if (delegateOnResult != null)
                    {
                        delegateOnResult(3);
                    }
                }
            }
            else
            {
                // Non-zip types need no extraction, because the downloaded file is itself the
                // executable.
                delegateOnResult(2);
            }
        }

        #endregion

        #region [서브 클래스]
        /// <summary>
        /// Holds the settings that SetFileInfo writes and every later step reads; all properties
        /// start as empty strings, so concatenations made before SetFileInfo never meet null.
        /// </summary>
        private class DownLoadInfo
        {
            public string UPDATE_TYPE { get; set; }
            public string PROCESS_NAME { get; set; }
            public string LOCAL_PATH { get; set; }
            public string DOWNLOAD_URL { get; set; }
            public string PATH_DOWNLOAD_FILE { get; set; }
            public string PATH_EXE_FILE { get; set; }


            public DownLoadInfo()
            {
                UPDATE_TYPE = "";
                PROCESS_NAME = "";
                LOCAL_PATH = "";
                DOWNLOAD_URL = "";
                PATH_DOWNLOAD_FILE = "";
                PATH_EXE_FILE = "";
            }
        }

        /// <summary>
        /// Result codes used in this class: 1 no update needed, 2 download finished, 3 any failure.
        /// </summary>
        public delegate void DelegateOnResult(int nResult);

        #endregion
    }
}
