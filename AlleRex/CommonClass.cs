/*
 * Plain mutable holders for the program's shared state, nested in CommonClass and each created
 * once by GlobalData's constructor. Every constructor sets an explicit default. GlobalData's
 * InitLoadLoginInfo and InitAutoStarterUserInfo reset the two login holders to those same values,
 * so a default changed here must be changed there too.
 */
namespace AlleRex
{
    class CommonClass
    {
        /// <summary>
        /// Dates from the date-guide lookup. bLoadDateGuide becomes true only after
        /// GlobalData.LoadDateInfo receives data, and a failed load puts every field back to an
        /// empty string.
        /// </summary>
        public class NSDataGuide
        {
            public bool bLoadDateGuide { get; set; }
            public string strGenTraderBasicYMD { get; set; }
            public string strShowYMD { get; set; }
            public string strDataYMD { get; set; }
            public string strDataStartYMD { get; set; }
            public string strSuneungYMD { get; set; }
            public string strNewYearYMD { get; set; }
            public string strNextYMD { get; set; }

            public NSDataGuide()
            {
                bLoadDateGuide = false;
                strGenTraderBasicYMD = "";
                strShowYMD = "";
                strDataYMD = "";
                strDataStartYMD = "";
                strSuneungYMD = "";
                strNewYearYMD = "";
                strNextYMD = "";
            }
        }

        public class NSSaveLoginInfo
        {
            public string strID { get; set; }
            public string strYMD { get; set; }
            public string strAuto { get; set; }
            public string strType { get; set; }

            public bool bSaveInfo { get; set; }
            public bool bB2BUser { get; set; }
            public string strPW { get; set; }
            public NSSaveLoginInfo()
            {
                strID = "";
                strYMD = "";
                strAuto = "";
                // "0" routes GlobalData.CheckLoginInfo to the ID and password login; any other
                // value takes the stored auto-login token path.
                strType = "0";

                bSaveInfo = false;
                bB2BUser = false;
                strPW = "";
            }
        }
        
        /// <summary>
        /// Result of the last login check. bUserInfoCheck is true only after a server lookup
        /// succeeded, and it decides whether the saved login data is written back.
        /// </summary>
        public class NSLoginUserInfo
        {
            public string strMemberUID { get; set; }
            public string strLoginErrorMsg { get; set; }
            public bool bCheckTerms { get; set; }
            public bool bUseRealTrade { get; set; }
            public bool bAuthMobile { get; set; }
            public bool bB2BUser { get; set; }
            public bool bUserInfoCheck { get; set; }
            public NSLoginUserInfo()
            {
                strMemberUID = "";
                strLoginErrorMsg = "";
                bCheckTerms = false;
                bUseRealTrade = false;
                bAuthMobile = false;
                bB2BUser = false;
                bUserInfoCheck = false;
            }
        }
        /// <summary>
        /// Run-state flags held in GlobalData.AutoStarterInfo.
        /// </summary>
        public class AlleRexInfo
        {
            public bool bAutoStarterRun { get; set; }
            public bool bTraderRun { get; set; }
            public int nErrorCount { get; set; }
            public bool bNowDelay { get; set; }
            public int nHolidayCheck { get; set; }
            public AlleRexInfo()
            {
                bAutoStarterRun = false;
                bTraderRun = false;
                nErrorCount = 0;
                bNowDelay = false;
                nHolidayCheck = 0;
            }
        }
    }
}
