/*
 * Reversible encodings for IDs, passwords, saved logins and log lines. The SEED helpers pad a
 * string, read it as base64, encrypt the bytes with Seed and return base64. The save and login
 * schemes first add the character codes of the data, a fixed key and a per-machine or per-date
 * key, then spread each sum over three digit strings and SEED-encrypt each one. Log text goes
 * through AES instead. Public methods return an empty string rather than throwing, so callers see
 * "" for bad input, wrong keys, or a mismatched IP address or date.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace AlleRex
{
    class SeedUtil
    {
        /// <summary>
        /// Integer offsets added to numbers before encryption: nGenTraderKey in GetGenTraderSeedEnc
        /// and nKeyBlock in GetMemberSeedEnc.
        /// </summary>
        public static readonly int nGenTraderKey = 20120601;
        public static readonly int nKeyBlock = 18990955;

        //API용 암복호키 16자리
        public static readonly string strSeedAPIKey = "API_KEY_16_CHARS";

        // 일반 암복호키 16자리
        public static readonly string strSeedNormalKey = "NORMAL_KEY_16CHR";

        // 젠트레이더 고유번호 생성용 키
        public static readonly string strSeedGenTraderKey = "TRADER_KEY_16CHR";

        // 로그인,비밀번호, 자동로그인 실시간 날짜 암복호화키
        public static readonly string strSeedIDKey = "ID_SEED_KEY_16CH";
        /// <summary>
        /// The short keys, such as strIDKey, are summed into the data by character code. The
        /// 16-character keys, such as strSeedIDKey, feed the SEED cipher. Each pair must match
        /// between encoding and decoding.
        /// </summary>
        public static readonly string strIDKey = "ID_KEY";

        public static readonly string strSeedPWKey = "PW_SEED_KEY_16CH";
        public static readonly string strPWKey = "PW_KEY";

        // 접속 로그 암복호화키
        public static readonly string strSeedSaveKey = "SAVE_SEEDKEY_16C";
        public static readonly string strSaveKey = "SAVE_KEY";

        /// <summary>
        /// Throws on input that is not base64 once padded, for example one containing a space;
        /// every caller in this class catches that and returns "".
        /// </summary>
        static string GetSeedEncAPI(string strData, string strSeedKey)
        {
            // The input is read as base64 text, so it may hold only base64 characters. It is
            // padded with '+' to at least 16 characters, then to a multiple of 4. For example,
            // "1234567890" gets six '+' and decodes to 12 bytes, and a 17-character input gets
            // three '+' to reach 20.
            int nBlock = 16 - strData.Length;
            if (strData.Length < 16)
            {
                for (int i = 0; i < nBlock; i++)
                {
                    strData += "+";
                }
            }

            int nBlock2 = strData.Length % 4;
            if (nBlock2 > 0)
            {
                for (int i = 0; i < 4 - nBlock2; i++)
                {
                    strData += "+";
                }
            }

            byte[] pBase64Data = Convert.FromBase64String(strData);
            byte[] pKeyData = Encoding.Default.GetBytes(strSeedKey);

            byte[] pbyEnc = Seed.Encrypt(pBase64Data, pKeyData, true);

            return Convert.ToBase64String(pbyEnc);
        }

        static string GetSeedDecAPI(string strData, string strSeedKey)
        {
            byte[] pBase64Data = Convert.FromBase64String(strData);
            byte[] pKeyData = Encoding.Default.GetBytes(strSeedKey);

            // Reverses the steps above: the decrypted bytes are written back as base64 and every
            // '+' is dropped. This removes the padding and any '+' in the original data alike, so
            // the digit strings used in this class come back unchanged.
            string strDec = Convert.ToBase64String(Seed.Decrypt(pBase64Data, pKeyData, true));
            if (strDec.IndexOf("+") > -1)
            {
                strDec = strDec.Replace("+", "");
            }

            return strDec;
        }

        // base64 decode
        public static string GetBase64Dec(string strData)
        {
            // Throws on text that is not valid base64; callers such as LoadLoginInfo rely on their
            // own catch.
            byte[] buffer = Convert.FromBase64String(strData);
            return Encoding.UTF8.GetString(buffer);
        }

        // base64 encode
        public static string GetBase64Enc(string strData)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(strData));
        }

        /// <summary>
        /// 젠트레이더 서버 통신시 사용한 암호화 함수
        /// </summary>
        /// <param name="strMemberUID"></param>
        /// <returns></returns>
        public static string GetMemberSeedEnc(string strMemberUID)
        {
            string strEnc;
            try
            {
                // The member UID and the current date string are joined as digits, so UID "123"
                // becomes 123 followed by the date digits, and nKeyBlock is added. A non-numeric
                // UID, or more than 19 digits in total, makes the parse throw and the result is
                // "".
                long nMemberMaster = long.Parse(strMemberUID + Util.getCurDate());
                nMemberMaster += nKeyBlock;

                strEnc = GetSeedEncAPI(nMemberMaster.ToString(), strSeedAPIKey);
            }
            catch (Exception)
            {
                strEnc = "";
            }

            return strEnc;
        }

        /// <summary>
        /// 일반 암호화 함수
        /// </summary>
        /// <param name="strData"></param>
        /// <returns></returns>
        public static string GetSeedEnc(string strData)
        {
            string strEnc;
            try
            {
                // Encodes with the shared normal key; GetSeedDec with true reverses it, and any
                // exception gives "".
                strEnc = GetSeedEncAPI(strData, strSeedNormalKey);
            }
            catch (Exception)
            {
                strEnc = "";
            }

            return strEnc;
        }

        /// <summary>
        /// 일반 복호화 함수
        /// </summary>
        /// <param name="strEnc"></param>
        /// <param name="bNormal"></param>
        /// <returns></returns>
        public static string GetSeedDec(string strEnc, bool bNormal)
        {
            string strDec;
            try
            {
                // true uses the shared normal key; false routes to GetSaveSeedDec, whose result
                // depends on the IP address this machine reports.
                if (bNormal)
                {
                    strDec = GetSeedDecAPI(strEnc, strSeedNormalKey);
                }
                else
                {
                    strDec = GetSaveSeedDec(strEnc);
                }
            }
            catch (Exception)
            {
                strDec = "";
            }

            return strDec;
        }

        /// <summary>
        /// 로그인 저장 암호화
        /// </summary>
        /// <param name="strData"></param>
        /// <returns></returns>
        public static string GetSaveSeedEnc(string strData)
        {
            // Empty data gives "" without touching the address or the cipher.
            if (string.IsNullOrEmpty(strData))
            {
                return "";
            }

            string strSaveKey = SeedUtil.strSaveKey;
            string strSeedKey = SeedUtil.strSeedSaveKey;

            // The machine's IP address is part of the key, so a saved value decodes only where the
            // same address string is reported. Without an address, nothing is encoded.
            string strIP = Util.GetIPAddress();
            if (string.IsNullOrEmpty(strIP))
            {
                return "";
            }

            // The separators '.', ',' and '-' are removed before the remaining characters are used
            // as key codes.
            strIP = strIP.Replace(".", "");
            strIP = strIP.Replace(",", "");
            strIP = strIP.Replace("-", "");

            try
            {
                char[] arrSeedData = strData.ToCharArray();
                int[] arrAscii_Data = Enumerable.Repeat(0, arrSeedData.Length).ToArray();

                for (int i = 0; i < arrSeedData.Length; i++)
                {
                    arrAscii_Data[i] = Convert.ToInt32(arrSeedData[i]);
                }

                char[] arrSaveKey = strSaveKey.ToCharArray();
                int[] arrAscii_SaveKey = Enumerable.Repeat(0, arrSaveKey.Length).ToArray();
                for (int i = 0; i < arrSaveKey.Length; i++)
                {
                    arrAscii_SaveKey[i] = Convert.ToInt32(arrSaveKey[i]);
                }

                char[] arrStrIP = strIP.ToCharArray();
                int[] arrAscii_StrIP = Enumerable.Repeat(0, arrStrIP.Length).ToArray();
                for (int i = 0; i < arrStrIP.Length; i++)
                {
                    arrAscii_StrIP[i] = Convert.ToInt32(arrStrIP[i]);
                }

                int arr_size = 16;

                int[] arrResult = Enumerable.Repeat(0, arr_size).ToArray();
                int[] arrResult1 = Enumerable.Repeat(0, arr_size).ToArray();
                int[] arrResult3 = Enumerable.Repeat(0, arr_size).ToArray();

                // Position i adds the codes of data[i], key[i] and ip[i], with missing characters
                // counting as 0, so only the first 16 characters of data are kept. Each sum s is
                // split into s/9 and s%9, and s/9 is split again into two digits when it is above
                // 9. For example, 200 gives 22 and 2, then 2 and 4, stored as digits 2, 4 and 2,
                // since (2*9+4)*9+2 = 200.
                for (int i = 0; i < arr_size; i++)
                {
                    int imsi = 0;
                    if (i < arrAscii_Data.Length)
                        imsi += arrAscii_Data[i];

                    if (i < arrAscii_SaveKey.Length)
                        imsi += arrAscii_SaveKey[i];

                    if (i < arrAscii_StrIP.Length)
                        imsi += arrAscii_StrIP[i];

                    arrResult1[i] = imsi / 9;
                    arrResult3[i] = imsi % 9;

                    // Each value stays a single digit while the sum is at most 809. Three ASCII
                    // codes, at most 381 together, keep it there; larger codes would lengthen the
                    // digit strings.
                    if (arrResult1[i] > 9)
                    {
                        arrResult[i] = arrResult1[i] / 9;
                        arrResult1[i] = arrResult1[i] % 9;
                    }
                }

                string strSeedEnc_0 = "";
                string strSeedEnc_1 = "";
                string strSeedEnc_2 = "";

                for (int i = 0; i < arr_size; i++)
                {
                    strSeedEnc_0 = strSeedEnc_0 + arrResult[i].ToString();
                    strSeedEnc_1 = strSeedEnc_1 + arrResult1[i].ToString();
                    strSeedEnc_2 = strSeedEnc_2 + arrResult3[i].ToString();
                }

                // Each 16-digit string needs no padding and becomes 12 bytes before SEED. Base64
                // output never contains '_', so the decoder can split on it.
                string strSeedEnc_0_1 = GetSeedEncAPI(strSeedEnc_0, strSeedKey);
                string strSeedEnc_1_1 = GetSeedEncAPI(strSeedEnc_1, strSeedKey);
                string strSeedEnc_2_1 = GetSeedEncAPI(strSeedEnc_2, strSeedKey);

                return strSeedEnc_0_1 + "_" + strSeedEnc_1_1 + "_" + strSeedEnc_2_1;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 로그인 저장 복호화
        /// </summary>
        /// <param name="strData"></param>
        /// <returns></returns>
        public static string GetSaveSeedDec(string strData)
        {
            if (string.IsNullOrEmpty(strData))
            {
                return "";
            }

            string strSaveKey = SeedUtil.strSaveKey;
            string strSeedKey = SeedUtil.strSeedSaveKey;

            string strIP = Util.GetIPAddress();
            if (string.IsNullOrEmpty(strIP))
            {
                return "";
            }

            strIP = strIP.Replace(".", "");
            strIP = strIP.Replace(",", "");
            strIP = strIP.Replace("-", "");

            try
            {
                // Anything other than exactly three '_'-separated parts is rejected.
                string[] arrEncData = strData.Split('_');
                if (arrEncData.Length != 3)
                {
                    return "";
                }

                char[] arrSeedData_0 = GetSeedDecAPI(arrEncData[0], strSeedKey).ToCharArray();
                char[] arrSeedData_1 = GetSeedDecAPI(arrEncData[1], strSeedKey).ToCharArray();
                char[] arrSeedData_2 = GetSeedDecAPI(arrEncData[2], strSeedKey).ToCharArray();

                int arr_size = 16;
                int[] arrResult = Enumerable.Repeat(0, arr_size).ToArray();
                // The first 16 characters of each decrypted part must be digits; a shorter or
                // non-digit part throws, and the result is "".
                for (int i = 0; i < arrResult.Length; i++)
                {
                    arrResult[i] = int.Parse(arrSeedData_0[i].ToString());
                }

                int[] arrResult1 = Enumerable.Repeat(0, arr_size).ToArray();
                for (int i = 0; i < arrResult.Length; i++)
                {
                    arrResult1[i] = int.Parse(arrSeedData_1[i].ToString());
                }

                int[] arrResult3 = Enumerable.Repeat(0, arr_size).ToArray();

                for (int i = 0; i < arrResult.Length; i++)
                {
                    arrResult3[i] = int.Parse(arrSeedData_2[i].ToString());
                }

                char[] arrSaveKey = strSaveKey.ToCharArray();
                int[] arrAscii_SaveKey = Enumerable.Repeat(0, arrSaveKey.Length).ToArray();
                for (int i = 0; i < arrSaveKey.Length; i++)
                {
                    arrAscii_SaveKey[i] = Convert.ToInt32(arrSaveKey[i]);
                }

                char[] arrStrIP = strIP.ToCharArray();
                int[] arrAscii_StrIP = Enumerable.Repeat(0, arrStrIP.Length).ToArray();
                for (int i = 0; i < arrStrIP.Length; i++)
                {
                    arrAscii_StrIP[i] = Convert.ToInt32(arrStrIP[i]);
                }

                string target_data = "";
                int iii;

                for (int i = 0; i < arr_size; i++)
                {
                    // Rebuilds each sum and subtracts the key and IP codes, leaving the data
                    // character's code. For "AB", the positions from 2 onward come to 0 and are
                    // skipped, which is how the original length returns. A different IP address
                    // gives other codes, and codes outside the char range throw.
                    iii = (arrResult[i] * 9 + arrResult1[i]) * 9 + arrResult3[i];

                    if (i < arrAscii_SaveKey.Length)
                        iii -= arrAscii_SaveKey[i];

                    if (i < arrAscii_StrIP.Length)
                        iii -= arrAscii_StrIP[i];

                    if (iii > 0)
                    {
                        target_data += Convert.ToChar(iii).ToString();
                    }
                }
                return target_data;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 로그인용 날짜기반 시드 인코딩
        /// </summary>
        /// <param name="strData"></param>
        /// <returns></returns>
        public static string GetLoginSeedEnc(string strData, string strSeedType, string strYmdKey)
        {
            // 매일 변적인 날짜 키값은 필수
            if (string.IsNullOrEmpty(strYmdKey))
            {
                return "";
            }

            string  strSeedKey = "";
            string strSeedEncKey = "";
            // The type is matched case-insensitively, so "id" works like "ID"; a null type throws
            // before the try block.
            string strSeedType_Upper = strSeedType.ToUpper();
            switch (strSeedType_Upper)
            {
                case "ID":
                    strSeedKey = SeedUtil.strIDKey;
                    strSeedEncKey = SeedUtil.strSeedIDKey;
                    break;
                case "PW":
                    strSeedKey = SeedUtil.strPWKey;
                    strSeedEncKey = SeedUtil.strSeedPWKey;
                    break;
            }

            try
            {
                char[] arrSeedData = strData.ToCharArray();
                int[] arrAscii_Data = Enumerable.Repeat(0, arrSeedData.Length).ToArray();

                for (int i = 0; i < arrSeedData.Length; i++)
                {
                    arrAscii_Data[i] = Convert.ToInt32(arrSeedData[i]);
                }

                char[] arrSeedKey = strSeedKey.ToCharArray();
                int[] arrAscii_SeedKey = Enumerable.Repeat(0, arrSeedKey.Length).ToArray();
                for (int i = 0; i < arrSeedKey.Length; i++)
                {
                    arrAscii_SeedKey[i] = Convert.ToInt32(arrSeedKey[i]);
                }

                char[] arrYmdKey = strYmdKey.ToCharArray();
                int[] arrAscii_YmdKey = Enumerable.Repeat(0, arrYmdKey.Length).ToArray();
                for (int i = 0; i < arrYmdKey.Length; i++)
                {
                    arrAscii_YmdKey[i] = Convert.ToInt32(arrYmdKey[i]);
                }

                int arr_size = 16;

                int[] arrResult = Enumerable.Repeat(0, arr_size).ToArray();
                int[] arrResult1 = Enumerable.Repeat(0, arr_size).ToArray();
                int[] arrResult3 = Enumerable.Repeat(0, arr_size).ToArray();

                // Same digit split as GetSaveSeedEnc, with the date key in place of the IP
                // address, so the result changes whenever strYmdKey changes.
                for (int i = 0; i < arr_size; i++)
                {
                    int imsi = 0;
                    if (i < arrAscii_Data.Length)
                        imsi += arrAscii_Data[i];

                    if (i < arrAscii_SeedKey.Length)
                        imsi += arrAscii_SeedKey[i];

                    if (i < arrAscii_YmdKey.Length)
                        imsi += arrAscii_YmdKey[i];

                    arrResult1[i] = imsi / 9;
                    arrResult3[i] = imsi % 9;

                    if (arrResult1[i] > 9)
                    {
                        arrResult[i] = arrResult1[i] / 9;
                        arrResult1[i] = arrResult1[i] % 9;
                    }
                }

                string strSeedEnc_0 = "";
                string strSeedEnc_1 = "";
                string strSeedEnc_2 = "";

                for (int i = 0; i < arr_size; i++)
                {
                    strSeedEnc_0 = strSeedEnc_0 + arrResult[i].ToString();
                    strSeedEnc_1 = strSeedEnc_1 + arrResult1[i].ToString();
                    strSeedEnc_2 = strSeedEnc_2 + arrResult3[i].ToString();
                }

                string strSeedEnc_0_1 = GetSeedEncAPI(strSeedEnc_0, strSeedEncKey);
                string strSeedEnc_1_1 = GetSeedEncAPI(strSeedEnc_1, strSeedEncKey);
                string strSeedEnc_2_1 = GetSeedEncAPI(strSeedEnc_2, strSeedEncKey);

                strData = strSeedEnc_0_1 + "_" + strSeedEnc_1_1 + "_" + strSeedEnc_2_1;
            }
            catch (Exception)
            {
                strData = "";
            }

            return strData;
        }

        /// <summary>
        /// 로그인용 날짜기반 시드 디코딩
        /// </summary>
        /// <param name="strEnc"></param>
        /// <returns></returns>
        public static string GetLoginSeedDec(string strEnc, string strSeedType, string strYmdKey)
        {
            // 매일 변적인 날짜 키값은 필수
            if (string.IsNullOrEmpty(strYmdKey))
            {
                return "";
            }

            string strSeedKey = "";
            string strSeedEncKey = "";
            string strSeedType_Upper = strSeedType.ToUpper();
            switch (strSeedType_Upper)
            {
                case "ID": // 아이디
                    strSeedKey = SeedUtil.strIDKey;
                    strSeedEncKey = SeedUtil.strSeedIDKey;
                    break;
                case "PW": // 패스워드
                    strSeedKey = SeedUtil.strPWKey;
                    strSeedEncKey = SeedUtil.strSeedPWKey;
                    break;
            }

            // An unknown type leaves both keys empty and returns "" here.
            if (string.IsNullOrEmpty(strSeedKey) || string.IsNullOrEmpty(strSeedEncKey))
            {
                return "";
            }

            string strData = "";
            try
            {
                // Fewer or more than three parts give ""; otherwise the digits are read back as in
                // GetSaveSeedDec.
                string[] arrEncData = strEnc.Split('_');
                if(arrEncData.Length != 3)
                {
                    strData = "";
                }
                else
                {
                    char[] arrSeedData_0 = GetSeedDecAPI(arrEncData[0], strSeedEncKey).ToCharArray();
                    char[] arrSeedData_1 = GetSeedDecAPI(arrEncData[1], strSeedEncKey).ToCharArray();
                    char[] arrSeedData_2 = GetSeedDecAPI(arrEncData[2], strSeedEncKey).ToCharArray();

                    int arr_size = 16;
                    int[] arrResult = Enumerable.Repeat(0, arr_size).ToArray();
                    for (int i = 0; i < arrResult.Length; i++)
                    {
                        arrResult[i] = int.Parse(arrSeedData_0[i].ToString());
                    }

                    int[] arrResult1 = Enumerable.Repeat(0, arr_size).ToArray();
                    for (int i = 0; i < arrResult.Length; i++)
                    {
                        arrResult1[i] = int.Parse(arrSeedData_1[i].ToString());
                    }

                    int[] arrResult3 = Enumerable.Repeat(0, arr_size).ToArray();

                    for (int i = 0; i < arrResult.Length; i++)
                    {
                        arrResult3[i] = int.Parse(arrSeedData_2[i].ToString());
                    }

                    char[] arrSeedKey = strSeedKey.ToCharArray();
                    int[] arrAscii_SeedKey = Enumerable.Repeat(0, arrSeedKey.Length).ToArray();
                    for (int i = 0; i < arrSeedKey.Length; i++)
                    {
                        arrAscii_SeedKey[i] = Convert.ToInt32(arrSeedKey[i]);
                    }

                    char[] arrYmdKey = strYmdKey.ToCharArray();
                    int[] arrAscii_YmdKey = Enumerable.Repeat(0, arrYmdKey.Length).ToArray();
                    for (int i = 0; i < arrYmdKey.Length; i++)
                    {
                        arrAscii_YmdKey[i] = Convert.ToInt32(arrYmdKey[i]);
                    }

                    string target_data = "";
                    int iii;

                    for (int i = 0; i < arr_size; i++)
                    {
                        // Decoding needs the same date key as encoding; LoadLoginInfo passes the
                        // date it decoded from the saved record.
                        iii = (arrResult[i] * 9 + arrResult1[i]) * 9 + arrResult3[i];

                        if (i < arrAscii_SeedKey.Length)
                            iii -= arrAscii_SeedKey[i];

                        if (i < arrAscii_YmdKey.Length)
                            iii -= arrAscii_YmdKey[i];

                        if (iii > 0)
                        {
                            target_data += Convert.ToChar(iii).ToString();
                        }
                    }
                    strData = target_data;
                }
            }
            catch (Exception)
            {
                strData = "";
            }

            return strData;
        }

        /// <summary>
        /// 젠트레이더 고유번호 생성
        /// </summary>
        /// <param name="strMemberUID"></param>
        /// <returns></returns>
        public static string GetGenTraderSeedEnc(string strMemberUID)
        {
            string strEnc;
            try
            {
                // The key, the parsed UID and the parsed date string are summed as int values
                // before widening to long. A non-numeric UID or date makes int.Parse throw, and
                // the result is "".
                long nMemberMaster = nGenTraderKey + int.Parse(strMemberUID) + int.Parse(Util.getCurDate());

                // The decimal string of the sum is encrypted with the trader key through the
                // padded base64 path.
                strEnc = GetSeedEncAPI(nMemberMaster.ToString(), strSeedGenTraderKey);
            }
            catch (Exception)
            {
                strEnc = "";
            }

            return strEnc;
        }

        public static string GetTextSeedEnc(string strData)
        {
            string strEnc = "";
            try
            {
                // Used by LogTrace.AddLog; any failure is swallowed and the empty string is
                // returned.
                strEnc = Encrypt(strData, strSeedAPIKey);
            }
            catch (Exception)
            {
            }

            return strEnc;
        }

        public static string Encrypt(string textToEncrypt, string key)
        {
            RijndaelManaged rijndaelManaged = new RijndaelManaged()
            {
                Mode = CipherMode.CBC,
                Padding = PaddingMode.PKCS7,
                KeySize = 128,
                BlockSize = 128
            };
            // The key's UTF-8 bytes fill a 16-byte array, cut off past 16 bytes and zero-filled if
            // shorter. The same array is set as the IV, so a given key and text always give the
            // same output.
            byte[] encryptKey = Encoding.UTF8.GetBytes(key);
            byte[] arrKey = new byte[16];
            int nKeyLength = encryptKey.Length;
            if (nKeyLength > arrKey.Length)
            {
                nKeyLength = arrKey.Length;
            }
            Array.Copy(encryptKey, arrKey, nKeyLength);
            rijndaelManaged.Key = arrKey;
            rijndaelManaged.IV = arrKey;
            using (rijndaelManaged)
            using (ICryptoTransform cryptoTransform = rijndaelManaged.CreateEncryptor())
            {
                byte[] bEncrypt = Encoding.UTF8.GetBytes(textToEncrypt);
                // The result is base64 of the PKCS7-padded CBC ciphertext: 0 to 15 bytes of text
                // give 16 bytes, and 16 to 31 give 32.
                return Convert.ToBase64String(cryptoTransform.TransformFinalBlock(bEncrypt, 0, bEncrypt.Length));
            }
        }
    }
}
