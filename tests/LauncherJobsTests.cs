/*
 * Exercises the WelroTia launcher against the ApiStub server and its download folder: login and
 * trader arguments, auto-starter arguments, terms consent, mobile authentication, saving of
 * versions and login, and download, unpack and start of the trader package. Most tests use
 * member02/pass02, whom the stub resolves to UID 1002. Terms consent and a checked mobile change
 * the stub's in-memory member, so they last only while that stub process runs.
 */
using System;
using System.IO;
using System.Linq;
using WelroTia;
using Xunit;

namespace Tests
{
    // The launcher's jobs against the API and download stand-in (test.sh starts it and sets the URL_ settings).
    public class LauncherJobsTests
    {
        /// <summary>
        /// The test output folder, where the launcher's config files and the unpacked package
        /// folder end up.
        /// </summary>
        private static string Here = AppDomain.CurrentDomain.BaseDirectory;

        private static frmMain LoggedIn(string strID, string strPW)
        {
            Assert.True(GlobalData.GetInst().LoadDateInfo());
            frmMain main = new frmMain();
            // The assert message carries the server's error text when login fails.
            Assert.True(main.Login(strID, strPW), GlobalData.GetInst().GenTraderUserInfo.strLoginErrorMsg);
            return main;
        }

        /// <summary>
        /// The loader reports through the callback. Polling lasts up to 100 × 100 ms, which is 10
        /// s, and 0 means no result arrived in time. The tests below expect 1 for an up-to-date
        /// version, 2 after a download and unpack, and 3 for a failed download.
        /// </summary>
        private static int WaitForResult(FileDownLoader loader)
        {
            int nResult = 0;
            loader.Init(new System.Windows.Forms.ProgressBar(), new System.Windows.Forms.Label(), n => nResult = n);
            loader.Start();
            for (int i = 0; i < 100 && nResult == 0; i++)
            {
                Util.Delay(100);
            }
            return nResult;
        }

        [Fact]
        public void LoginSetsMemberAndTraderArguments()
        {
            using (frmMain main = LoggedIn("member02", "pass02"))
            {
                Assert.Equal("1002", GlobalData.GetInst().GenTraderUserInfo.strMemberUID);
                Assert.Equal("1002", GlobalData.GetInst().SaveLoginInfo.strAuto);
                // After a normal login the trader gets UID, real-trade flag and ID. Started from
                // the auto starter, it also gets a leading "1" (see the next test).
                Assert.Equal(new[] { "1002", "False", "member02" }, main.TraderArgs);

                // A wrong password gives the stub's ERROR4.
                Assert.False(main.Login("member02", "wrong"));
                Assert.Equal(Util.GetLoginErrorMsg("ERROR4", false), GlobalData.GetInst().GenTraderUserInfo.strLoginErrorMsg);
                Assert.True(main.Login("@sec@b2b01", ""));
                Assert.True(GlobalData.GetInst().GenTraderUserInfo.bB2BUser);
                Assert.Equal("1003", GlobalData.GetInst().GenTraderUserInfo.strMemberUID);
            }
        }

        [Fact]
        public void AutoStarterArgumentsSkipTheLogin()
        {
            using (frmMain main = new frmMain())
            {
                // An auto flag of "0" is refused. With "1", the arguments after the exe name
                // become TraderArgs unchanged.
                Assert.False(main.SetAutoStart(new[] { "WelroTia.exe", "0" }));
                Assert.True(main.SetAutoStart(new[] { "WelroTia.exe", "1", "1001", "True", "member01" }));
                Assert.True(GlobalData.GetInst().GenTraderUserInfo.bAutoStarter);
                Assert.True(GlobalData.GetInst().GenTraderUserInfo.bUseRealTrade);
                Assert.Equal("member01", GlobalData.GetInst().SaveLoginInfo.strID);
                Assert.Equal(new[] { "1", "1001", "True", "member01" }, main.TraderArgs);
            }
        }

        [Fact]
        public void TermsConsentIsRecorded()
        {
            using (LoggedIn("member02", "pass02"))
            {
                Assert.True(RalbeDor.GetInst().PutTerms("1002"));
                // 9999 fits no member's MemberKey/AuthKey, so the stub answers ERROR2.
                Assert.False(RalbeDor.GetInst().PutTerms("9999"));
            }
            using (LoggedIn("member02", "pass02"))
            {
                // A fresh login reads nsCheckTerms from the member that the earlier PutTerms
                // marked in the stub.
                Assert.True(GlobalData.GetInst().GenTraderUserInfo.bCheckTerms);
            }
        }

        [Fact]
        public void MobileAuthSendsAndChecksTheCode()
        {
            string strError;
            // The stub requires ^01[016789][0-9]{7,8}$, which "12345" fails with ERROR1.
            // "01012345678" passes the pattern but already belongs to another member, which gives
            // ERROR4.
            Assert.False(RalbeDor.GetInst().SendGenTraderMobileAuth("1002", "12345", out strError));
            Assert.Equal(Util.GetMobileAuthErrorMsg("ERROR1", false), strError);
            Assert.False(RalbeDor.GetInst().SendGenTraderMobileAuth("1002", "01012345678", out strError));
            Assert.Equal(Util.GetMobileAuthErrorMsg("ERROR4", false), strError);

            Assert.True(RalbeDor.GetInst().SendGenTraderMobileAuth("1002", "01055556666", out strError));
            // The stub appends "SMS to <mobile>: <code>" to sms.log in its working folder. The
            // last such line's final token is the six-digit code.
            string strCode = File.ReadAllLines(Path.Combine(Here, "../../../../stubs/run/sms.log")).Last(l => l.StartsWith("SMS to 01055556666: ")).Split(' ').Last();
            // The wrong code is picked so it can never equal the real one.
            Assert.False(RalbeDor.GetInst().CheckGenTraderMobileAuth("1002", "01055556666", strCode == "000000" ? "000001" : "000000"));
            // A correct code stores the mobile on the member. The next login then gets nsMobile 1,
            // which shows as bAuthMobile.
            Assert.True(RalbeDor.GetInst().CheckGenTraderMobileAuth("1002", "01055556666", strCode));
            using (LoggedIn("member02", "pass02"))
            {
                Assert.True(GlobalData.GetInst().GenTraderUserInfo.bAuthMobile);
            }
        }

        [Fact]
        public void VersionsAndLoginAreSavedAndReloaded()
        {
            using (LoggedIn("member02", "pass02"))
            {
                GlobalData.GetInst().LoadSystemInfo();
                Assert.Equal(1.01, GlobalData.GetInst().GenTraderServerSystemInfo.dubTraderVersion);
                GlobalData.GetInst().GenTraderLocalSystemInfo.dubTraderVersion = 1.01;
                Setting.GetInst().InfoSave(GlobalData.GetInst().GenTraderLocalSystemInfo, GlobalData.GetInst().SaveLoginInfo, false);

                // The version is zeroed in memory, so the 1.01 seen after reloading must have come
                // from the saved file.
                GlobalData.GetInst().GenTraderLocalSystemInfo.dubTraderVersion = 0;
                GlobalData.GetInst().InitLoadLoginInfo();
                GlobalData.GetInst().LoadSystemInfo();
                GlobalData.GetInst().LoadLoginInfo();
                Assert.Equal(1.01, GlobalData.GetInst().GenTraderLocalSystemInfo.dubTraderVersion);
                Assert.Equal("member02", GlobalData.GetInst().SaveLoginInfo.strID);
                Assert.Equal("1002", GlobalData.GetInst().SaveLoginInfo.strAuto);
            }
            File.Delete(Path.Combine(Here, "launcher_config.ini"));
            File.Delete(Path.Combine(Here, "system_config.ini"));
        }

        [Fact]
        public void TraderPackageIsDownloadedUnpackedAndStarted()
        {
            using (frmMain main = LoggedIn("member02", "pass02"))
            {
                // Equal local and server versions mean no download, which gives result 1.
                GlobalData.GetInst().GenTraderServerSystemInfo.dubTraderVersion = 1.01;
                GlobalData.GetInst().GenTraderLocalSystemInfo.dubTraderVersion = 1.01;
                FileDownLoader loader = new FileDownLoader();
                loader.SetFileInfo("TRADER");
                Assert.Equal(1, WaitForResult(loader));

                // An older local version makes the loader download and unpack the package, which
                // gives result 2.
                GlobalData.GetInst().GenTraderLocalSystemInfo.dubTraderVersion = 0.01;
                loader = new FileDownLoader();
                loader.SetFileInfo("TRADER");
                Assert.Equal(2, WaitForResult(loader));
                Assert.True(File.Exists(Path.Combine(Here, "package/NSTrader.exe")));

                // 다운로드 실패(서버에 파일 없음)는 실패로 알리고 풀어 둔 패키지를 지우지 않음
                string strDownloadUrl = Environment.GetEnvironmentVariable("URL_DOWNLOAD");
                // The stub serves files only under /GenTrader/Kw/Download/. Other paths fall
                // through to its 404, so the download fails with result 3.
                Environment.SetEnvironmentVariable("URL_DOWNLOAD", strDownloadUrl.Replace("/Download/", "/Missing/"));
                try
                {
                    FileDownLoader failing = new FileDownLoader();
                    failing.SetFileInfo("TRADER");
                    Assert.Equal(3, WaitForResult(failing));
                    Assert.True(File.Exists(Path.Combine(Here, "package/NSTrader.exe")));
                }
                finally
                {
                    // Restored in finally, so a failed assert cannot break later tests.
                    Environment.SetEnvironmentVariable("URL_DOWNLOAD", strDownloadUrl);
                }

                loader.StartAndExitMe(main.TraderArgs);
                try
                {
                    // Both apps define a Util, so the AlleRex one is named in full. Polling lasts
                    // up to 10 s.
                    for (int i = 0; i < 40 && !AlleRex.Util.CheckProcess("NSTrader"); i++)
                    {
                        Util.Delay(250);
                    }
                    Assert.True(loader.IsApplicationAlreadyRunning("NSTrader"));
                    string strState;
                    // TraderArgs from member02's login hold "1002". The stub's /proc check finds
                    // the started trader, so it reports status "1".
                    Assert.True(AlleRex.RalbeDor.GetInst().GetTraderStatus("1002", out strState));
                    Assert.Equal("1", strState);
                }
                finally
                {
                    // Killed in finally, so no trader outlives the test.
                    Util.KillProcess("NSTrader");
                }
            }
        }
    }
}
