/*
 * Checks the AlleRex SeedUtil encodings by round trip, and checks how Setting and GlobalData write
 * the saved login to autostarter_config.ini and read it back. Test parallelization is turned off
 * for the whole assembly because these tests and the job tests share the GlobalData and Setting
 * instances and the same config files. Each test that writes the file deletes it again, so the
 * next test starts with no saved login.
 */
using System;
using System.IO;
using AlleRex;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class AlleRexTests
    {
        /// <summary>
        /// This is the file that Setting.SaveLoginData writes and LoadLoginInfo reads. It sits
        /// beside the test binaries.
        /// </summary>
        private static string ConfigPath = AppDomain.CurrentDomain.BaseDirectory + "autostarter_config.ini";

        [Fact]
        public void LoginEncodingRoundTrips()
        {
            // The login encoding takes a date. Encoding and decoding must use the same day for the
            // round trip to hold.
            string strYmd = DateTime.Now.ToString("yyyyMMdd");
            string strEncID = SeedUtil.GetLoginSeedEnc("member01", "ID", strYmd);
            // The encoded login is three parts joined by '_'.
            Assert.Equal(3, strEncID.Split('_').Length);
            Assert.Equal("member01", SeedUtil.GetLoginSeedDec(strEncID, "ID", strYmd));
            Assert.Equal("pass01", SeedUtil.GetLoginSeedDec(SeedUtil.GetLoginSeedEnc("pass01", "PW", strYmd), "PW", strYmd));
            // 다른 키로는 풀리지 않음
            Assert.NotEqual("member01", SeedUtil.GetLoginSeedDec(strEncID, "PW", strYmd));
        }

        [Fact]
        public void SaveEncodingRoundTrips()
        {
            // This is a UID-like value. A non-empty result shows that encoding produced something.
            string strEnc = SeedUtil.GetSaveSeedEnc("1001261213");
            Assert.NotEqual("", strEnc);
            Assert.Equal("1001261213", SeedUtil.GetSaveSeedDec(strEnc));
            // Malformed input decodes to an empty string instead of throwing.
            Assert.Equal("", SeedUtil.GetSaveSeedDec("broken"));
        }

        [Fact]
        public void SavedLoginIsReadBack()
        {
            GlobalData data = GlobalData.GetInst();
            // The saved login records the current show date, which is checked against strYMD
            // below.
            data.GenTraderYMD.strShowYMD = DateTime.Now.ToString("yyyyMMdd");
            CommonClass.NSSaveLoginInfo info = new CommonClass.NSSaveLoginInfo { strID = "member01", strAuto = "1001" };
            // When the last argument is false, the entry reads back as type "1" and as not B2B.
            // When it is true (below), the entry reads back as B2B.
            Setting.GetInst().SaveLoginData(info, false);
            // The ID is stored only in encoded form, never as plain text.
            Assert.DoesNotContain("member01", File.ReadAllText(ConfigPath));

            data.LoadLoginInfo();
            Assert.Equal("member01", data.SaveLoginInfo.strID);
            Assert.Equal("1001", data.SaveLoginInfo.strAuto);
            Assert.Equal(data.GenTraderYMD.strShowYMD, data.SaveLoginInfo.strYMD);
            Assert.Equal("1", data.SaveLoginInfo.strType);
            Assert.True(data.SaveLoginInfo.bSaveInfo);
            Assert.False(data.SaveLoginInfo.bB2BUser);

            Setting.GetInst().SaveLoginData(new CommonClass.NSSaveLoginInfo { strID = "@sec@b2b01" }, true);
            data.LoadLoginInfo();
            Assert.Equal("@sec@b2b01", data.SaveLoginInfo.strID);
            Assert.True(data.SaveLoginInfo.bB2BUser);
            File.Delete(ConfigPath);
        }

        [Fact]
        public void MissingSettingsFileClearsLogin()
        {
            File.Delete(ConfigPath);
            // With no file, LoadSaveLoginInfo gives null.
            Assert.Null(Setting.GetInst().LoadSaveLoginInfo());
            // These stale values make it visible that LoadLoginInfo clears the login instead of
            // keeping what it held.
            GlobalData.GetInst().SaveLoginInfo.strID = "old";
            GlobalData.GetInst().SaveLoginInfo.bSaveInfo = true;
            GlobalData.GetInst().LoadLoginInfo();
            Assert.Equal("", GlobalData.GetInst().SaveLoginInfo.strID);
            Assert.False(GlobalData.GetInst().SaveLoginInfo.bSaveInfo);
        }
    }
}
