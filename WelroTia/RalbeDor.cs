/*
 * Wraps the trading service's HTTP API for date lookup, terms consent, login lookup and mobile
 * verification, all through one shared Request helper on a lazily created single instance. Each
 * API method builds a NameValueCollection and passes it to Request with a host, path and verb. It
 * then deserializes the returned string into an NS_RESULT wrapper and maps that to data, a bool or
 * null. Request makes a second attempt when CheckRequestResult rejects the body, and it catches
 * exceptions raised while sending, so callers see failure as an empty or rejected string. Each API
 * method logs its request and outcome to LogTrace, and a failed login also records an error
 * through GlobalData.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using Newtonsoft.Json;
using System.Net;
using System.Windows.Forms;
using System.Reflection;
using System.Security.Cryptography;
using System.Web;

namespace WelroTia
{
    class RalbeDor
    {
        /// <summary>
        /// Shared instance, created on the first GetInst call and never reset here.
        /// </summary>
        private static RalbeDor _RalbeDor = null;

        /// <summary>
        /// Read once when the type is initialized. A URL_APIs environment variable overrides the
        /// built-in host, and changing the variable later has no effect unless this field is
        /// reassigned.
        /// </summary>
        public static string URL_APIs = Environment.GetEnvironmentVariable("URL_APIs") ?? "https://api.trading-service.example";                  //API 실사용 URL

        public static string URL_WEB_GENPORT = "https://portal.trading-service.example";        //포털 실사용 URL


        /// <summary>
        /// Relative paths that GetFullUrl joins to a host such as URL_WEB_GENPORT by plain
        /// concatenation.
        /// </summary>
        public static string URL_AUTOTRADE_TERMS = "/GenTrader/Terms.html";                     //젠트레이더 서비스 이용약관
        public static string URL_AUTOTRADE_PRIVACY = "/GenTrader/Privacy.html";                 //젠트레이더 개인정보처리방침


        #region API URL

        /// <summary>
        /// Endpoint paths appended to URL_APIs by Request. Each begins with a slash because no
        /// separator is inserted between host and path.
        /// </summary>
        public static string APIURL_GET_GENTRADER_COMMONYMD = "/v1/GenTrader/GetGenTraderCommonYMD";
        public static string APIURL_PUT_TERMS_RESULT = "/v1/GenTrader/PutUserTermsResult";
        public static string APIURL_POST_GENTRADER_LOGININFO = "/v1/GenTrader/PostGenTraderLoginInfo";
        public static string APIURL_POST_SEND_GENTRADER_MOBILEAUTH = "/v1/GenTrader/PostSendGenTraderMobileAuth";
        public static string APIURL_POST_CHECK_GENTRADER_MOBILEAUTH = "/v1/GenTrader/PostCheckGenTraderMobileAuth";
        #endregion

        /// <summary>
        /// Returns the shared instance, constructing it on first use. The API methods below also
        /// reach Request through this call rather than through their own instance.
        /// </summary>
        public static RalbeDor GetInst()
        {
            if (_RalbeDor == null)
            {
                _RalbeDor = new RalbeDor();
            }
            return _RalbeDor;
        }

        /// <summary>
        /// Plain concatenation with no slash handling, so the path must carry its own leading slash
        /// and the host must not end in one. URL_WEB_GENPORT plus URL_AUTOTRADE_TERMS gives that
        /// host followed by /GenTrader/Terms.html.
        /// </summary>
        public string GetFullUrl(string _url, string _path)
        {
            return _url + _path;
        }

        /// <summary>
        /// Sends a request and returns the raw response text, or an empty string if the first
        /// attempt throws. strMethod is matched against GET, PUT and POST ignoring case. The return
        /// value is the last body received even when CheckRequestResult rejected it, so callers
        /// must still inspect it.
        /// </summary>
        public string Request(string _host, string _url, NameValueCollection _data, string strMethod, bool bCommonResultType = true, bool bUrlEncoding = false)
        {
            string strRet = "";

            // Encoding rewrites the caller's collection in place, so a collection reused with
            // bUrlEncoding true is encoded again on each call. This runs before the try, so a key
            // with a null value throws from ToString straight to the caller.
            if (bUrlEncoding)
            {
                foreach (var strKey in _data.AllKeys)
                {
                    _data[strKey] = HttpUtility.UrlEncode(_data[strKey].ToString());
                }
            }

            try
            {
                string strUrl = _host + _url;

                using (WebClient wc = new WebClient())
                {
                    wc.Encoding = System.Text.Encoding.UTF8;

                    // At most two attempts. A body that fails CheckRequestResult leads to
                    // Util.Delay(1000) and one more attempt, and the delay also runs after the
                    // second failure before the loop ends.
                    for (int i = 0; i < 2; i++)
                    {
                        // A verb other than GET, PUT or POST matches no case and leaves strRet
                        // empty. It therefore fails the check on both attempts, and an empty
                        // string is returned.
                        switch (strMethod.ToUpper())
                        {
                            case "GET":
                                // Builds key=value pairs joined by ampersands, with values left
                                // unescaped unless bUrlEncoding was set. For TypeMedia=PC the
                                // request goes to host + path + ?TypeMedia=PC.
                                StringBuilder sbUrl = new StringBuilder();
                                foreach (var strKey in _data.AllKeys)
                                {
                                    sbUrl.AppendFormat("{0}={1}&", strKey, _data[strKey].ToString());
                                }
                                // Drops the trailing ampersand. With an empty collection the
                                // builder is empty, so Remove(-1, 1) throws, and the catch below
                                // logs it and the method returns an empty string.
                                sbUrl.Remove(sbUrl.Length - 1, 1);
                                strRet = wc.DownloadString(strUrl + "?" + sbUrl);
                                break;
                            case "PUT":
                            case "POST":
                                // Sends the collection as a form-encoded body using the caller's
                                // verb string as given, then decodes the response bytes as UTF-8.
                                Byte[] bRet = wc.UploadValues(strUrl, strMethod, _data);
                                strRet = Encoding.UTF8.GetString(bRet);
                                break;
                        }
                        if (CheckRequestResult(strRet, bCommonResultType))
                        {
                            break;
                        }
                        else
                        {
                            Util.Delay(1000);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including an HTTP error status that WebClient raises as a
                // WebException, ends both attempts at once. The method then returns whatever body
                // an earlier attempt left, or an empty string.
                LogTrace.GetInst().AddLog(false, string.Format("HOST:{0}, URL:{1}, Request Error : {2}", _host, _url, ex.Message));

            }

            return strRet;
        }

        /// <summary>
        /// 요청 결과값 확인
        /// -strRet: 결과값
        /// -bResultCommonType: 결과값 종류
        ///     true = {"result":"OK", msg:"success", tootlCount:"total"}
        ///     false = {}
        /// </summary>
        /// <param name="strRet"></param>
        /// <param name="bCommonResultType"></param>
        /// <returns></returns>
        public bool CheckRequestResult(string strRet, bool bCommonResultType = true)
        {
            try
            {
                // With the common type, success requires a JSON object whose result field equals
                // OK ignoring case. An empty or malformed body, or one without a result field,
                // ends in an exception that the catch turns into false. With the other type, any
                // non-empty body counts as success. The API methods compare result to OK
                // case-sensitively, so a lower-case ok passes here but still fails there.
                if (bCommonResultType)
                {
                    NS_RESULT_NONDATA results = JsonConvert.DeserializeObject<NS_RESULT_NONDATA>(strRet);
                    if (results.result.ToUpper() != "OK")
                    {
                        return false;
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(strRet))
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the raw body next to the parse message, so the full failing response ends
                // up in the trace log.
                LogTrace.GetInst().AddLog(false, string.Format("[{0}] Parse Error : {1}", strRet, ex.Message));
                return false;
            }
            return true;
        }
        /// <summary>
        /// Fetches date information for the given TypeMedia and returns its data part, or null on
        /// any failure. An empty or unparsable body from Request ends in an exception that is
        /// caught below, so nothing is thrown to the caller.
        /// </summary>
        public NS_DATEGUIDE GetGenTraderCommonYMD(string strMedia)
        {
            LogTrace.GetInst().AddLog(false, string.Format("[API] 젠트레이더 날짜 정보 확인 요청, API - {0}", APIURL_GET_GENTRADER_COMMONYMD));
            NS_DATEGUIDE retData;
            try
            {
                NameValueCollection colData = new NameValueCollection();
                colData["TypeMedia"] = strMedia;

                NS_RESULT<NS_DATEGUIDE> response = JsonConvert.DeserializeObject<NS_RESULT<NS_DATEGUIDE>>(RalbeDor.GetInst().Request(RalbeDor.URL_APIs, RalbeDor.APIURL_GET_GENTRADER_COMMONYMD, colData, "GET"));
                // Exact, case-sensitive comparison with OK. Any other result, including OK with
                // null data, takes the failure branch.
                if (response.result == "OK" && response.data != null)
                {
                    LogTrace.GetInst().AddLog(false, "[API] 젠트레이더 날짜 정보 확인 성공");

                    LogTrace.GetInst().AddLog(false, "");
                    // Writes each public instance property of the returned object to the log as
                    // name : value, with N/A for nulls.
                    foreach (PropertyInfo prop in response.data.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                    {
                        var _name = prop.Name;
                        var _value = prop.GetValue(response.data) == null ? "N/A" : prop.GetValue(response.data).ToString();
                        LogTrace.GetInst().AddLog(false, string.Format("- {0} : {1}", _name, _value));
                    }
                    LogTrace.GetInst().AddLog(false, "");
                    retData = response.data;
                }
                else
                {
                    string strReason = "";
                    // Only the literal FAIL gets the Result Fail label. Every other case,
                    // including OK with missing data, gets the null-data label.
                    if (response.result == "FAIL")
                    {
                        strReason = "Result Fail";
                    }
                    else
                    {
                        strReason = "데이터 null";
                    }

                    LogTrace.GetInst().AddLog(false, string.Format("[API] 젠트레이더 날짜 정보 확인 실패 - 사유:{0}({1})", strReason, response.msg));

                    retData = null;
                }
            }
            catch (Exception ex)
            {
                LogTrace.GetInst().AddLog(false, string.Format("[API-Error] 젠트레이더 날짜 정보 확인 실패 - 사유:{0}", ex.Message));
                retData = null;
            }

            return retData;
        }

        /// <summary>
        /// Records the member's consent to the terms. Returns true only when the server answers OK
        /// with a positive totalCount.
        /// </summary>
        public bool PutTerms(string strMemberUID)
        {
            LogTrace.GetInst().AddLog(false, string.Format("[API] 젠트레이더 신규 약관 동의 요청 - 회원번호:{0}, API - {1}", strMemberUID, APIURL_PUT_TERMS_RESULT));

            bool bResult = false;
            try
            {
                NameValueCollection colData = new NameValueCollection();
                // MemberKey and AuthKey are two different SeedUtil encodings of the same member
                // UID, and each is wrapped with GetBase64Enc before sending.
                colData["MemberKey"] = SeedUtil.GetBase64Enc(SeedUtil.GetMemberSeedEnc(strMemberUID));
                colData["AuthKey"] = SeedUtil.GetBase64Enc(SeedUtil.GetGenTraderSeedEnc(strMemberUID));

                NS_RESULT_COUNT<string> response = JsonConvert.DeserializeObject<NS_RESULT_COUNT<string>>(RalbeDor.GetInst().Request(RalbeDor.URL_APIs, APIURL_PUT_TERMS_RESULT, colData, "PUT"));
                if (response.result == "OK")
                {
                    // totalCount arrives as a string. Int32.Parse throws on null or non-numeric
                    // text, which the catch turns into false, and a count of 0 is logged as a
                    // failed insert.
                    if (Int32.Parse(response.totalCount) > 0)
                    {
                        LogTrace.GetInst().AddLog(false, "[API] 젠트레이더 신규 약관 동의 성공");
                        bResult = true;
                    }
                    else
                    {
                        LogTrace.GetInst().AddLog(false, "[API] 젠트레이더 신규 약관 동의 실패 - 사유:입력 실패");
                        bResult = false;
                    }
                }
                else
                {
                    string strReason = "";
                    if (response.result == "FAIL")
                    {
                        strReason = "Result Fail";
                    }
                    else
                    {
                        strReason = "데이터 null";
                    }

                    LogTrace.GetInst().AddLog(false, string.Format("[API] 젠트레이더 신규 약관 동의 실패 - 사유:{0}({1})", strReason, response.msg));
                    bResult = false;
                }
            }
            catch (Exception ex)
            {
                LogTrace.GetInst().AddLog(false, string.Format("[API-Error] 젠트레이더 신규 약관 동의 실패 - 사유:{0}", ex.Message));
                bResult = false;
            }

            return bResult;
        }

        /// <summary>
        /// Looks up the account for a login and returns its NS_USERINFO. On failure it returns null
        /// and leaves the error to show in GlobalData.
        /// </summary>
        public NS_USERINFO GetGenTraderLoginInfo(string strID, string strPW, string strYmd, bool bB2BUser)
        {
            LogTrace.GetInst().AddLog(false, string.Format("[API] 젠트레이더 로그인 정보 조회 요청 - 아이디:{0}, API - {1}", strID, APIURL_POST_GENTRADER_LOGININFO));
            NS_USERINFO retData;
            try
            {
                if (strPW.Length > 0)
                {
                    Util.GetSHA256(strPW);
                }

                NameValueCollection colData = new NameValueCollection();
                // strYmd is sent unencoded as YMD and is also passed to each GetLoginSeedEnc call
                // below.
                colData["YMD"] = strYmd;
                // B2B users send only the Base64 form of the ID and the fixed text NONE as the
                // password. On this path strPW is never sent.
                if (bB2BUser)
                {
                    colData["ID"] = SeedUtil.GetBase64Enc(strID);
                    colData["PW"] = "NONE";
                }
                else
                {
                    colData["ID"] = SeedUtil.GetBase64Enc(SeedUtil.GetLoginSeedEnc(strID, "ID", strYmd));
                    colData["PW"] = SeedUtil.GetBase64Enc(SeedUtil.GetLoginSeedEnc(strPW, "PW", strYmd));
                }


                NS_RESULT_COUNT<NS_USERINFO> response = JsonConvert.DeserializeObject<NS_RESULT_COUNT<NS_USERINFO>>(RalbeDor.GetInst().Request(RalbeDor.URL_APIs, APIURL_POST_GENTRADER_LOGININFO, colData, "POST"));
                if (response.result == "OK" && response.data != null)
                {
                    LogTrace.GetInst().AddLog(false, "[API] 젠트레이더 로그인 정보 조회 성공");

                    LogTrace.GetInst().AddLog(false, "");
                    foreach (PropertyInfo prop in response.data.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                    {
                        var _name = prop.Name;
                        var _value = prop.GetValue(response.data) == null ? "N/A" : prop.GetValue(response.data).ToString();
                        LogTrace.GetInst().AddLog(false, string.Format("- {0} : {1}", _name, _value));
                    }
                    LogTrace.GetInst().AddLog(false, "");
                    retData = response.data;
                }
                else
                {
                    string strReason = "";
                    if (response.result == "FAIL")
                    {
                        strReason = "Result Fail";
                    }
                    else
                    {
                        strReason = "데이터 null";
                    }
                    // The log gets GetLoginErrorMsg with true as its second argument, and
                    // GlobalData gets the false form, both built from the server's msg.
                    LogTrace.GetInst().AddLog(false, string.Format("[API] 젠트레이더 로그인 정보 조회 실패 - 사유:{0}({1})", strReason, Util.GetLoginErrorMsg(response.msg, true)));
                    GlobalData.GetInst().SetErrorLogin(Util.GetLoginErrorMsg(response.msg, false));
                    retData = null;
                }
            }
            catch (Exception ex)
            {
                LogTrace.GetInst().AddLog(false, string.Format("[API-Error] 젠트레이더 로그인 정보 조회 실패 - 사유:{0}", ex.Message));
                // Transport and parse failures reach GlobalData through the fixed ERROR1 code
                // rather than the exception text.
                GlobalData.GetInst().SetErrorLogin(Util.GetLoginErrorMsg("ERROR1", false));
                retData = null;
            }

            return retData;
        }

        /// <summary>
        /// Asks the server to send a verification text to strMobile for the member. Returns true on
        /// OK with a positive totalCount, and otherwise fills strError with a message for the user.
        /// </summary>
        public bool SendGenTraderMobileAuth(string strMemberUID, string strMobile, out string strError)
        {
            LogTrace.GetInst().AddLog(false, string.Format("[API] 젠트레이더 모바일 등록 인증문자 전송 요청 - 회원번호:{0}, API - {1}", strMemberUID, APIURL_POST_SEND_GENTRADER_MOBILEAUTH));

            // An out parameter must be assigned on every path. It starts empty so that a success
            // leaves no error text.
            strError = "";
            bool bResult = false;
            try
            {
                NameValueCollection colData = new NameValueCollection();
                colData["MemberKey"] = SeedUtil.GetBase64Enc(SeedUtil.GetMemberSeedEnc(strMemberUID));
                colData["AuthKey"] = SeedUtil.GetBase64Enc(SeedUtil.GetGenTraderSeedEnc(strMemberUID));
                colData["Mobile"] = strMobile;

                NS_RESULT_COUNT<string> response = JsonConvert.DeserializeObject<NS_RESULT_COUNT<string>>(RalbeDor.GetInst().Request(RalbeDor.URL_APIs, APIURL_POST_SEND_GENTRADER_MOBILEAUTH, colData, "POST"));
                if (response.result == "OK")
                {
                    if (Int32.Parse(response.totalCount) > 0)
                    {
                        LogTrace.GetInst().AddLog(false, "[API] 젠트레이더 모바일 등록 인증문자 전송 성공");
                        bResult = true;
                    }
                    else
                    {
                        LogTrace.GetInst().AddLog(false, "[API] 젠트레이더 모바일 등록 인증문자 전송 실패 - 사유:입력 실패");
                        strError = "인증문자 전송에 실패하였습니다.";
                        bResult = false;
                    }
                }
                else
                {
                    string strReason = "";
                    if (response.result == "FAIL")
                    {
                        strReason = "Result Fail";
                    }
                    else
                    {
                        strReason = "데이터 null";
                    }

                    LogTrace.GetInst().AddLog(false, string.Format("[API] 젠트레이더 모바일 등록 인증문자 전송 실패 - 사유:{0}({1})", strReason, Util.GetMobileAuthErrorMsg(response.msg, true)));
                    // Server failures take their text from GetMobileAuthErrorMsg, while a zero
                    // count or an exception uses one fixed message.
                    strError = Util.GetMobileAuthErrorMsg(response.msg, false);
                    bResult = false;
                }
            }
            catch (Exception ex)
            {
                LogTrace.GetInst().AddLog(false, string.Format("[API-Error] 젠트레이더 모바일 등록 인증문자 전송 실패 - 사유:{0}", ex.Message));
                strError = "인증문자 전송에 실패하였습니다.";
                bResult = false;
            }

            return bResult;
        }

        /// <summary>
        /// Submits the code the user received, with the same member keys and mobile number. Returns
        /// true only for OK with a positive totalCount, and gives the caller no error text.
        /// </summary>
        public bool CheckGenTraderMobileAuth(string strMemberUID, string strMobile, string strAuthNumber)
        {
            LogTrace.GetInst().AddLog(false, string.Format("[API] 젠트레이더 모바일 등록 인증문자 확인 요청 - 회원번호:{0}, API - {1}", strMemberUID, APIURL_POST_CHECK_GENTRADER_MOBILEAUTH));

            bool bResult = false;
            try
            {
                NameValueCollection colData = new NameValueCollection();
                colData["MemberKey"] = SeedUtil.GetBase64Enc(SeedUtil.GetMemberSeedEnc(strMemberUID));
                colData["AuthKey"] = SeedUtil.GetBase64Enc(SeedUtil.GetGenTraderSeedEnc(strMemberUID));
                colData["Mobile"] = strMobile;
                colData["AuthNumber"] = strAuthNumber;

                // Same request shape as SendGenTraderMobileAuth with AuthNumber added, sent as a
                // POST form body.
                NS_RESULT_COUNT<string> response = JsonConvert.DeserializeObject<NS_RESULT_COUNT<string>>(RalbeDor.GetInst().Request(RalbeDor.URL_APIs, APIURL_POST_CHECK_GENTRADER_MOBILEAUTH, colData, "POST"));
                if (response.result == "OK")
                {
                    if (Int32.Parse(response.totalCount) > 0)
                    {
                        LogTrace.GetInst().AddLog(false, "[API] 젠트레이더 모바일 등록 인증문자 확인 성공");
                        bResult = true;
                    }
                    else
                    {
                        LogTrace.GetInst().AddLog(false, "[API] 젠트레이더 모바일 등록 인증문자 확인 실패 - 사유:입력 실패");
                        bResult = false;
                    }
                }
                else
                {
                    string strReason = "";
                    if (response.result == "FAIL")
                    {
                        strReason = "Result Fail";
                    }
                    else
                    {
                        strReason = "데이터 null";
                    }

                    LogTrace.GetInst().AddLog(false, string.Format("[API] 젠트레이더 모바일 등록 인증문자 전송 실패 - 사유:{0}({1})", strReason, response.msg));
                    bResult = false;
                }
            }
            catch (Exception ex)
            {
                LogTrace.GetInst().AddLog(false, string.Format("[API-Error] 젠트레이더 모바일 등록 인증문자 전송 실패 - 사유:{0}", ex.Message));
                bResult = false;
            }

            return bResult;
        }
    }
}
