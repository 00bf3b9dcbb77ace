/*
 * Groups plain data classes nested in an otherwise empty outer class; they hold only
 * auto-properties and share no state or behavior. Four of the six set defaults in their
 * constructors, so new instances start in a known state.
 */
using System.Windows.Forms;
using Newtonsoft.Json;
namespace WelroTia
{
    class CommonClass
    {
        public CommonClass()
        {
        }

        /// <summary>
        /// All five date strings start null, so any reader must handle null until they are
        /// assigned.
        /// </summary>
        public class NSDataGuide
        {
            public string strShowYMD { get; set; }
            public string strDataYMD { get; set; }
            public string strDataStartYMD { get; set; }
            public string strSuneungYMD { get; set; }
            public string strNewYearYMD { get; set; }
            public NSDataGuide()
            {
                strShowYMD = null;
                strDataYMD  = null;
                strDataStartYMD  = null;
                strSuneungYMD  = null;
                strNewYearYMD  = null;
            }
        }

        /// <summary>
        /// The constructor sets nothing, so the three version numbers start at 0.
        /// </summary>
        public class MelriTecSystemInfo
        {
            public double dubGenStarterVersion { get; set; }
            public double dubLauncherVersion { get; set; }
            public double dubTraderVersion { get; set; }
            public MelriTecSystemInfo()
            {
            }
        }

        /// <summary>
        /// Strings start empty rather than null, and strType starts at "0", not empty.
        /// </summary>
        public class NSSaveLoginInfo
        {
            public string strID { get; set; }
            public string strYMD { get; set; }
            public string strAuto { get; set; }
            public string strType { get; set; }
            public NSSaveLoginInfo()
            {
                strID = "";
                strYMD = "";
                strAuto = "";
                strType = "0";
            }
        }
        /// <summary>
        /// Strings start empty and every flag starts false.
        /// </summary>
        public class MelriTecUserInfo
        {
            public string strMemberUID { get; set; }
            public string strLoginErrorMsg { get; set; }
            public bool bCheckTerms { get; set; }
            public bool bUseRealTrade { get; set; }
            public bool bAuthMobile { get; set; }
            public bool bAutoStarter { get; set; }
            public bool bB2BUser { get; set; }
            public MelriTecUserInfo()
            {
                strMemberUID = "";
                strLoginErrorMsg = "";
                bCheckTerms = false;
                bUseRealTrade = false;
                bAuthMobile = false;
                bAutoStarter = false;
                bB2BUser = false;
            }
        }
        /// <summary>
        /// The constructor leaves strMemberUID and strMobile null, unlike the empty-string defaults
        /// elsewhere; flags start false and both timers start at 0.
        /// </summary>
        public class NSMobileAuthInfo
        {
            public string strMemberUID { get; set; }
            public string strMobile { get; set; }
            public bool bPrivacyAuth { get; set; }
            public bool bMobileAuth { get; set; }
            public bool bRequestMobileAuth { get; set; }
            public int nRequestMobileAuthTimer { get; set; }
            public bool bMobileAuthComplete { get; set; }
            public int nMobileAuthCompleteTimer { get; set; }
            public NSMobileAuthInfo()
            {
                bPrivacyAuth = false;
                bMobileAuth = false;
                bRequestMobileAuth = false;
                bMobileAuthComplete = false;
                nRequestMobileAuthTimer = 0;
                nMobileAuthCompleteTimer = 0;
            }
        }

        /// <summary>
        /// This class has no constructor, so all four strings stay null until assigned.
        /// </summary>
        public class SystemVersionInfo
        {
            public string title { get; set; }
            public string starter { get; set; }
            public string launcher { get; set; }
            public string trader { get; set; }
        }
    }
}
