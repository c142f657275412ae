// Stand-in for the vendor platform's EncryptionUtil: the hashes of texts, as hexadecimal digits.
namespace JetBrains.Util
{
  public static class EncryptionUtil
  {
    /// <summary>The SHA-1 hash of the text's UTF-8 bytes.</summary>
    public static string SHA1(string text) =>
      System.Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(text)));
  }
}
