using UnityEngine;

public class ProtectType
{
    protected string pzqnruq;
    protected string omiurq;
    /// <summary>
    /// Plain display copy; Value's getter never reads it.
    /// </summary>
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
        pzqnruq = "";
        for (var i = 0; i < 16; ++i)
        {
            pzqnruq += words[Random.Range(0, words.Length)];
        }
        do_not_hacking = val;
        Value = val;
    }

    public int Value
    {
        set
        {
            do_not_hacking = value;

            string rghfgq = value.ToString();

            AESCipher cipher = AESCipher.Instance;
            // The shared cipher is re-keyed with this instance's key before each use.
            cipher.Init(pzqnruq, pzqnruq);
            omiurq = cipher.Encrypt(rghfgq);
        }
        get{
            AESCipher cipher = AESCipher.Instance;
            cipher.Init(pzqnruq, pzqnruq);
            string rghfgq = cipher.Decrypt(omiurq);

            int rtn = int.Parse(rghfgq);

            return rtn;
        }
    }

    public long GetDisplayValue
    {
        get{
            return do_not_hacking;
        }
    }
}
