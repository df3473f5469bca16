// Replacement for the SecurePlayerPrefs plug-in: each value is kept in PlayerPrefs AES-encrypted with the
// password, and decrypted on read.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class SecurePlayerPrefs
{
    public static void SetString(string key, string value, string password)
    {
        using var aes = Aes.Create();
        aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(password));
        byte[] iv = RandomNumberGenerator.GetBytes(16);
        byte[] data = aes.EncryptCbc(Encoding.UTF8.GetBytes(value), iv);
        PlayerPrefs.SetString(key, Convert.ToBase64String(iv.Concat(data).ToArray()));
    }

    public static string GetString(string key, string password)
    {
        using var aes = Aes.Create();
        aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(password));
        byte[] stored = Convert.FromBase64String(PlayerPrefs.GetString(key));
        return Encoding.UTF8.GetString(aes.DecryptCbc(stored.AsSpan(16), stored.AsSpan(0, 16)));
    }

    public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
}
