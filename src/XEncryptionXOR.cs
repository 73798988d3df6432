using System.Text;

//#################################################################################
//  XOR 암호화(복호화)
//  XOR 의 특성을 이용하여 암, 복호화에 사용한다.
//  C # = C ^ P, P # = C ^ P.
//  비밀 KEY 역시 C ^ ~C1 으로 구해지기 때문에 저장이 불가능한 것. 총체적 난국..
//#################################################################################

public class XEncryptionXOR
{
    // The encrypted string holds one char per byte (ISO-8859-1): XORed bytes are often not UTF-8.
    static public string Encrypt(string data, byte key)
    {
        return Encoding.GetEncoding("iso-8859-1").GetString(Encrypt(Encoding.UTF8.GetBytes(data), key));
    }

    static public string Decrypt(string data, byte key)
    {
        return Encoding.UTF8.GetString(Decrypt(Encoding.GetEncoding("iso-8859-1").GetBytes(data), key));
    }

    static public byte[] Encrypt(byte[] dataBytes, byte key)
    {
        for (int i = 0; i < dataBytes.Length; i++)
        {
            dataBytes[i] = (byte)(dataBytes[i] ^ key);
        }
        return dataBytes;
    }

    static public byte[] Decrypt(byte[] dataBytes, byte key)
    {
        return Encrypt(dataBytes, key);
    }
}
