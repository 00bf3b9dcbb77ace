/*
 * Holds process-wide data: server and local version info, date guide values, saved login fields
 * and the current user's login state. GetInst creates one instance on first use and returns it
 * afterwards, and the Load methods fill its properties from Setting and RalbeDor. LoadSystemInfo
 * must run before any version check reads GenTraderServerSystemInfo and GenTraderLocalSystemInfo.
 * Missing data is replaced by defaults: 0.01 for versions, and empty strings with type "0" for
 * login fields.
 */
using System;
using System.Windows.Forms;

namespace WelroTia
{
    class GlobalData
    {
        private static GlobalData _GlobalData;
        public static GlobalData GetInst()
        {
            // Creates the instance on the first call and returns that same one on later calls.
            if (_GlobalData == null)
            {
                _GlobalData = new GlobalData();
            }
            return _GlobalData;
        }

        public GlobalData()
        {
            // Every property starts as a fresh object so readers can dereference it before any
            // Load method runs.
            GenTraderServerSystemInfo = new CommonClass.MelriTecSystemInfo();
            GenTraderLocalSystemInfo = new CommonClass.MelriTecSystemInfo();
            GenTraderYMD = new CommonClass.NSDataGuide();
            SaveLoginInfo = new CommonClass.NSSaveLoginInfo();

            GenTraderUserInfo = new CommonClass.MelriTecUserInfo();
        }

        public CommonClass.MelriTecSystemInfo GenTraderServerSystemInfo { get; set; } //상용서버 시스템정보
        public CommonClass.MelriTecSystemInfo GenTraderLocalSystemInfo { get; set; } //내 PC 시스템 정보
        public CommonClass.NSDataGuide GenTraderYMD { get; set; } //상용서버 날짜정보
        public CommonClass.NSSaveLoginInfo SaveLoginInfo { get; set; } //로그인 정보
        public CommonClass.MelriTecUserInfo GenTraderUserInfo { get; set; } //로그인 후 이용 가능정보

        public void InitLoadLoginInfo()
        {
            // Empty login values, with type "0" as the default.
            SaveLoginInfo.strID = "";
            SaveLoginInfo.strYMD = "";
            SaveLoginInfo.strAuto = "";
            SaveLoginInfo.strType = "0";
        }

        public void LoadSystemInfo()
        {
            #region <서버쪽 시스템 정보 설정>
            CommonClass.MelriTecSystemInfo systemInfoServer = Setting.GetInst().LoadServerSystemInfo();

            // A null server result gives 0.01 for every version; the local side defaults the same
            // way, so two failed loads compare equal and no update is triggered.
            GenTraderServerSystemInfo.dubGenStarterVersion = systemInfoServer == null ? 0.01 : systemInfoServer.dubGenStarterVersion;
            GenTraderServerSystemInfo.dubLauncherVersion = systemInfoServer == null ? 0.01 : systemInfoServer.dubLauncherVersion;
            GenTraderServerSystemInfo.dubTraderVersion = systemInfoServer == null ? 0.01 : systemInfoServer.dubTraderVersion;
            #endregion

            #region <클라이언트 시스템 정보 설정>
            CommonClass.MelriTecSystemInfo systemInfoLocal = Setting.GetInst().LoadLocalSystemInfo();

            GenTraderLocalSystemInfo.dubGenStarterVersion = systemInfoLocal == null ? 0.01 : systemInfoLocal.dubGenStarterVersion;
            GenTraderLocalSystemInfo.dubLauncherVersion = systemInfoLocal == null ? 0.01 : systemInfoLocal.dubLauncherVersion;
            GenTraderLocalSystemInfo.dubTraderVersion = systemInfoLocal == null ? 0.01 : systemInfoLocal.dubTraderVersion;
            #endregion
        }

        public bool LoadDateInfo()
        {
            #region <각종 날짜 가이드 설정>
            // Returns false and leaves GenTraderYMD unchanged when no date guide comes back;
            // otherwise all five fields are copied.
            NS_DATEGUIDE dteInfo = RalbeDor.GetInst().GetGenTraderCommonYMD("NEWSYGENTRADER");

            if (dteInfo != null)
            {
                GenTraderYMD.strShowYMD = dteInfo.SHOW_YMD;
                GenTraderYMD.strDataYMD = dteInfo.DATA_YMD;
                GenTraderYMD.strDataStartYMD = dteInfo.DATA_START_YMD;
                GenTraderYMD.strSuneungYMD = dteInfo.SUNEUNG_YMD;
                GenTraderYMD.strNewYearYMD = dteInfo.NEW_YEAR_YMD;
                return true;
            }
            else
            {
                return false;
            }
            #endregion
        }

        public void LoadLoginInfo()
        {
            try
            {
                CommonClass.NSSaveLoginInfo saveInfo = Setting.GetInst().LoadSaveLoginInfo();

                if (saveInfo != null)
                {
                    string strID = "";
                    string strYMD = "";
                    string strAuto = "";
                    string strType = "";

                    // The type is copied as stored, without decoding.
                    strType = saveInfo.strType;

                    string strEncID = saveInfo.strID;
                    string strEncYMD = saveInfo.strYMD;
                    string strEncAuto = saveInfo.strAuto;

                        // An empty stored ID clears everything; an ID starting with "@sec@" is
                        // kept verbatim, and YMD and Auto stay empty.
                        if (string.IsNullOrEmpty(strEncID))
                        {
                            SaveLoginInfo.strID = "";
                            SaveLoginInfo.strYMD = "";
                            SaveLoginInfo.strAuto = "";
                        }
                        else if (strEncID.IndexOf("@sec@") == 0)
                        {
                            strID = strEncID;
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(strEncYMD) && !string.IsNullOrEmpty(strEncAuto))
                            {
                                // With both YMD and Auto present, all three values are
                                // Base64-decoded, YMD and Auto are decoded with SeedUtil, and the
                                // last six characters of the decoded Auto serve as a check value.
                                string strIDb64Dec = SeedUtil.GetBase64Dec(strEncID);

                                string strYMDB64Dec = SeedUtil.GetBase64Dec(strEncYMD);
                                string strAutoB64Dec = SeedUtil.GetBase64Dec(strEncAuto);

                                strYMD = SeedUtil.GetSeedDec(strYMDB64Dec, true);
                                strAuto = SeedUtil.GetSeedDec(strAutoB64Dec, false);

                                // Substring throws when the decoded Auto has fewer than six
                                // characters, and the outer catch then resets all login fields;
                                // e.g. decoded Auto "abc123456" gives check "123456" and Auto
                                // "abc", so YMD must equal "20123456".
                                string strCheckSum = strAuto.Substring(strAuto.Length - 6);
                                strAuto = strAuto.Substring(0, strAuto.Length - 6);

                                if (!string.IsNullOrEmpty(strYMD) && !string.IsNullOrEmpty(strAuto))
                                {
                                    // On a match the ID is decoded with YMD as an extra input; on
                                    // a mismatch YMD and Auto are cleared and the ID stays empty.
                                    if (strYMD.Equals("20" + strCheckSum))
                                    {
                                        strID = SeedUtil.GetLoginSeedDec(strIDb64Dec, "ID", strYMD);
                                    }
                                    else
                                    {
                                        strYMD = "";
                                        strAuto = "";
                                    }
                                }
                                else
                                {
                                    strYMD = "";
                                    strAuto = "";
                                }
                            }
                            else
                            {
                                // Without YMD or Auto, the ID is decoded directly from the stored
                                // text, with no Base64 step.
                                strID = SeedUtil.GetSeedDec(strEncID, true);
                            }
                        }

                    // Whichever path ran, all four fields are overwritten together.
                    SaveLoginInfo.strID = strID;
                    SaveLoginInfo.strYMD = strYMD;
                    SaveLoginInfo.strAuto = strAuto;
                    SaveLoginInfo.strType = strType;
                }
                else
                {
                    InitLoadLoginInfo();
                }
            }
            catch (Exception)
            {
                // Any exception, including one from Setting or from decoding, falls back to the
                // empty defaults with type "0".
                InitLoadLoginInfo();
            }
        }

        public void SetErrorLogin(string strErrorMsg)
        {
            // Clears the member UID and all permission flags, keeping only the error text.
            GenTraderUserInfo.strMemberUID = "";
            GenTraderUserInfo.strLoginErrorMsg = strErrorMsg;
            GenTraderUserInfo.bAuthMobile = false;
            GenTraderUserInfo.bCheckTerms = false;
            GenTraderUserInfo.bUseRealTrade = false;
        }
    }
}
