/*
 * Reads and writes two INI files in the application folder: one holds saved login details, the
 * other the local starter, launcher and trader version numbers. It also fetches the server's
 * version numbers as JSON through Util.RequestAPI. Callers share one instance obtained from
 * GetInst. A missing or empty version value becomes 0.01. The loaders turn certain failures into a
 * null result, and the savers log failures instead of throwing.
 */
using System;
using System.IO;

namespace WelroTia
{
    internal class Setting
    {
        #region Variables
        /// <summary>
        /// Created lazily by GetInst and then shared by every caller; nothing else here assigns it.
        /// </summary>
        private static Setting _Setting = null;
        #endregion

        #region Internal member functions

        // 인스턴스 반환 메소드
        public static Setting GetInst()
        {
            // The first call creates the instance, and every later call returns that same object.
            if (_Setting == null) _Setting = new Setting();

            return _Setting;
        }

        // 전체 경로 반환 메소드
        public String GetFilePath(string strFileName)
        {
            // Plain concatenation, relying on BaseDirectory ending in a separator, so "C:\App\"
            // plus "launcher_config.ini" gives "C:\App\launcher_config.ini".
            return AppDomain.CurrentDomain.BaseDirectory + strFileName;
        }

        // 로그인 정보 읽기
        public CommonClass.NSSaveLoginInfo LoadSaveLoginInfo()
        {
            CommonClass.NSSaveLoginInfo loginSaveInfo = new CommonClass.NSSaveLoginInfo();

            // Only FileNotFoundException is mapped to null here; any other exception from the
            // parser reaches the caller.
            try
            {
                string fileName = "launcher_config.ini";
                IniParser parser = new IniParser(GetFilePath(fileName));

                // Missing keys become empty strings, so callers never see null fields; a present
                // key is looked up twice.
                loginSaveInfo.strID = (parser.GetSetting("settings", "ID") == null) ? "" : parser.GetSetting("settings", "ID");
                loginSaveInfo.strYMD = (parser.GetSetting("settings", "YMD") == null) ? "" : parser.GetSetting("settings", "YMD");
                loginSaveInfo.strAuto = (parser.GetSetting("settings", "AUTO") == null) ? "" : parser.GetSetting("settings", "AUTO");
                // TYPE defaults to "0" when the key is absent, whereas SaveLoginData always writes
                // "1".
                loginSaveInfo.strType = (parser.GetSetting("settings", "TYPE") == null) ? "0" : parser.GetSetting("settings", "TYPE");

                return loginSaveInfo;
            }
            catch (FileNotFoundException)
            {
                return null;
            }
        }

        // 서버 시스템 버전 정보 읽기
        public CommonClass.MelriTecSystemInfo LoadServerSystemInfo()
        {
            CommonClass.MelriTecSystemInfo systeminfo = new CommonClass.MelriTecSystemInfo();

            try
            {
                // Uses the address from the environment variable, or the built-in one when it is
                // unset. RequestAPI returns "" on failure, and deserializing "" yields null, which
                // the next line returns.
                CommonClass.SystemVersionInfo version = Newtonsoft.Json.JsonConvert.DeserializeObject<CommonClass.SystemVersionInfo>(Util.RequestAPI(Environment.GetEnvironmentVariable("URL_SYSTEM_VERSION") ?? "https://updates.example/GenTrader/Kw/Download/system_version.txt"));

                if (version == null) return null;

                // An empty or missing version falls back to 0.01, and a non-numeric one makes
                // double.Parse throw, which the catch below turns into null.
                systeminfo.dubGenStarterVersion = string.IsNullOrEmpty(version.starter) ? 0.01 : double.Parse(version.starter);
                systeminfo.dubLauncherVersion = string.IsNullOrEmpty(version.launcher) ? 0.01 : double.Parse(version.launcher);
                systeminfo.dubTraderVersion = string.IsNullOrEmpty(version.trader) ? 0.01 : double.Parse(version.trader);

                return systeminfo;
            }
            catch (Exception)
            {
                // Unlike the local loaders, any exception here, including network and JSON errors,
                // gives null.
                return null;
            }
        }

        // 로컬 시스템 버전 정보 읽기
        public CommonClass.MelriTecSystemInfo LoadLocalSystemInfo()
        {
            CommonClass.MelriTecSystemInfo systeminfo = new CommonClass.MelriTecSystemInfo();

            try
            {
                string fileName = "system_config.ini";
                IniParser parser = new IniParser(GetFilePath(fileName));

                // A missing key returns null, which the IsNullOrEmpty checks below handle:
                // STARTER=1.25 gives 1.25, and no STARTER line gives 0.01.
                string dub_starter = parser.GetSetting("settings", "STARTER");
                string dub_launcher = parser.GetSetting("settings", "LAUNCHER");
                string dub_trader = parser.GetSetting("settings", "TRADER");

                systeminfo.dubGenStarterVersion = string.IsNullOrEmpty(dub_starter) ? 0.01 : double.Parse(dub_starter);
                systeminfo.dubLauncherVersion = string.IsNullOrEmpty(dub_launcher) ? 0.01 : double.Parse(dub_launcher);
                systeminfo.dubTraderVersion = string.IsNullOrEmpty(dub_trader) ? 0.01 : double.Parse(dub_trader);

                return systeminfo;
            }
            catch (FileNotFoundException)
            {
                // A malformed number throws FormatException, which is not caught here and
                // propagates.
                return null;
            }
        }

        // 버전, 로그인 정보 저장
        public void InfoSave(CommonClass.MelriTecSystemInfo _saveSystemInfo, CommonClass.NSSaveLoginInfo _saveLoginInfo, bool bB2BUser)
        {
            // System versions are saved before login data, and each save logs its own failure, so
            // a failure in the first does not stop the second.
            SaveSystemData(_saveSystemInfo);
            SaveLoginData(_saveLoginInfo, bB2BUser);
        }

        // 로컬 시스템 정보 저장
        public void SaveSystemData(CommonClass.MelriTecSystemInfo _saveSystemInfo)
        {
            try
            {
                // Built from an empty parser rather than from the file on disk.
                IniParser parser = new IniParser();

                parser.AddSetting("settings", "STARTER", _saveSystemInfo.dubGenStarterVersion.ToString());
                parser.AddSetting("settings", "LAUNCHER", _saveSystemInfo.dubLauncherVersion.ToString());
                parser.AddSetting("settings", "TRADER", _saveSystemInfo.dubTraderVersion.ToString());

                string fileName = "system_config.ini";
                parser.SaveSettings(GetFilePath(fileName));
                LogTrace.GetInst().AddLog(false, "PelbeVan System 설정정보 저장 성공");
            }
            catch (Exception)
            {
                LogTrace.GetInst().AddLog(false, "PelbeVan System 설정정보 저장 실패");
            }
        }

        // 로그인 정보 저장
        public void SaveLoginData(CommonClass.NSSaveLoginInfo _saveLoginInfo, bool bB2BUser)
        {
            try
            {
                IniParser parser = new IniParser();

                // ID & Date Seed 암호화
                string strLoginDate = GlobalData.GetInst().GenTraderYMD.strShowYMD;
                string strEncID = _saveLoginInfo.strID;
                string strYMD = "";
                string strAuto = _saveLoginInfo.strAuto;

                // For non-B2B users the ID is passed through SeedUtil.GetLoginSeedEnc with the
                // login date, then Base64; B2B IDs are stored as given.
                if (bB2BUser == false)
                {
                    strEncID = SeedUtil.GetLoginSeedEnc(strEncID, "ID", strLoginDate);
                    strEncID = SeedUtil.GetBase64Enc(strEncID);
                }

                // With an empty ID, YMD stays "" and AUTO is written exactly as passed in, without
                // encoding.
                if (string.IsNullOrEmpty(strEncID) == false)
                {
                    strYMD = SeedUtil.GetSeedEnc(strLoginDate);
                    strYMD = SeedUtil.GetBase64Enc(strYMD);

                    if (string.IsNullOrEmpty(strAuto) == false)
                    {
                        // Appends the login date without its first two characters, so a value
                        // "ABCDEFGH" adds "CDEFGH"; a date shorter than two characters throws and
                        // is logged below as a save failure.
                        strAuto += strLoginDate.Substring(2);
                        strAuto = SeedUtil.GetSaveSeedEnc(strAuto);
                        strAuto = SeedUtil.GetBase64Enc(strAuto);
                    }
                }

                parser.AddSetting("settings", "ID", strEncID);
                parser.AddSetting("settings", "YMD", strYMD);
                parser.AddSetting("settings", "AUTO", strAuto);

                // Always written as "1", whatever bB2BUser is.
                parser.AddSetting("settings", "TYPE", "1");

                string fileName = "launcher_config.ini";
                parser.SaveSettings(GetFilePath(fileName));

                LogTrace.GetInst().AddLog(false, "PelbeVan Launcher 설정정보 저장 성공");
            }
            catch (Exception)
            {
                // Failures are only logged; the caller gets no return value or exception to detect
                // them.
                LogTrace.GetInst().AddLog(false, "PelbeVan Launcher 설정정보 저장 실패");
            }
        }
        #endregion

    }
}
