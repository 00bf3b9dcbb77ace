/*
 * Plain data classes for server replies. Each carries a result code and a message as strings, and
 * some variants add a typed payload or a total count. NS_DATEGUIDE holds the date strings that
 * GlobalData.LoadDateInfo copies into its own guide.
 */
namespace WelroTia
{
    public class NS_RESULT_NONDATA
    {
        public string result { get; set; }                    //결과코드
        public string msg { get; set; }                    //결과메세지
    }


    public class NS_RESULT
    {
        public string result { get; set; }                    //결과코드
        public string msg { get; set; }                    //결과메세지
    }

    public class NS_RESULT<T>
    {
        public T data { get; set; }                    //데이터
        public string result { get; set; }                    //결과코드
        public string msg { get; set; }                    //결과메세지
    }

    /// <summary>
    /// Unlike the generic form, data here is a string, and there is no total count.
    /// </summary>
    class NS_RESULT_COUNT
    {
        public string result { get; set; }                    //결과코드
        public string data { get; set; }                    //데이터
        public string msg { get; set; }                    //결과메세지
    }

    public class NS_RESULT_COUNT<T>
    {
        public T data { get; set; }                    //데이터
        public string result { get; set; }                    //결과코드
        public string msg { get; set; }                    //결과메세지
        /// <summary>
        /// The count arrives as a string, not a number.
        /// </summary>
        public string totalCount { get; set; }                    //Total 카운트
    }

    public class NS_USERINFO
    {
        public int nsMemberUID { get; set; }                    //nsMemberUID
        public int nsCheckTerms { get; set; }                    //nsCheckTerms
        public int nsUseRealTrade { get; set; }                    //nsUseRealTrade
        public int nsMobile { get; set; }                    //nsMobile
        public string nsMsg { get; set; }                    //nsMsg
    }

    public class NS_DATEGUIDE
    {
        public string SHOW_YMD { get; set; }
        public string DATA_YMD { get; set; }
        public string DATA_START_YMD { get; set; }
        public string SUNEUNG_YMD { get; set; }
        public string NEW_YEAR_YMD { get; set; }

        /// <summary>
        /// Every field starts null, so readers must handle a guide whose dates were never set.
        /// </summary>
        public NS_DATEGUIDE()
        {
            SHOW_YMD = null;
            DATA_YMD = null;
            DATA_START_YMD = null;
            SUNEUNG_YMD = null;
            NEW_YEAR_YMD = null;
        }
    }
}
