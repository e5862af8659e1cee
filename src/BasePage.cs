using System;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.UI;

/// <summary>
/// The base of the site's pages: the query-string and TRACES ciphers and the alert message.
/// </summary>
public class BasePage : Page
{
    // The key of the last Preview; the pages that decode its links read it from the session.
    private const string QueryStringKey = "QueryStringKey";

    /// <summary>
    /// Encrypts one query-string value under the key of this Preview and keeps that key in the
    /// session, because the key is not part of the URL. The flag is passed on by every caller as
    /// false and changes nothing here.
    /// </summary>
    public string Encrypt_Query_String_Others(string text, string key, bool flag)
    {
        Session[QueryStringKey] = key;
        return HttpServerUtility.UrlTokenEncode(Transform(Encoding.UTF8.GetBytes(text), key, true));
    }

    /// <summary>Decrypts a value that Encrypt_Query_String_Others made in this session.</summary>
    public static string Decrypt_Query_String_Others(string text)
    {
        var key = (string)HttpContext.Current.Session[QueryStringKey];
        return Encoding.UTF8.GetString(Transform(HttpServerUtility.UrlTokenDecode(text), key, false));
    }

    public static string Encrypt_Query_String_TRACES(string text, string key)
    {
        return Convert.ToBase64String(Transform(Encoding.UTF8.GetBytes(text), key, true));
    }

    public static string Decrypt_Query_String_TRACES(string text, string key)
    {
        return Encoding.UTF8.GetString(Transform(Convert.FromBase64String(text), key, false));
    }

    // AES with the key and the IV drawn from the hash of the text key, so that any key, four
    // characters long or more, can encrypt and decrypt.
    private static byte[] Transform(byte[] data, string key, bool encrypt)
    {
        using (var aes = Aes.Create())
        using (var sha = SHA256.Create())
        {
            aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
            aes.IV = new byte[16];
            Array.Copy(sha.ComputeHash(aes.Key), aes.IV, 16);
            using (var transform = encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor())
                return transform.TransformFinalBlock(data, 0, data.Length);
        }
    }

    public void ShowAlertMessage(string message)
    {
        string text = message.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "").Replace("\n", "\\n");
        ScriptManager.RegisterStartupScript(this, GetType(), "Alert", "alert('" + text + "');", true);
    }
}
