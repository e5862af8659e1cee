/*
 * Fills 16 bytes from the platform's cryptographic generator and returns them as 32 hex characters
 * with the dashes removed.
 */
using System;
using System.Security.Cryptography;

/// <summary>Random keys for the query-string cipher.</summary>
public class SecureRandom
{
    public string GetRandomKey()
    {
        var bytes = new byte[16];
        using (var rng = RandomNumberGenerator.Create())
            rng.GetBytes(bytes);
        return BitConverter.ToString(bytes).Replace("-", "");
    }
}
