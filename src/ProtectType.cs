/*
 * Keeps an int both as a plain long copy and as text encrypted under a random per-object key.
 * Setting Value refreshes both, reading Value decrypts and parses the text, and GetDisplayValue
 * returns the plain copy.
 */
using UnityEngine;

public class ProtectType
{
    protected string key;
    protected string cipherText;
    protected long do_not_hacking;

    public ProtectType()
    {
        Init(0);
    }

    public ProtectType(int val)
    {
        Init(val);
    }

    protected static string words = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
    public void Init(int val)
    {
        key = "";
        // The key is 16 characters drawn from the 62 letters and digits in words.
        for (var i = 0; i < 16; ++i)
        {
            key += words[Random.Range(0, words.Length)];
        }
        do_not_hacking = val;
        Value = val;
    }

    public int Value
    {
        set
        {
            do_not_hacking = value;

            string plainText = value.ToString();

            AESCipher cipher = AESCipher.Instance;
            // The cipher is set up with this object's key before each encrypt or decrypt.
            cipher.Init(key, key);
            cipherText = cipher.Encrypt(plainText);
        }
        get{
            AESCipher cipher = AESCipher.Instance;
            cipher.Init(key, key);
            string plainText = cipher.Decrypt(cipherText);

            return int.Parse(plainText);
        }
    }

    public long GetDisplayValue
    {
        get{
            return do_not_hacking;
        }
    }
}
