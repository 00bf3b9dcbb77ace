/*
 * Provides the reversible encodings the application uses for member tokens, login fields, IP-bound
 * saved values and text parameters. Some methods use the block cipher call through Seed, and some
 * use AES through RijndaelManaged. Most Seed paths go through the private pair GetSeedEncAPI and
 * GetSeedDecAPI, which read their input as Base64 text, so callers pass digit strings or other
 * Base64-alphabet text. The login and save schemes add each character to a fixed mixing string and
 * a per-call string, split every sum into three base-9 digit strings and encrypt each one;
 * decoding needs the same mixing string and per-call string. All state is held in the static
 * readonly keys below, so the methods need no set-up and no call order.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Linq;

namespace WelroTia
{
    class SeedUtil
    {
        /// <summary>
        /// Numeric offsets: nGenTraderKey is added in GetGenTraderSeedEnc, and nKeyBlock is added
        /// in GetMemberSeedEnc and subtracted in GetMemberSeedDec, so changing nKeyBlock makes
        /// existing member tokens decode to a different UID or fail.
        /// </summary>
        public static readonly int nGenTraderKey = 20120601;
        public static readonly int nKeyBlock  = 18990955;

        /// <summary>
        /// strSeedAPIKey keys the member tokens and is also the AES key string in GetTextSeedEnc;
        /// strSeedGenTraderKey is used only by GetGenTraderSeedEnc. Changing any key makes values
        /// issued earlier undecodable.
        /// </summary>
        public static readonly string strSeedAPIKey = "PLACEHOLDER_API1";
        public static readonly string strSeedGenTraderKey = "PLACEHOLDER_GEN1";

        /// <summary>
        /// strSeedNormalKey pairs GetSeedEnc with GetSeedDec(..., true); strSeedB2BKey is used only
        /// for decoding in GetSeedB2BDec.
        /// </summary>
        public static readonly string strSeedNormalKey = "PLACEHOLDER_NRM1";
        public static readonly string strSeedB2BKey = "PLACEHOLDER_B2B1";

        /// <summary>
        /// Each Seed key here is paired with a short mixing string whose character codes are added
        /// position by position before encryption. For example, 'G' in strIDKey contributes 71 at
        /// position 0, and positions past the string's end contribute nothing.
        /// </summary>
        public static readonly string strSeedIDKey = "PLACEHOLDER_ID01";
        public static readonly string strIDKey = "GTID";
        public static readonly string strSeedPWKey = "PLACEHOLDER_PW01";
        public static readonly string strPWKey = "GTPW";

        /// <summary>
        /// Used only by GetSaveSeedEnc and GetSaveSeedDec, together with the client IP.
        /// </summary>
        public static readonly string strSeedSaveKey = "PLACEHOLDER_SAV1";
        public static readonly string strSaveKey = "GTSAVE";

        /// <summary>
        /// Reverses Encrypt: it Base64-decodes the text, then runs AES-128 in CBC mode with PKCS7
        /// padding, deriving the key from the same key string. Invalid Base64 raises
        /// FormatException, and a wrong key usually surfaces as a padding CryptographicException;
        /// nothing here catches either.
        /// </summary>
        public static string Decrypt(string textToDecrypt, string key)
        {
            RijndaelManaged rijndaelCipher = new RijndaelManaged();
            rijndaelCipher.Mode = CipherMode.CBC;
            rijndaelCipher.Padding = PaddingMode.PKCS7;
            rijndaelCipher.KeySize = 128;
            rijndaelCipher.BlockSize = 128;
            byte[] encryptedData = Convert.FromBase64String(textToDecrypt);
            // The 16 key bytes are the UTF-8 bytes of key, cut or zero-filled to 16. For example,
            // "abc" gives 61 62 63 followed by 13 zero bytes, and a 20-byte key keeps only its
            // first 16. The same array is also the IV, so Encrypt and Decrypt must keep this step
            // identical.
            byte[] pwdBytes = Encoding.UTF8.GetBytes(key);
            byte[] keyBytes = new byte[16];
            int bytesLength = pwdBytes.Length;
            if (bytesLength > keyBytes.Length)
            {
                bytesLength = keyBytes.Length;
            }
            Array.Copy(pwdBytes, keyBytes, bytesLength);
            rijndaelCipher.Key = keyBytes;
            rijndaelCipher.IV = keyBytes;
            // The using blocks dispose the cipher and transform after the single
            // TransformFinalBlock call, which processes the whole buffer and removes the padding.
            using (rijndaelCipher)
            using (ICryptoTransform transform = rijndaelCipher.CreateDecryptor())
            {
                byte[] plainText = transform.TransformFinalBlock(encryptedData, 0, encryptedData.Length);
                return Encoding.UTF8.GetString(plainText);
            }
        }

        /// <summary>
        /// Mirror of Decrypt: the UTF-8 bytes are PKCS7-padded to a multiple of 16, encrypted in
        /// one call and returned as Base64. For example, a 5-byte text gives one 16-byte block,
        /// which is 24 Base64 characters.
        /// </summary>
        public static string Encrypt(string textToEncrypt, string key)
        {
            RijndaelManaged rijndaelCipher = new RijndaelManaged();
            rijndaelCipher.Mode = CipherMode.CBC;
            rijndaelCipher.Padding = PaddingMode.PKCS7;
            rijndaelCipher.KeySize = 128;
            rijndaelCipher.BlockSize = 128;
            // Must match Decrypt's key derivation byte for byte, or the output cannot be
            // decrypted.
            byte[] pwdBytes = Encoding.UTF8.GetBytes(key);
            byte[] keyBytes = new byte[16];
            int bytesLength = pwdBytes.Length;
            if (bytesLength > keyBytes.Length)
            {
                bytesLength = keyBytes.Length;
            }
            Array.Copy(pwdBytes, keyBytes, bytesLength);
            rijndaelCipher.Key = keyBytes;
            rijndaelCipher.IV = keyBytes;
            using (rijndaelCipher)
            using (ICryptoTransform transform = rijndaelCipher.CreateEncryptor())
            {
                byte[] plainText = Encoding.UTF8.GetBytes(textToEncrypt);
                return Convert.ToBase64String(transform.TransformFinalBlock(plainText, 0, plainText.Length));
            }
        }


        /// <summary>
        /// Reads strData as Base64 text rather than as plain characters, so only Base64-alphabet
        /// characters such as the callers' digit strings are accepted; anything else makes
        /// Convert.FromBase64String throw. The decoded bytes are encrypted by Seed with the key's
        /// bytes, and the result is returned as Base64.
        /// </summary>
        private static string GetSeedEncAPI(string strData, string strSeedKey)
        {
            // Right-pads with '+' to at least 16 characters; for longer input nLast is negative
            // and nothing is added. For example, "12345" gains eleven '+'.
            int nLast = 16 - strData.Length;
            if (strData.Length < 16)
            {
                for (int i = 0; i < nLast; i++)
                {
                    strData += "+";
                }
            }

            // Next, pads to a multiple of 4 so the length is valid Base64. For example, 18
            // characters get two more '+' to make 20, which decode to 15 bytes, while 16
            // characters decode to 12 bytes.
            int nMove = strData.Length % 4;
            if (nMove > 0)
            {
                for (int i = 0; i < (4 - nMove); i++)
                {
                    strData += "+";
                }
            }

            byte[] pbszUserID = Convert.FromBase64String(strData);
            // The key bytes come from Encoding.Default, so encoder and decoder must run under the
            // same default encoding to derive the same key.
            byte[] KISA_SEED_KEY = Encoding.Default.GetBytes(strSeedKey);
            byte[] pbszCipherID = Seed.Encrypt(pbszUserID, KISA_SEED_KEY, true);

            return Convert.ToBase64String(pbszCipherID);
        }

        /// <summary>
        /// Inverse path: Base64-decode, run Seed.Decrypt with the same key bytes, then
        /// Base64-encode the result. Every 4 padded characters map to exactly 3 bytes, so
        /// re-encoding returns the padded string whenever Seed.Decrypt yields the bytes that
        /// Seed.Encrypt received.
        /// </summary>
        private static string GetSeedDecAPI(string strData, string strSeedKey)
        {
            byte[] pbszCipherID = Convert.FromBase64String(strData);
            byte[] KISA_SEED_KEY = Encoding.Default.GetBytes(strSeedKey);
            string decText = Convert.ToBase64String(Seed.Decrypt(pbszCipherID, KISA_SEED_KEY, true));
            // Dropping every '+' strips the padding from GetSeedEncAPI, turning "12345+++++++++++"
            // back into "12345". Any '+' in the original text is dropped too, so callers must pass
            // data without '+'.
            if (decText.IndexOf("+") > -1)
            {
                decText = decText.Replace("+", "");
            }
            return decText;
        }


        /// <summary>
        ///  BASE64 인코딩 함수
        /// </summary>
        /// <param name="strData">변환할 데이터</param>
        /// <returns></returns>
        public static string GetBase64Enc(string strData)
        {
            // Encodes the text as UTF-8 bytes in Base64; GetBase64Dec reverses it.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(strData));
        }

        /// <summary>
        ///  BASE64 디코딩 함수
        /// </summary>
        /// <param name="strData">변환할 데이터</param>
        /// <returns></returns>
        public static string GetBase64Dec(string strData)
        {
            // Neither method catches, so invalid Base64 throws FormatException here, and bytes
            // that are not valid UTF-8 become replacement characters.
            byte[] bytes = Convert.FromBase64String(strData);
            return Encoding.UTF8.GetString(bytes);
        }

        /// <summary>
        /// 무역탁으로 자동 로그인하는 암호화 키 생성
        /// </summary>
        /// <param name="strMemberUID"></param>
        /// <returns></returns>
        public static string GetMemberSeedEnc(string strMemberUID)
        {
            try
            {
                // Appends Util.getCurDate() to the UID text, reads the whole as one long and adds
                // nKeyBlock. For example, UID "123" with the suffix "00000001" gives 12300000001 +
                // 18990955 = 12318990956, whose digits are padded and Seed-encrypted. Non-numeric
                // text or a value beyond long's range makes long.Parse throw, and the method
                // returns "".
                long nTemp = long.Parse(strMemberUID + Util.getCurDate()) + nKeyBlock;
                return GetSeedEncAPI(nTemp.ToString(), strSeedAPIKey);
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 무역탁으로 자동 로그인하는 복호화 키 생성
        /// </summary>
        /// <param name="strData"></param>
        /// <param name="nMemberUID"></param>
        /// <returns></returns>
        public static bool GetMemberSeedDec(string strData, out int nMemberUID)
        {
            try
            {
                // Subtracting nKeyBlock restores the concatenated number, and cutting its last 8
                // characters leaves the UID: 12318990956 - 18990955 = 12300000001, which gives
                // "123". This matches the encoder only when Util.getCurDate() returned 8
                // characters, and the UID must fit in int.
                string strTemp = ((long.Parse(GetSeedDecAPI(strData, strSeedAPIKey)) - nKeyBlock).ToString());
                nMemberUID = int.Parse(strTemp.Substring(0, strTemp.Length - 8));
                return true;
            }
            catch
            {
                // Any failure returns false with nMemberUID set to -1, since an out parameter must
                // be assigned on every path. Failures include bad Base64, a Seed error,
                // non-numeric text and fewer than 9 digits.
                nMemberUID = -1;
                return false;
            }
        }


        /// <summary>
        /// 전체상품에서 무역탁 이동하는 암호화 키 생성
        /// </summary>
        /// <param name="strMemberUID"></param>
        /// <returns></returns>
        public static string GetGenTraderSeedEnc(string strMemberUID)
        {
            try
            {
                // Adds nGenTraderKey, the UID and Util.getCurDate() read as an int, then encrypts
                // the decimal sum with strSeedGenTraderKey; a failed parse returns "". Because the
                // parts are summed rather than concatenated, the UID cannot be read back from the
                // result alone.
                long nTemp = nGenTraderKey + int.Parse(strMemberUID) + int.Parse(Util.getCurDate());
                return GetSeedEncAPI(nTemp.ToString(), strSeedGenTraderKey);
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        ///  로그인 암호화 함수
        /// </summary>
        /// <param name="strData">변환할 데이터</param>
        /// <param name="strSeedType">"ID" : 아이디 암호화 / "PW" : 비밀번호 암호화</param>
        /// <param name="strYmdKey">키값에 조합될 날짜</param>
        /// <returns></returns>
        public static string GetLoginSeedEnc(string strData, string strSeedType, string strYmdKey)
        {
            // Without the per-call string the method returns "" before it reads strData.
            if (string.IsNullOrEmpty(strYmdKey))
            {
                return "";
            }
            
            string strKey = "";
            string strSeedKey = "";
            // ToUpper lets "id" and "Id" match too. The switch runs before the try, so a null
            // strSeedType throws instead of returning "".
            switch (strSeedType.ToUpper())
            {
                case "ID":
                    strKey = strIDKey;
                    strSeedKey = strSeedIDKey;
                    break;
                case "PW":
                    strKey = strPWKey;
                    strSeedKey = strSeedPWKey;
                    break;
            }

            try
            {
                // The character codes of the data, the mixing string and strYmdKey are gathered as
                // ints so they can be added position by position.
                char[] chNum = strData.ToCharArray();
                int[] nLoginNum = Enumerable.Repeat(0, chNum.Length).ToArray();
                for (int i = 0; i < chNum.Length; i++)
                {
                    nLoginNum[i] = System.Convert.ToInt32(chNum[i]);
                }

                char[] chKey = strKey.ToCharArray();
                int[] nLoginKey = Enumerable.Repeat(0, chKey.Length).ToArray();
                for (int i = 0; i < chKey.Length; i++)
                {
                    nLoginKey[i] = Convert.ToInt32(chKey[i]);
                }

                char[] chYmd = strYmdKey.ToCharArray();
                int[] nLoginYmd = Enumerable.Repeat(0, chYmd.Length).ToArray();
                for (int i = 0; i < chYmd.Length; i++)
                {
                    nLoginYmd[i] = Convert.ToInt32(chYmd[i]);
                }

                // Only the first 16 positions are encoded: characters of strData past index 15 are
                // dropped, and positions past the end of any input add 0.
                int nCnt = 16;
                int[] n3 = Enumerable.Repeat(0, nCnt).ToArray();
                int[] n2 = Enumerable.Repeat(0, nCnt).ToArray();
                int[] n1 = Enumerable.Repeat(0, nCnt).ToArray();
                for (int i = 0; i < nCnt; i++)
                {
                    int nSum = 0;
                    nSum += i < nLoginNum.Length ? nLoginNum[i] : 0;
                    nSum += i < nLoginKey.Length ? nLoginKey[i] : 0;
                    nSum += i < nLoginYmd.Length ? nLoginYmd[i] : 0;

                    // Splits each sum into base-9 digits. For example, 'a' (97) + 'G' (71) + '2'
                    // (50) = 218 gives n1 = 2 and n2 = 24; since 24 is above 9, n3 = 2 and n2 = 6.
                    // An n2 of exactly 9 stays the digit 9 and still rebuilds correctly. Each
                    // entry stays one digit only while the sum is below 810, which ASCII input (at
                    // most 381) meets.
                    n2[i] = nSum / 9;
                    n1[i] = nSum % 9;

                    if (n2[i] > 9)
                    {
                        n3[i] = n2[i] / 9;
                        n2[i] = n2[i] % 9;
                    }
                }

                string str1 = "";
                string str2 = "";
                string str3 = "";

                // Builds three 16-digit strings, one per digit place. GetSeedEncAPI accepts them
                // because digits are Base64 characters and 16 is a multiple of 4.
                for (int i = 0; i < nCnt; i++)
                {
                    str1 += n3[i].ToString();
                    str2 += n2[i].ToString();
                    str3 += n1[i].ToString();
                }

                string strEnc1 = GetSeedEncAPI(str1, strSeedKey);
                string strEnc2 = GetSeedEncAPI(str2, strSeedKey);
                string strEnc3 = GetSeedEncAPI(str3, strSeedKey);

                // The three ciphertexts are joined with '_', which never appears in Base64 output,
                // so GetLoginSeedDec can split on it. The parameter strSeedType is reused to carry
                // the result, and any failure in the try yields "".
                strSeedType = strEnc1 + "_" + strEnc2 + "_" + strEnc3;
            }
            catch
            {
                strSeedType = "";
            }

            return strSeedType;
        }

        /// <summary>
        ///  로그인 복호화 함수
        /// </summary>
        /// <param name="strEnc">암호화 된 데이터</param>
        /// <param name="strSeedType">"ID" : 아이디 암호화 / "PW" : 비밀번호 암호화</param>
        /// <param name="strYmdKey">키값에 조합될 날짜</param>
        /// <returns></returns>
        public static string GetLoginSeedDec(string strEnc, string strSeedType, string strYmdKey)
        {
            // Decoding needs the same strYmdKey and type used when encoding; a different string
            // yields different characters, not an error.
            if (string.IsNullOrEmpty(strYmdKey))
            {
                return "";
            }

            string strKey = "";
            string strSeedKey = "";

            switch (strSeedType.ToUpper())
            {
                case "ID":
                    strKey = strIDKey;
                    strSeedKey = strSeedIDKey;
                    break;
                case "PW":
                    strKey = strPWKey;
                    strSeedKey = strSeedPWKey;
                    break;
            }

            // An unrecognized type is rejected here with "".
            if (string.IsNullOrEmpty(strKey)
                || string.IsNullOrEmpty(strSeedKey))
            {
                return "";
            }

            try
            {
                string[] arrEnc = strEnc.Split('_');

                // Exactly three '_'-separated parts are expected, in the order n3, n2, n1 written
                // by GetLoginSeedEnc.
                if (arrEnc.Length != 3)
                {
                    strSeedType = "";
                    return strSeedType;
                }

                // Each decrypted part must have at least 16 digit characters. A shorter part makes
                // the index loops throw, and a non-digit makes int.Parse throw; both end in "".
                char[] chTemp3 = GetSeedDecAPI(arrEnc[0], strSeedKey).ToCharArray();
                char[] chTemp2 = GetSeedDecAPI(arrEnc[1], strSeedKey).ToCharArray();
                char[] chTemp1 = GetSeedDecAPI(arrEnc[2], strSeedKey).ToCharArray();

                int nCnt = 16;
                int[] n3 = Enumerable.Repeat(0, nCnt).ToArray();
                for (int i = 0; i < n3.Length; i++)
                {
                    n3[i] = int.Parse(chTemp3[i].ToString());
                }

                int[] n2 = Enumerable.Repeat(0, nCnt).ToArray();
                for (int i = 0; i < n3.Length; i++)
                {
                    n2[i] = int.Parse(chTemp2[i].ToString());
                }

                int[] n1 = Enumerable.Repeat(0, nCnt).ToArray();
                for (int i = 0; i < n3.Length; i++)
                {
                    n1[i] = int.Parse(chTemp1[i].ToString());
                }

                char[] chKey = strKey.ToCharArray();
                int[] nLoginKey = Enumerable.Repeat(0, chKey.Length).ToArray();
                for (int i = 0; i < chKey.Length; i++)
                {
                    nLoginKey[i] = System.Convert.ToInt32(chKey[i]);
                }

                char[] chYmd = strYmdKey.ToCharArray();
                int[] nLoginYmd = Enumerable.Repeat(0, chYmd.Length).ToArray();

                for (int i = 0; i < chYmd.Length; i++)
                {
                    nLoginYmd[i] = System.Convert.ToInt32(chYmd[i]);
                }

                // Rebuilds each sum as (n3*9+n2)*9+n1, then subtracts the mixing and strYmdKey
                // codes: (2*9+6)*9+2 = 218, and 218 - 71 - 50 = 97, which is 'a'. Positions past
                // the original data come back as 0 and are skipped by the nNum > 0 test, which
                // shrinks the 16-position block back to the data length.
                string strTemp = "";
                for (int i = 0; i < nCnt; i++)
                {
                    int nNum;
                    nNum = (n3[i] * 9 + n2[i]) * 9 + n1[i];
                    nNum -= i < nLoginKey.Length ? nLoginKey[i] : 0;
                    nNum -= i < nLoginYmd.Length ? nLoginYmd[i] : 0;

                    if (nNum > 0)
                    {
                        strTemp += System.Convert.ToChar(nNum).ToString();
                    }
                }

                strSeedType = strTemp;
            }
            catch
            {
                strSeedType = "";
            }

            return strSeedType;
        }


        /// <summary>
        /// 연결했던 ip로 생성
        /// </summary>
        /// <param name="strData"></param>
        /// <returns></returns>
        public static string GetSaveSeedEnc(string strData)
        {
            // Same three-part scheme as GetLoginSeedEnc, with strSaveKey as the mixing string,
            // strSeedSaveKey for Seed and the client IP in place of strYmdKey. The result
            // therefore decodes back to strData only where GetSaveSeedDec sees the same IP.
            if (string.IsNullOrEmpty(strData))
            {
                return "";
            }
            //IP 생성
            string PcInfoKey = strSaveKey;
            string PcInfokeySeed = strSeedSaveKey;

            // Util.GetIPAddress supplies the per-call string; if it returns nothing, nothing is
            // encoded.
            string strUserIP = Util.GetIPAddress();
            if (string.IsNullOrEmpty(strUserIP))
            {
                return "";
            }

            strUserIP = strUserIP.Replace(".", "");
            strUserIP = strUserIP.Replace(",", "");
            strUserIP = strUserIP.Replace("-", "");

            try
            {
                char[] chNum = strData.ToCharArray();
                int[] nLoginNum = Enumerable.Repeat(0, chNum.Length).ToArray();
                for (int i = 0; i < chNum.Length; i++)
                {
                    nLoginNum[i] = System.Convert.ToInt32(chNum[i]);
                }

                char[] chKey = PcInfoKey.ToCharArray();
                int[] pcInfoKey = Enumerable.Repeat(0, chKey.Length).ToArray();
                for (int i = 0; i < chKey.Length; i++)
                {
                    pcInfoKey[i] = Convert.ToInt32(chKey[i]);
                }

                char[] chYmd = strUserIP.ToCharArray();
                int[] nLoginYmd = Enumerable.Repeat(0, chYmd.Length).ToArray();
                for (int i = 0; i < chYmd.Length; i++)
                {
                    nLoginYmd[i] = Convert.ToInt32(chYmd[i]);
                }

                int nCnt = 16;
                int[] n3 = Enumerable.Repeat(0, nCnt).ToArray();
                int[] n2 = Enumerable.Repeat(0, nCnt).ToArray();
                int[] n1 = Enumerable.Repeat(0, nCnt).ToArray();
                // Same 16-position base-9 split as in GetLoginSeedEnc; see the 218 example there.
                for (int i = 0; i < nCnt; i++)
                {
                    int nSum = 0;
                    nSum += i < nLoginNum.Length ? nLoginNum[i] : 0;
                    nSum += i < pcInfoKey.Length ? pcInfoKey[i] : 0;
                    nSum += i < nLoginYmd.Length ? nLoginYmd[i] : 0;

                    n2[i] = nSum / 9;
                    n1[i] = nSum % 9;

                    if (n2[i] > 9)
                    {
                        n3[i] = n2[i] / 9;
                        n2[i] = n2[i] % 9;
                    }
                }

                string str1 = "";
                string str2 = "";
                string str3 = "";

                for (int i = 0; i < nCnt; i++)
                {
                    str1 += n3[i].ToString();
                    str2 += n2[i].ToString();
                    str3 += n1[i].ToString();
                }

                string strEnc1 = GetSeedEncAPI(str1, PcInfokeySeed);
                string strEnc2 = GetSeedEncAPI(str2, PcInfokeySeed);
                string strEnc3 = GetSeedEncAPI(str3, PcInfokeySeed);

                // Same '_'-joined layout that GetSaveSeedDec splits.
                return strEnc1 + "_" + strEnc2 + "_" + strEnc3;
            }
            catch
            {
                return "";
            }
        }


        /// <summary>
        /// 연결했던 ip로 풀기
        /// </summary>
        /// <param name="strData"></param>
        /// <returns></returns>
        public static string GetSaveSeedDec(string strData)
        {
            // Mirror of GetLoginSeedDec, keyed on strSaveKey and the current client IP. A value
            // saved under another IP decodes to different characters or to "", and no exception
            // reaches the caller.
            if (string.IsNullOrEmpty(strData))
            {
                return "";
            }

            //IP 생성
            string PcInfoKey = strSaveKey;
            string PcInfokeySeed = strSeedSaveKey;

            string strUserIP = Util.GetIPAddress();
            if (string.IsNullOrEmpty(strUserIP))
            {
                return "";
            }

            // Must strip the same characters as GetSaveSeedEnc so the IP codes line up position by
            // position.
            strUserIP = strUserIP.Replace(".", "");
            strUserIP = strUserIP.Replace(",", "");
            strUserIP = strUserIP.Replace("-", "");

            try
            {
                string[] arrEnc = strData.Split('_');

                if (arrEnc.Length != 3)
                {
                    return "";
                }

                // Parts come in the order n3, n2, n1 as the encoder wrote them, and each must
                // decrypt to at least 16 digits.
                char[] chTemp3 = GetSeedDecAPI(arrEnc[0], PcInfokeySeed).ToCharArray();
                char[] chTemp2 = GetSeedDecAPI(arrEnc[1], PcInfokeySeed).ToCharArray();
                char[] chTemp1 = GetSeedDecAPI(arrEnc[2], PcInfokeySeed).ToCharArray();


                int nCnt = 16;
                int[] n3 = Enumerable.Repeat(0, nCnt).ToArray();
                for (int i = 0; i < n3.Length; i++)
                {
                    n3[i] = int.Parse(chTemp3[i].ToString());
                }

                int[] n2 = Enumerable.Repeat(0, nCnt).ToArray();
                for (int i = 0; i < n3.Length; i++)
                {
                    n2[i] = int.Parse(chTemp2[i].ToString());
                }

                int[] n1 = Enumerable.Repeat(0, nCnt).ToArray();
                for (int i = 0; i < n3.Length; i++)
                {
                    n1[i] = int.Parse(chTemp1[i].ToString());
                }

                char[] chKey = PcInfoKey.ToCharArray();
                int[] pcInfoKey = Enumerable.Repeat(0, chKey.Length).ToArray();
                for (int i = 0; i < chKey.Length; i++)
                {
                    pcInfoKey[i] = System.Convert.ToInt32(chKey[i]);
                }

                char[] chYmd = strUserIP.ToCharArray();
                int[] nLoginYmd = Enumerable.Repeat(0, chYmd.Length).ToArray();

                for (int i = 0; i < chYmd.Length; i++)
                {
                    nLoginYmd[i] = System.Convert.ToInt32(chYmd[i]);
                }

                // Same reconstruction as GetLoginSeedDec: (n3*9+n2)*9+n1 minus the mixing and IP
                // codes, with non-positive positions dropped.
                string strTemp = "";
                for (int i = 0; i < nCnt; i++)
                {
                    int nNum;
                    nNum = (n3[i] * 9 + n2[i]) * 9 + n1[i];
                    nNum -= i < pcInfoKey.Length ? pcInfoKey[i] : 0;
                    nNum -= i < nLoginYmd.Length ? nLoginYmd[i] : 0;

                    if (nNum > 0)
                    {
                        strTemp += System.Convert.ToChar(nNum).ToString();
                    }
                }

                return strTemp;
            }
            catch
            {
                return "";
            }
        }
        

        /// <summary>
        /// 일반 암호화 함수
        /// </summary>
        /// <param name="strData"></param>
        /// <returns></returns>
        public static string GetSeedEnc(string strData)
        {
            try
            {
                // strData must already be Base64-alphabet text, since GetSeedEncAPI decodes it as
                // Base64; GetSeedDec(value, true) reverses it.
                return GetSeedEncAPI(strData, strSeedNormalKey);
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// B2B 복호화 함수
        /// </summary>
        /// <param name="strEnc"></param>
        /// <returns></returns>
        public static string GetSeedB2BDec(string strEnc)
        {
            try
            {
                // Decodes only; the value must have been produced with strSeedB2BKey through the
                // same Seed path.
                return GetSeedDecAPI(strEnc, strSeedB2BKey);
            }
            catch
            {
                return "";
            }
        }


        public static string GetSeedDec(string strEnc, bool bNormal)
        {
            try
            {
                // bNormal selects normal-key Seed decoding. Otherwise the value is treated as an
                // IP-bound save value from GetSaveSeedEnc, which already catches its own failures.
                if (bNormal)
                {
                    return GetSeedDecAPI(strEnc, strSeedNormalKey);
                }
                return GetSaveSeedDec(strEnc);
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 텍스트 파라미터 암호화
        /// </summary>
        /// <param name="strData">변환할 데이터</param>
        /// <returns></returns>
        public static string GetTextSeedEnc(string strData)
        {
            string strRet = "";

            try
            {
                // Uses AES through Encrypt with strSeedAPIKey, not the Seed path, so the output is
                // reversed by Decrypt(value, strSeedAPIKey). Any exception leaves strRet as "".
                strRet = Encrypt(strData, strSeedAPIKey);

            }
            catch (Exception)
            {
            }            

            return strRet;
        }
    }
}
