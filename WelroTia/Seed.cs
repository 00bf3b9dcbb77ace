/*
 * Wraps the BouncyCastle SEED engine. Each call builds a new cipher keyed with pKey and processes
 * the whole buffer in one DoFinal.
 */
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

namespace WelroTia
{
    // SEED-128 블록 암호 (ECB), bPadding 이면 PKCS#7 패딩
    class Seed
    {
        public static byte[] Encrypt(byte[] pData, byte[] pKey, bool bPadding)
        {
            return Process(true, pData, pKey, bPadding);
        }

        public static byte[] Decrypt(byte[] pData, byte[] pKey, bool bPadding)
        {
            return Process(false, pData, pKey, bPadding);
        }

        private static byte[] Process(bool bEncrypt, byte[] pData, byte[] pKey, bool bPadding)
        {
            // Without padding, the input must be a whole number of 16-byte blocks. With PKCS#7,
            // encrypting 20 bytes gives 32 bytes, and encrypting 16 bytes also gives 32.
            BufferedBlockCipher cipher = bPadding ? new PaddedBufferedBlockCipher(new SeedEngine(), new Pkcs7Padding()) : new BufferedBlockCipher(new SeedEngine());
            cipher.Init(bEncrypt, new KeyParameter(pKey));
            return cipher.DoFinal(pData);
        }
    }
}
