/*
 * Keeps one shared GlobalData that holds the date guide, the saved login and the logged-in user,
 * and moves data between them. LoadDateInfo fills the date guide, and LoadLoginInfo reads and
 * decodes the stored login through Setting and SeedUtil. CheckLoginInfo then sends that login to
 * the server through RalbeDor. CheckLoginInfo copies strShowYMD into the request and into the
 * saved record, so LoadDateInfo and LoadLoginInfo are expected to run first. After a successful
 * check the updated record goes back to Setting for saving; after a failure the user info is reset
 * but the error text is kept.
 */
using System;

namespace AlleRex
{
    class GlobalData
    {
        private static GlobalData _GlobalData = null;

        /// <summary>
        /// Creates the instance on the first call and returns that same object on every later call,
        /// so all callers share one set of holders.
        /// </summary>
        public static GlobalData GetInst()
        {
            if (_GlobalData == null)
            {
                _GlobalData = new GlobalData();
            }

            return _GlobalData;
        }

        public GlobalData()
        {
            GenTraderYMD = new CommonClass.NSDataGuide();
            SaveLoginInfo = new CommonClass.NSSaveLoginInfo();
            LoginUserInfo = new CommonClass.NSLoginUserInfo();
            AutoStarterInfo = new CommonClass.AlleRexInfo();
        }

        // 젠트레이더 공통날짜
        public CommonClass.NSDataGuide GenTraderYMD { get; set; }
        // 로그인 저장 정보
        public CommonClass.NSSaveLoginInfo SaveLoginInfo { get; set; }
        // 오토스타터 로그인 유저 정보
        public CommonClass.NSLoginUserInfo LoginUserInfo { get; set; }

        // 오토스타터 정보
        public CommonClass.AlleRexInfo AutoStarterInfo { get; set; }

        // 로그인 정보 초기화
        public void InitLoadLoginInfo()
        {
            SaveLoginInfo.strID = "";
            SaveLoginInfo.strYMD = "";
            SaveLoginInfo.strAuto = "";
            SaveLoginInfo.strType = "0";

            SaveLoginInfo.bSaveInfo = false;
            SaveLoginInfo.bB2BUser = false;
            SaveLoginInfo.strPW = "";
        }

        // 오토스타터 사용자 정보 초기화
        public void InitAutoStarterUserInfo()
        {
            LoginUserInfo.strMemberUID = "";
            LoginUserInfo.strLoginErrorMsg = "";
            LoginUserInfo.bCheckTerms = false;
            LoginUserInfo.bUseRealTrade = false;
            LoginUserInfo.bAuthMobile = false;
            LoginUserInfo.bB2BUser = false;
            LoginUserInfo.bUserInfoCheck = false;
        }

        // 로그인 에러시
        public void SetErrorLogin(string strErrorMsg)
        {
            // 사용자 정보 초기화
            InitAutoStarterUserInfo();
            // The reset runs first and the message is stored after it, so the message survives.
            // Callers can pass LoginUserInfo.strLoginErrorMsg itself, because the argument is read
            // before the reset clears the field.
            LoginUserInfo.strLoginErrorMsg = strErrorMsg;
        }

        // 젠트레이더 날짜 가져오기
        public void LoadDateInfo()
        {
            NS_DATEGUIDE ns = RalbeDor.GetInst().GetGenTraderCommonYMD("NEWSYGENTRADER");
            if (ns != null)
            {
                // Records the local date, in yyyyMMdd form, at which the guide was loaded. The
                // other fields are copied unchanged, including any nulls.
                GenTraderYMD.strGenTraderBasicYMD = DateTime.Now.ToString("yyyyMMdd");
                GenTraderYMD.strShowYMD = ns.SHOW_YMD;
                GenTraderYMD.strDataYMD = ns.DATA_YMD;
                GenTraderYMD.strDataStartYMD = ns.DATA_START_YMD;
                GenTraderYMD.strSuneungYMD = ns.SUNEUNG_YMD;
                GenTraderYMD.strNewYearYMD = ns.NEW_YEAR_YMD;
                GenTraderYMD.strNextYMD = ns.NEXT_YMD;
                GenTraderYMD.bLoadDateGuide = true;
            }
            else
            {
                // A missing guide clears every field and the flag, so stale dates from an earlier
                // load are not kept.
                GenTraderYMD.strGenTraderBasicYMD = "";
                GenTraderYMD.strShowYMD = "";
                GenTraderYMD.strDataYMD = "";
                GenTraderYMD.strDataStartYMD = "";
                GenTraderYMD.strSuneungYMD = "";
                GenTraderYMD.strNewYearYMD = "";
                GenTraderYMD.strNextYMD = "";
                GenTraderYMD.bLoadDateGuide = false;
            }
        }

        // 로그인 정보 가져오기
        public void LoadLoginInfo()
        {
            try
            {
                // A null result and any exception both lead to InitLoadLoginInfo, which leaves the
                // defaults with bSaveInfo false.
                CommonClass.NSSaveLoginInfo ns = Setting.GetInst().LoadSaveLoginInfo();
                if (ns != null)
                {
                    bool bSaveInfo = false;
                    bool bB2BUser = false;
                    string strID = "";
                    string strYMD = "";
                    string strAuto = "";
                    string strType = "";
                    string strPW = "";

                    string strID_temp = ns.strID;
                    string strYMD_temp = ns.strYMD;
                    string strAuto_temp = ns.strAuto;
                    // strType is copied unchanged in every branch, even when the ID is empty and
                    // nothing else is kept.
                    strType = ns.strType;
                    string strPW_temp = ns.strPW;

                    if (!string.IsNullOrEmpty(strID_temp))
                    {
						// An ID that begins with the marker "@sec@" is kept as stored and flagged
						// as B2B; its date, token and password stay empty.
						if (strID_temp.IndexOf("@sec@") == 0) // B2B 로그인 사용자
						{
                            strID = strID_temp; // B2B 로그인 사용자는 복호화 안하도록 함.
                            bSaveInfo = true;
                            bB2BUser = true;
						}
						else
						{
							// Auto-login record: the date and the token are both required, and the
							// ID is decoded with the date as its key.
							if (!string.IsNullOrEmpty(strYMD_temp) && !string.IsNullOrEmpty(strAuto_temp))
							{
								string strID_base = SeedUtil.GetBase64Dec(strID_temp);

								string strYMD_seed_base = SeedUtil.GetBase64Dec(strYMD_temp);
								// The date is decoded with the normal SEED key. The token below
								// uses false, so it goes through GetSaveSeedDec and decodes only
								// where the same IP address is reported as when it was saved.
								string strYMD_seed_dec = SeedUtil.GetSeedDec(strYMD_seed_base, true);

								string strAuto_seed_base = SeedUtil.GetBase64Dec(strAuto_temp);
								string strAuto_seed_dec = SeedUtil.GetSeedDec(strAuto_seed_base, false);

								// The last six characters of the decoded token are split off as a
								// suffix. A token shorter than six characters, such as the empty
								// string a failed decode returns, makes Substring throw, and the
								// catch clears everything.
								string strAuto_YMD = strAuto_seed_dec.Substring(strAuto_seed_dec.Length - 6);
								strAuto_seed_dec = strAuto_seed_dec.Substring(0, strAuto_seed_dec.Length - 6);

								if (!string.IsNullOrEmpty(strYMD_seed_dec) && !string.IsNullOrEmpty(strAuto_seed_dec))
								{
									// The record is kept only when the stored date equals "20"
									// plus that suffix. For example, token "ABC123456" gives
									// suffix "123456" and requires the date "20123456"; a mismatch
									// leaves bSaveInfo false.
									if (strYMD_seed_dec.Equals("20" + strAuto_YMD))
									{
										strID = SeedUtil.GetLoginSeedDec(strID_base, "ID", strYMD_seed_dec);
										strYMD = strYMD_seed_dec;
										strAuto = strAuto_seed_dec;

										bSaveInfo = true;
									}
								}
							}
							else
							{
								// Without a date and token, the record holds an ID and password
								// encoded with the normal key. bSaveInfo becomes true even if a
								// decode fails and yields an empty string.
								strID = SeedUtil.GetSeedDec(strID_temp, true);
								strPW = SeedUtil.GetSeedDec(strPW_temp, true);

                                bSaveInfo = true;
                            }
						}
                    }

                    SaveLoginInfo.strID = strID;
                    SaveLoginInfo.strYMD = strYMD;
                    SaveLoginInfo.strAuto = strAuto;
                    SaveLoginInfo.strType = strType;

                    SaveLoginInfo.bSaveInfo = bSaveInfo;
                    SaveLoginInfo.bB2BUser = bB2BUser;
                    SaveLoginInfo.strPW = strPW;
                }
                else
                {
                    InitLoadLoginInfo();
                }
            }
            catch (Exception)
            {
                InitLoadLoginInfo();
            }
        }

        // 로그인 가능 파악
        public void CheckLoginInfo()
        {
            if (SaveLoginInfo.bSaveInfo)
            {
                // Both branches handle the reply the same way. The 0/1 integers become flags, and
                // the saved record takes the current show date as its date and the member UID as
                // its new token.
                if ("0".Equals(SaveLoginInfo.strType)) // 시간정보 0 이면 새로 받아옴.
                {
                    NS_USERINFO ns = RalbeDor.GetInst().GetGenTraderLoginInfo(
                        SaveLoginInfo.strID, SaveLoginInfo.strPW,
                        GlobalData.GetInst().GenTraderYMD.strShowYMD, SaveLoginInfo.bB2BUser);
                    if (ns != null)
                    {
                        LoginUserInfo.strMemberUID = ns.nsMemberUID.ToString();
                        LoginUserInfo.strLoginErrorMsg = "";
                        LoginUserInfo.bCheckTerms = ns.nsCheckTerms == 1;
                        LoginUserInfo.bUseRealTrade = ns.nsUseRealTrade == 1;
                        LoginUserInfo.bAuthMobile = ns.nsMobile == 1;
                        LoginUserInfo.bB2BUser = SaveLoginInfo.bB2BUser;

                        LoginUserInfo.bUserInfoCheck = true;

                        SaveLoginInfo.strYMD = GlobalData.GetInst().GenTraderYMD.strShowYMD;
                        SaveLoginInfo.strAuto = ns.nsMemberUID.ToString();
                    }
                    else
                    {
                        SetErrorLogin(LoginUserInfo.strLoginErrorMsg);
                    }
                }
                else // 시간정보를 새로던짐
                {
                    NS_USERINFO ns = RalbeDor.GetInst().GetAutoStarterLoginInfo(SaveLoginInfo.strID, SaveLoginInfo.strAuto, SaveLoginInfo.bB2BUser);
                    if (ns != null)
                    {
                        LoginUserInfo.strMemberUID = ns.nsMemberUID.ToString();
                        LoginUserInfo.strLoginErrorMsg = "";
                        LoginUserInfo.bCheckTerms = ns.nsCheckTerms == 1;
                        LoginUserInfo.bUseRealTrade = ns.nsUseRealTrade == 1;
                        LoginUserInfo.bAuthMobile = ns.nsMobile == 1;
                        LoginUserInfo.bB2BUser = SaveLoginInfo.bB2BUser;

                        LoginUserInfo.bUserInfoCheck = true;

                        SaveLoginInfo.strYMD = GlobalData.GetInst().GenTraderYMD.strShowYMD;
                        SaveLoginInfo.strAuto = ns.nsMemberUID.ToString();
                    }
                    else
                    {
                        SetErrorLogin(LoginUserInfo.strLoginErrorMsg);
                    }
                }

                // bUserInfoCheck was set or cleared earlier in this same call, so only a
                // successful lookup is written back.
                if (LoginUserInfo.bUserInfoCheck)
                {
                    Setting.GetInst().SaveLoginData(SaveLoginInfo, SaveLoginInfo.bB2BUser);
                }
            }
            else
            {
                // With nothing stored to log in with, the user info goes back to defaults and no
                // server call is made.
                InitAutoStarterUserInfo();
            }
        }
    }
}
