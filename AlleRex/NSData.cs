/*
 * Data shapes for server replies: a result code and message, optionally with a typed payload and a
 * total count kept as a string. Also holds the date-guide and user-info records that GlobalData
 * reads.
 */
namespace AlleRex
{
    public class NS_RESULT_NONDATA
    {
        public string result { get; set; }
        public string msg { get; set; }
    }

    public class NS_RESULT<T>
    {
        public T data { get; set; }
        public string result { get; set; }
        public string msg { get; set; }
    }

    public class NS_RESULT_COUNT<T>
    {
        public T data { get; set; }
        public string result { get; set; }
        public string msg { get; set; }
        public string totalCount { get; set; }
    }

    public class NS_DATEGUIDE
    {
        public string SHOW_YMD { get; set; }
        public string DATA_YMD { get; set; }
        public string DATA_START_YMD { get; set; }
        public string SUNEUNG_YMD { get; set; }
        public string NEW_YEAR_YMD { get; set; }
        public string NEXT_YMD { get; set; }

        /// <summary>
        /// Fields start as null. GlobalData.LoadDateInfo copies them as they are, so a missing
        /// value arrives there as null, not as an empty string.
        /// </summary>
        public NS_DATEGUIDE()
        {
            SHOW_YMD = null;
            DATA_YMD = null;
            DATA_START_YMD = null;
            SUNEUNG_YMD = null;
            NEW_YEAR_YMD = null;
            NEXT_YMD = null;
        }
    }

    public class NS_USERINFO
    {
        /// <summary>
        /// Integer flags; GlobalData treats exactly 1 as true and any other value as false.
        /// </summary>
        public int nsMemberUID { get; set; }
        public int nsCheckTerms { get; set; }
        public int nsUseRealTrade { get; set; }
        public int nsMobile { get; set; }
        public string nsMsg { get; set; }
    }
}
