using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Decrypts the downloaded asset bundles (DownloadManage) before they are loaded from memory.
/// Scheme: AES in ECB mode with PKCS7 padding; the key is the UTF-8 bytes of the key string,
/// padded with zero bytes or cut to 32 bytes (AES-256). Fixtures are encrypted the same way.
/// </summary>
public static class AESEncryption
{
    /// <summary>
    /// Returns the plain bytes, or null when data cannot be decrypted with this key.
    /// </summary>
    public static byte[] AESDecrypt(byte[] data, string key)
    {
        if (data == null || key == null)
        {
            return null;
        }
        byte[] keyBytes = new byte[32];
        byte[] keyText = Encoding.UTF8.GetBytes(key);
        System.Array.Copy(keyText, keyBytes, System.Math.Min(keyText.Length, keyBytes.Length));
        try
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = keyBytes;
                return aes.DecryptEcb(data, PaddingMode.PKCS7);
            }
        }
        catch (CryptographicException)
        {
            return null;
        }
    }
}
