/*
 * A lazily created single instance that loads and stores the auto-starter login settings in an INI
 * file beside the executable. LoadSaveLoginInfo returns the stored values unchanged. SaveLoginData
 * encrypts them through SeedUtil with the current login date and rewrites the file.
 */
using System;
using System.IO;

namespace AlleRex
{
    internal class Setting
    {
        private static Setting _Setting = null;

        // 오토스타터 설정 파일 (런처와 SeedUtil 키가 달라 별도 파일)
        private const string CONFIG_FILE = "autostarter_config.ini";

        // 인스턴스 반환 메소드
        public static Setting GetInst()
        {
            if (_Setting == null) _Setting = new Setting();

            return _Setting;
        }

        // 전체 경로 반환 메소드
        public String GetFilePath(string strFileName)
        {
            // This is plain concatenation with the application base directory, so strFileName is a
            // bare file name.
            return AppDomain.CurrentDomain.BaseDirectory + strFileName;
        }

        // 로그인 정보 읽기
        public CommonClass.NSSaveLoginInfo LoadSaveLoginInfo()
        {
            CommonClass.NSSaveLoginInfo loginSaveInfo = new CommonClass.NSSaveLoginInfo();

            try
            {
                // A missing file lands in the catch below and yields null. Missing keys fall back
                // to the defaults on the following lines.
                IniParser parser = new IniParser(GetFilePath(CONFIG_FILE));

                loginSaveInfo.strID = parser.GetSetting("settings", "ID") ?? "";
                loginSaveInfo.strYMD = parser.GetSetting("settings", "YMD") ?? "";
                loginSaveInfo.strAuto = parser.GetSetting("settings", "AUTO") ?? "";
                loginSaveInfo.strType = parser.GetSetting("settings", "TYPE") ?? "0";
                loginSaveInfo.strPW = parser.GetSetting("settings", "PW") ?? "";

                return loginSaveInfo;
            }
            catch (FileNotFoundException)
            {
                return null;
            }
        }

        // 로그인 정보 저장
        public void SaveLoginData(CommonClass.NSSaveLoginInfo _saveLoginInfo, bool bB2BUser)
        {
            try
            {
                // Starts from an empty parser, so the file is rewritten with only the four keys
                // set below. PW is not written here.
                IniParser parser = new IniParser();

                // ID & Date Seed 암호화
                string strLoginDate = GlobalData.GetInst().GenTraderYMD.strShowYMD;
                string strEncID = _saveLoginInfo.strID;
                string strYMD = "";
                string strAuto = _saveLoginInfo.strAuto;

                // B2B IDs are stored as typed. Other IDs are encrypted together with the login
                // date.
                if (bB2BUser == false)
                {
                    strEncID = SeedUtil.GetBase64Enc(SeedUtil.GetLoginSeedEnc(strEncID, "ID", strLoginDate));
                }

                // When the ID is empty, YMD stays empty and AUTO is stored unencrypted.
                if (string.IsNullOrEmpty(strEncID) == false)
                {
                    strYMD = SeedUtil.GetBase64Enc(SeedUtil.GetSeedEnc(strLoginDate));

                    if (string.IsNullOrEmpty(strAuto) == false)
                    {
                        // Substring(2) drops the first two characters of the date. It throws if
                        // the date is shorter than that, and the catch below logs it as a failed
                        // save.
                        strAuto = SeedUtil.GetBase64Enc(SeedUtil.GetSaveSeedEnc(strAuto + strLoginDate.Substring(2)));
                    }
                }

                parser.AddSetting("settings", "ID", strEncID);
                parser.AddSetting("settings", "YMD", strYMD);
                parser.AddSetting("settings", "AUTO", strAuto);
                parser.AddSetting("settings", "TYPE", bB2BUser ? "0" : "1"); // B2B 사용자는 다음 실행 때 새로 로그인

                parser.SaveSettings(GetFilePath(CONFIG_FILE));

                LogTrace.GetInst().AddLog(false, "오토스타터 설정정보 저장 성공");
            }
            catch (Exception)
            {
                // Any exception is logged and swallowed, so the caller is not told that the save
                // failed.
                LogTrace.GetInst().AddLog(false, "오토스타터 설정정보 저장 실패");
            }
        }
    }
}
