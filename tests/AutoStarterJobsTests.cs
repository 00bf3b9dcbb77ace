/*
 * Runs the AlleRex auto starter's date, login, auto-start and trader-check jobs against the
 * ApiStub HTTP server. In the stub's data, member01/pass01 resolves to UID 1001 and @sec@b2b01 to
 * the B2B UID 1003. Every job works on the shared GlobalData instance. Date info must be loaded
 * before a login, because the stub rejects any login whose YMD is not today. Private frmMain
 * handlers and checks are reached through reflection.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using AlleRex;
using Xunit;

namespace Tests
{
    // The auto starter's jobs against the API stand-in (test.sh starts it and sets URL_APIs).
    public class AutoStarterJobsTests
    {
        private static string ConfigPath = AppDomain.CurrentDomain.BaseDirectory + "autostarter_config.ini";

        /// <summary>
        /// Loads the date guide first so the login carries today's date. SaveLogin both logs in and
        /// writes the config file. On failure, the assert message shows the server's error text.
        /// </summary>
        private static GlobalData LoggedIn(string strID, string strPW)
        {
            GlobalData.GetInst().LoadDateInfo();
            Assert.True(new frmLogin().SaveLogin(strID, strPW), GlobalData.GetInst().LoginUserInfo.strLoginErrorMsg);
            return GlobalData.GetInst();
        }

        /// <summary>
        /// Reflection on non-public instance methods. A misspelt name makes GetMethod return null,
        /// so the Invoke call throws a NullReferenceException.
        /// </summary>
        private static object Call(frmMain main, string strMethod, params object[] args)
        {
            return typeof(frmMain).GetMethod(strMethod, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(main, args);
        }

        [Fact]
        public void DateGuideLoadsFromServer()
        {
            // The stub sets SHOW_YMD to today. NEXT_YMD is the first business day from today
            // onward, and DATA_YMD is the first business day from yesterday backward. yyyyMMdd
            // strings sort ordinally in date order, so next >= show > data. On a Saturday, for
            // example, next is Monday and data is Friday.
            GlobalData.GetInst().LoadDateInfo();
            CommonClass.NSDataGuide ymd = GlobalData.GetInst().GenTraderYMD;
            Assert.True(ymd.bLoadDateGuide);
            Assert.Equal(DateTime.Now.ToString("yyyyMMdd"), ymd.strShowYMD);
            Assert.Equal(ymd.strShowYMD, ymd.strGenTraderBasicYMD);
            Assert.True(string.CompareOrdinal(ymd.strNextYMD, ymd.strShowYMD) >= 0);
            Assert.True(string.CompareOrdinal(ymd.strDataYMD, ymd.strShowYMD) < 0);
        }

        [Fact]
        public void LoginSetupIsCheckedSavedAndAcceptedAtNextStart()
        {
            // The file is removed first, so its existence below proves that the login saved it.
            File.Delete(ConfigPath);
            GlobalData data = LoggedIn("member01", "pass01");
            // The stub reports nsMemberUID 1001. nsMobile is 1 only when the member has a stored
            // mobile. The terms and real-trade flags come from the member's data.
            Assert.Equal("1001", data.LoginUserInfo.strMemberUID);
            Assert.True(data.LoginUserInfo.bCheckTerms && data.LoginUserInfo.bAuthMobile && data.LoginUserInfo.bUseRealTrade);
            Assert.True(File.Exists(ConfigPath));

            // 다음 실행: 저장된 로그인(TYPE=1)을 GetAutoStarterLoginInfo 로 다시 확인
            data.InitLoadLoginInfo();
            // Clearing the in-memory login and user info leaves only the saved file to drive the
            // next-start check.
            data.InitAutoStarterUserInfo();
            data.LoadLoginInfo();
            Assert.Equal("1", data.SaveLoginInfo.strType);
            // The stub accepts GetAutoStarterLoginInfo only when the encoded ID and the
            // MemberKey/AuthKey pair all match the same member.
            data.CheckLoginInfo();
            Assert.True(data.LoginUserInfo.bUserInfoCheck);
            Assert.Equal("1001", data.LoginUserInfo.strMemberUID);

            // B2B 회원(TYPE=0)은 다음 실행 때 GetGenTraderLoginInfo 로 새로 로그인
            LoggedIn("@sec@b2b01", "");
            data.InitLoadLoginInfo();
            data.InitAutoStarterUserInfo();
            data.LoadLoginInfo();
            Assert.Equal("0", data.SaveLoginInfo.strType);
            Assert.True(data.SaveLoginInfo.bB2BUser);
            data.CheckLoginInfo();
            Assert.True(data.LoginUserInfo.bUserInfoCheck);
            Assert.Equal("1003", data.LoginUserInfo.strMemberUID);
            File.Delete(ConfigPath);
        }

        [Fact]
        public void WrongLoginShowsServerErrorAndSavesNothing()
        {
            File.Delete(ConfigPath);
            GlobalData.GetInst().LoadDateInfo();
            Assert.False(new frmLogin().SaveLogin("member01", "wrong"));
            // ERROR4 is the stub's wrong-password answer. ERROR7, below, means no member matched
            // the ID. Both are compared through the same message mapping the client uses.
            Assert.Equal(Util.GetLoginErrorMsg("ERROR4", false), GlobalData.GetInst().LoginUserInfo.strLoginErrorMsg);
            Assert.NotEqual("", GlobalData.GetInst().LoginUserInfo.strLoginErrorMsg);
            Assert.False(new frmLogin().SaveLogin("nobody", "pass01"));
            Assert.Equal(Util.GetLoginErrorMsg("ERROR7", false), GlobalData.GetInst().LoginUserInfo.strLoginErrorMsg);
            // Neither failed login may write the config file.
            Assert.False(File.Exists(ConfigPath));

            // 저장된 로그인이 서버와 맞지 않으면(다른 회원코드) 자동 모드가 되지 않음
            GlobalData data = GlobalData.GetInst();
            // The saved state is set directly in memory, with no config file behind it.
            data.SaveLoginInfo.strAuto = "1002";
            data.SaveLoginInfo.strType = "1";
            data.SaveLoginInfo.bSaveInfo = true;
            data.CheckLoginInfo();
            Assert.False(data.LoginUserInfo.bUserInfoCheck);
        }

        [Fact]
        public void AutoStartRunsAndStops()
        {
            GlobalData data = LoggedIn("member01", "pass01");
            data.GenTraderYMD.strNextYMD = "";   // 영업일이 아닌 날: 즉시 실행 없음
            using (frmMain main = new frmMain())
            {
                // The two nulls stand in for the event sender and arguments.
                Call(main, "btnAutoStart_Click", null, null);
                // The run flag is set even when nothing is started right away, and StopAutoStart
                // clears it.
                Assert.True(data.AutoStarterInfo.bAutoStarterRun);
                main.StopAutoStart();
                Assert.False(data.AutoStarterInfo.bAutoStarterRun);

                // 영업일이라도 작동 시간 밖이면 즉시 실행 없음 (실행하면 없는 WelroTia.exe 로 예외)
                data.GenTraderYMD.strNextYMD = data.GenTraderYMD.strGenTraderBasicYMD;
                // Opening two hours ago and closing one hour ago puts the present moment after
                // closing time. The test has no assert and passes as long as no exception is
                // thrown.
                frmMain.dtOpenTime = DateTime.Now.AddHours(-2);
                frmMain.dtCloseTime = DateTime.Now.AddHours(-1);
                Call(main, "btnAutoStart_Click", null, null);
                main.StopAutoStart();
            }
            File.Delete(ConfigPath);
        }

        [Fact]
        public void TraderCheckFallsBackToServerStatus()
        {
            GlobalData data = LoggedIn("member01", "pass01");
            using (frmMain main = new frmMain())
            {
                // The stub answers status "1" only while /proc shows a process whose arguments end
                // in NSTrader.exe and include the member UID. No such process runs yet.
                Assert.False((bool)Call(main, "sendPing"));

                // Climbs four levels from the test output folder to the repository root.
                string strTrader = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/NSTrader/bin/NSTrader.exe"));
                // Arguments are the auto flag, UID, real-trade flag and ID. 1001 is member01's
                // UID, so the stub's /proc check can match it.
                Process.Start(new ProcessStartInfo("mono", "\"" + strTrader + "\" 1 1001 True member01") { UseShellExecute = false });
                try
                {
                    // Polls up to 40 × 250 ms, which is 10 s, for a process named NSTrader. The
                    // stub program relaunches itself under that name.
                    for (int i = 0; i < 40 && !Util.CheckProcess("NSTrader"); i++)
                    {
                        Util.Delay(250);
                    }
                    Assert.True((bool)Call(main, "sendPing"));
                }
                finally
                {
                    // Killed in finally, so a failed assert does not leave a trader running into
                    // later tests.
                    Util.KillProcess("NSTrader");
                }
            }
            File.Delete(ConfigPath);
        }
    }
}
