/*
 * Wraps HTTP calls to a trading-service API and turns their JSON replies into typed results.
 * Request builds the URL from a host and a path constant, sends GET or form-encoded PUT/POST with
 * a WebClient, and makes up to two attempts, each judged by CheckRequestResult. The four API
 * methods build their parameter sets, deserialize the reply into NS_RESULT wrappers and log the
 * outcome. The login lookups also record failures through GlobalData. Callers reach the shared
 * instance through GetInst.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Specialized;
using System.Net;
using System.Text;

using System.Web;

namespace AlleRex
{
  class RalbeDor
  {
    /// <summary>
    /// Holds the shared instance; it is created lazily on the first GetInst call and then reused.
    /// </summary>
    static RalbeDor _Inst = null;
    public static RalbeDor GetInst()
    {
      if (_Inst == null)
      {
        _Inst = new RalbeDor();
      }

      return _Inst;
    }


    /// <summary>
    /// Read once when the type initializes, so changing the URL_APIs environment variable after
    /// that has no effect.
    /// </summary>
    public static string URL_APIs = Environment.GetEnvironmentVariable("URL_APIs") ?? "https://api.tradingservice.example";
    public static string URL_WEB_GENPORT = "https://genport.tradingservice.example";
    
    
    /// <summary>
    /// Paths are appended directly to URL_APIs, so each one keeps its leading slash.
    /// </summary>
    public static string APIURL_GET_GENTRADER_COMMONYMD = "/v1/GenTrader/GetGenTraderCommonYMD";
		public static string APIURL_GET_AUTOSTARTER_LOGININFO = "/v1/GenTrader/GetAutoStarterLoginInfo";
		public static string APIURL_GET_GENTRADER_STATUS = "/v1/GenTrader/GetTraderStatus";
		public static string APIURL_POST_GENTRADER_LOGININFO = "/v1/GenTrader/PostGenTraderLoginInfo";

		/// <summary>
		/// Returns the raw response body of the last attempt, even when that attempt failed the
		/// check. It returns "" when an exception occurred before any response was stored, or when
		/// strMethod is not GET, PUT or POST.
		/// </summary>
		public string Request(string _host, string _url, NameValueCollection _data, string strMethod, bool bCommonResultType = true, bool bUrlEncoding = false)
		{
			string strRet = "";

      // Encode
      if (bUrlEncoding == true)
      {
        // Writes the encoded values back into the caller's collection, so the caller sees its data
        // changed after the call.
        foreach (var key in _data.AllKeys)
        {
          _data[key] = HttpUtility.UrlEncode(_data[key].ToString());
        }
      }

      try
      {
        string url = _host + _url;

        using (WebClient webClient = new WebClient())
        {
          webClient.Encoding = Encoding.UTF8;

          // Makes two attempts at most; the loop stops early once a response passes
          // CheckRequestResult.
          for (int iTryTime = 2, iIdx = 0; iIdx < iTryTime; iIdx++)
          {
            switch (strMethod.ToUpper())
            {
              case "GET":
                {
                  StringBuilder sb = new StringBuilder();
                  foreach (var key in _data.AllKeys)
                  {
                    // Values already encoded above are used as they are, and only raw values are
                    // encoded here, so no value is encoded twice.
                    sb.AppendFormat("{0}={1}&", key, bUrlEncoding ? _data[key].ToString() : HttpUtility.UrlEncode(_data[key].ToString()));
                  }
                  // Drops the trailing "&": with keys a and b the query becomes "a=1&b=2".
                  sb.Remove(sb.Length - 1, 1);

                  strRet = webClient.DownloadString(url + "?" + sb);
                }
                break;
              case "PUT":
              case "POST":
                {
                  // UploadValues sends the collection as a form body using the given verb, which
                  // is why PUT and POST share one branch.
                  byte[] result = webClient.UploadValues(url, strMethod, _data);
                  strRet = Encoding.UTF8.GetString(result);
                }
                break;
              default:
                break;
            }

            // After a failed check it calls Util.Delay(1000) before the next attempt. This also
            // runs after the final attempt, before the loop ends.
            if (CheckRequestResult(strRet, bCommonResultType) == true)
              break;
            else
              Util.Delay(1000);
          }
        }
      }
      catch (Exception exc)
			{
        // An exception in any attempt leaves the loop entirely, so a throw on the first try means
        // no second try.
        LogTrace.GetInst().AddLog(false, string.Format("HOST:{0}, URL:{1}, Request Error : {2}", _host, _url, exc.Message));
      }

			return strRet;
		}

    /// <summary>
    /// Returns true only if the reply passes the check that bCommonResultType selects. Any parse
    /// exception is logged and counts as failure.
    /// </summary>
    public bool CheckRequestResult(string strRet, bool bCommonResultType = true)
		{
			try
			{
        if (bCommonResultType == true)
        {
          // Newtonsoft returns null for an empty string, so an empty reply reaches the catch
          // through a NullReferenceException and yields false.
          NS_RESULT_NONDATA result = JsonConvert.DeserializeObject<NS_RESULT_NONDATA>(strRet);

          // The comparison ignores case here ("ok" passes), while the API methods below compare
          // result.result with "OK" exactly.
          if (result.result.ToUpper() != "OK")
          {
            return false;
          }
        }
        else
        {
          // For non-common replies, any non-empty body is accepted without parsing.
          if(String.IsNullOrEmpty(strRet) == true)
            return false;
        }
			}
			catch(Exception exc)
			{
        LogTrace.GetInst().AddLog(false, string.Format("[{0}] Parse Error : {1}", strRet, exc.Message));
        return false;
			}

			return true;
		}

    // AutoStarter
    // Get API - 날짜 정보
    public NS_DATEGUIDE GetGenTraderCommonYMD(string strMedia)
    {
      LogTrace.GetInst().AddLog(false, string.Format("[API] 젠트레이더 날짜 정보 확인 요청, API - {0}", APIURL_GET_GENTRADER_COMMONYMD));

			try
			{				
				NameValueCollection	data = new NameValueCollection();
				data["TypeMedia"] = strMedia;
				// If Request returned "", the deserialized result is null and the next line throws
				// into the catch, which logs and returns null.
				NS_RESULT<NS_DATEGUIDE> result = JsonConvert.DeserializeObject<NS_RESULT<NS_DATEGUIDE>>(GetInst().Request(URL_APIs, APIURL_GET_GENTRADER_COMMONYMD, data, "GET"));
				if (result.result == "OK" && result.data != null)
				{
          LogTrace.GetInst().AddLog(false, "[API] 젠트레이더 날짜 정보 확인 성공");
          LogTrace.GetInst().AddLog(false, "");
          // Logs every public property of the returned object by reflection, and writes "N/A" for
          // null values.
          foreach (var item in result.data.GetType().GetProperties())
          {
            string strName = item.Name;
            string strContent = item.GetValue(result.data) == null ? "N/A" : item.GetValue(result.data).ToString();
            LogTrace.GetInst().AddLog(false, string.Format("- {0} : {1}", strName, strContent));
          }
          LogTrace.GetInst().AddLog(false, "");
          return result.data;
        }
				else
				{
          string strFailReason = "";
          // Any outcome other than "FAIL" lands in the null-data reason, including "OK" with null
          // data and unexpected result values.
          if (result.result == "FAIL")
            strFailReason = "Result Fail";
          else
            strFailReason = "데이터 null";
          LogTrace.GetInst().AddLog(false, string.Format("[API] 젠트레이더 날짜 정보 확인 실패 - 사유:{0}({1})", strFailReason, result.msg));
        }
			}
			catch(Exception exc)
			{
        LogTrace.GetInst().AddLog(false, string.Format("[API-Error] 젠트레이더 날짜 정보 확인 실패 - 사유:{0}", exc.Message));
      }

      return null;
    }

    // Get API - 로그인 정보(오토스타터)
    public NS_USERINFO GetAutoStarterLoginInfo(string strID, string strMemberUID, bool bB2BUser)
    {
      LogTrace.GetInst().AddLog(false, string.Format("[API] 오토스타터 로그인 정보 조회 요청 - 아이디:{0}, 회원코드:{1}, 회원타입:{2}, API - {3}", strID, strMemberUID, bB2BUser == true ? "B2B" : "B2C", APIURL_GET_AUTOSTARTER_LOGININFO));

			try
			{
				NameValueCollection data = new NameValueCollection();
				// MemberKey and AuthKey are both derived from the same member UID through two
				// different SeedUtil encryptions, then Base64-encoded.
				data["MemberKey"] = SeedUtil.GetBase64Enc(SeedUtil.GetMemberSeedEnc(strMemberUID));
        data["AuthKey"] = SeedUtil.GetBase64Enc(SeedUtil.GetGenTraderSeedEnc(strMemberUID));
        data["ID"] = SeedUtil.GetBase64Enc(SeedUtil.GetSeedEnc(strID));

        NS_RESULT_COUNT<NS_USERINFO> result = JsonConvert.DeserializeObject<NS_RESULT_COUNT<NS_USERINFO>>(GetInst().Request(URL_APIs, APIURL_GET_AUTOSTARTER_LOGININFO, data, "GET"));
				if (result.result == "OK" && result.data != null)
				{
          LogTrace.GetInst().AddLog(false, "[API] 오토스타터 로그인 정보 조회 성공");
          LogTrace.GetInst().AddLog(false, "");
          foreach (var item in result.data.GetType().GetProperties())
          {
            string strName = item.Name;
            string strContent = item.GetValue(result.data) == null ? "N/A" : item.GetValue(result.data).ToString();
            LogTrace.GetInst().AddLog(false, string.Format("- {0} : {1}", strName, strContent));
          }
          LogTrace.GetInst().AddLog(false, "");
          return result.data;
				}
				else
				{
          string strFailReason = "";
          if (result.result == "FAIL")
            strFailReason = "Result Fail";
          else
            strFailReason = "데이터 null";

          // The log gets the message variant with true, and the error stored in GlobalData gets
          // the variant with false.
          LogTrace.GetInst().AddLog(false, string.Format("[API] 오토스타터 로그인 정보 조회 실패 - 사유:{0}({1})", strFailReason, Util.GetLoginErrorMsg(result.msg, true)));

          GlobalData.GetInst().SetErrorLogin(Util.GetLoginErrorMsg(result.msg, false));
        }
			}
			catch(Exception exc)
			{
        LogTrace.GetInst().AddLog(false, string.Format("[API-Error] 오토스타터 로그인 정보 조회 실패 - 사유:{0}", exc.Message));

        // Exceptions are reported under the fixed code "ERROR1" rather than a server message.
        GlobalData.GetInst().SetErrorLogin(Util.GetLoginErrorMsg("ERROR1", false));
      }

      return null;
    }
    
    // Post API - 로그인 정보(젠트레이더)
    public NS_USERINFO GetGenTraderLoginInfo(string strID, string strPW, string strYmd, bool bB2BUser)
    {
      LogTrace.GetInst().AddLog(false, string.Format("[API] 젠트레이더 로그인 정보 조회 요청 - 아이디:{0}, API - {1}", strID, APIURL_POST_GENTRADER_LOGININFO));

			try
			{
        if (strPW.Length > 0)
        {
          Util.GetSHA256(strPW);
        }

        NameValueCollection data = new NameValueCollection();
        data["YMD"] = strYmd;

        // B2B users send only a Base64-encoded ID with the literal password "NONE". Other users
        // send ID and PW encrypted by GetLoginSeedEnc keyed with the same strYmd that also goes
        // out as YMD.
        if (bB2BUser == true)
        {
          data["ID"] = SeedUtil.GetBase64Enc(strID);
          data["PW"] = "NONE";
        }
        else
        {
          data["ID"] = SeedUtil.GetBase64Enc(SeedUtil.GetLoginSeedEnc(strID, "ID", strYmd));
          data["PW"] = SeedUtil.GetBase64Enc(SeedUtil.GetLoginSeedEnc(strPW, "PW", strYmd));
        }
        // This is the only API call here sent as POST, so the credentials travel in the form body
        // rather than the query string.
        NS_RESULT_COUNT<NS_USERINFO> result = JsonConvert.DeserializeObject<NS_RESULT_COUNT<NS_USERINFO>>(GetInst().Request(URL_APIs, APIURL_POST_GENTRADER_LOGININFO, data, "POST"));
				if (result.result == "OK" && result.data != null)
				{
          LogTrace.GetInst().AddLog(false, "[API] 젠트레이더 로그인 정보 조회 성공");
          LogTrace.GetInst().AddLog(false, "");
          foreach (var item in result.data.GetType().GetProperties())
          {
            string strName = item.Name;
            string strContent = item.GetValue(result.data) == null ? "N/A" : item.GetValue(result.data).ToString();
            LogTrace.GetInst().AddLog(false, string.Format("- {0} : {1}", strName, strContent));
          }
          LogTrace.GetInst().AddLog(false, "");
          return result.data;
        }
				else
				{
          string strFailReason = "";
          if (result.result == "FAIL")
            strFailReason = "Result Fail";
          else
            strFailReason = "데이터 null";

          LogTrace.GetInst().AddLog(false, string.Format("[API] 젠트레이더 로그인 정보 조회 실패 - 사유:{0}({1})", strFailReason, Util.GetLoginErrorMsg(result.msg, true)));

          GlobalData.GetInst().SetErrorLogin(Util.GetLoginErrorMsg(result.msg, false));
        }
      }
      catch (Exception exc)
			{
        LogTrace.GetInst().AddLog(false, string.Format("[API-Error] 젠트레이더 로그인 정보 조회 실패 - 사유:{0}", exc.Message));

        GlobalData.GetInst().SetErrorLogin(Util.GetLoginErrorMsg("ERROR1", false));
      }

      return null;
    }

    // Get API - 젠트레이더 상태 조회
    public bool GetTraderStatus(string strMemberUID, out string strState)
    {
      LogTrace.GetInst().AddLog(false, string.Format("[API] 젠트레이더 상태 조회 요청 - 회원코드:{0}, API - {1}", strMemberUID, APIURL_GET_GENTRADER_STATUS));

      try
      {
        NameValueCollection data = new NameValueCollection();
        data["MemberKey"] = SeedUtil.GetBase64Enc(SeedUtil.GetMemberSeedEnc(strMemberUID));
        data["AuthKey"] = SeedUtil.GetBase64Enc(SeedUtil.GetGenTraderSeedEnc(strMemberUID));

        NS_RESULT_COUNT<string> result = JsonConvert.DeserializeObject<NS_RESULT_COUNT<string>>(GetInst().Request(URL_APIs, APIURL_GET_GENTRADER_STATUS, data, "GET"));
				if (result.result == "OK" && result.data != null )
				{
          LogTrace.GetInst().AddLog(false, "[API] 젠트레이더 상태 조회 성공");
          strState = result.data;

          // A successful reply with any other totalCount still sets strState from the data but
          // returns false.
          if ("1".Equals(result.totalCount))
            return true;

          return false;
        }

        string strFailReason = "";
        if (result.result == "FAIL")
          strFailReason = "Result Fail";
        else
          strFailReason = "데이터 null";

        LogTrace.GetInst().AddLog(false, string.Format("[API] 젠트레이더 상태 조회 실패 - 사유:{0}({1})", strFailReason, Util.GetLoginErrorMsg(result.msg, true)));

        strState = "error";
        return false;
      }
      catch (Exception exc)
      {
        LogTrace.GetInst().AddLog(false, string.Format("[API-Error] 젠트레이더 상태 조회 실패 - 사유:{0}", exc.Message));

        strState = "error";
        return false;
      }
    }
  }
}
