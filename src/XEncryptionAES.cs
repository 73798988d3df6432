using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

//함수정리:
//Encrypt : 256bit 단위의 패킷을 암호화
//Decrypt : 256bit 단위의 패킷을 복호화

public class XEncryptionAES
{
    //AES KEY
    static public int KeySize() { return 256; }
    static string MakeKeyValid(string key)
    {
        // Counted in UTF-8 bytes, the form the key is used in.
        int size = KeySize() / 8;
        while (Encoding.UTF8.GetByteCount(key) > size)
        {
            key = key.Substring(0, key.Length - 1);
        }
        while (Encoding.UTF8.GetByteCount(key) < size)
        {
            key = key.Append("a");
        }

        return key;
    }


    //XOR 암호화(복호화): each char is XORed, so no data is lost and the same call decrypts.
    static public string EncryptDataWithXorByte(string data, byte key)
    {
        char[] dataChars = data.ToCharArray();

        for (int i = 0; i < dataChars.Length; i++)
        {
            dataChars[i] = (char)(dataChars[i] ^ key);
        }

        return new string(dataChars);
    }



    //######################################
    // string으로 원본값을 넣으면 암호화된 string을 반환
    //AES 256bits 암호화
    //######################################

    static public string Encrypt256(string Input, string key)
    {
        var AESEncrypt256 = Encrypt256(Encoding.UTF8.GetBytes(Input), key);
        return Convert.ToBase64String(AESEncrypt256);
    }

    //######################################
    // 256bit 단위의 패킷을 암호화
    // 실질적으로 암호화가 일어나는 함수
    // Input : 원본 byte 버퍼
    // return : 암호화된 byte 버퍼
    //######################################

    static public byte[] Encrypt256(byte[] Input, string key)
    {
        //######################################
        // AES 암호화 모드 준비
        //######################################
        RijndaelManaged RijndaelCipher = new RijndaelManaged();
        key = MakeKeyValid(key);
        RijndaelCipher.KeySize = KeySize();
        RijndaelCipher.BlockSize = 128;
        RijndaelCipher.Mode = CipherMode.CBC;
        RijndaelCipher.Padding = PaddingMode.PKCS7;
        RijndaelCipher.Key = Encoding.UTF8.GetBytes(key);
        RijndaelCipher.IV = new byte[16];

        // 암호화 준비!
        ICryptoTransform Transform = RijndaelCipher.CreateEncryptor(RijndaelCipher.Key, RijndaelCipher.IV);

        byte[] Result = null;

        //######################################
        // 암호화 시작하기!!!!!!!!!!!!!!!!!!!!!!!!!!
        //######################################
        using (var MemStream = new MemoryStream()) //메모리 스트림을 명시하여 using 블럭을 벗어나자마자 이 메모리 스트림의 메모리 해제
        {
            using (var CryptoStream = new CryptoStream(MemStream, Transform, CryptoStreamMode.Write))
            {
                CryptoStream.Write(Input, 0, Input.Length);
            }

            Result = MemStream.ToArray();
        }

        return Result;
    }
    //######################################
    // Base64 string을 복호화하여 반환
    // Cipher-Block Chaining(CBC) 방식, padding 방식으로는 PKCS7이 사용되었다.
    //######################################
    static public string Decrypt256(string Input, string key)
    {
        var AESDecrypt256 = Decrypt256(Convert.FromBase64String(Input), key);

        // 정상적으로 복호화가 되었다면..
        if (AESDecrypt256 != null)
            return Encoding.UTF8.GetString(AESDecrypt256);
        else
            return null;
    }

    //######################################
    // 입력인자로 들어오는 Input 버퍼는
    // 128 bit단위로 나누어져 있는  " 암호화된 버퍼!" 가 들어온다..
    // 이 버퍼에 대해 복호화 작업을 진행한다...
    //######################################
    static public byte[] Decrypt256(byte[] Input, string key)
    {
        RijndaelManaged RijndaelCipher = new RijndaelManaged();
        key = MakeKeyValid(key);
        RijndaelCipher.KeySize = KeySize();
        RijndaelCipher.BlockSize = 128;
        RijndaelCipher.Mode = CipherMode.CBC;
        RijndaelCipher.Padding = PaddingMode.PKCS7;
        RijndaelCipher.Key = Encoding.UTF8.GetBytes(key);
        RijndaelCipher.IV = new byte[16];


        //######################################
        // 복호화 시작하기!
        //######################################
        // 복호화 준비!
        ICryptoTransform Transform = RijndaelCipher.CreateDecryptor();

        byte[] Result = null;

        try
        {
            using (var MemStream = new MemoryStream()) //메모리 스트림을 명시하여 using 블럭을 벗어나자마자 이 메모리 스트림의 메모리 해제
            {
                using (var CryptoStream = new CryptoStream(MemStream, Transform, CryptoStreamMode.Write))
                {
                    CryptoStream.Write(Input, 0, Input.Length);
                }


                Result = MemStream.ToArray();
            }
        }
        catch (System.Exception e)
        {
            Debug.Log("Exception : " + e.Message);
        }


        return Result;
    }

    // PassPhrase에 Key string을 입력
    // Input : 암호화할 문자열
    // 128bit 단위 암호화 PHP 에서도 적용됨..... 이걸로 쓰지말고 상위의 256bit 암호화 함수를 사용..
    public string AESEncrypt128(string Input, string key)
    {
        RijndaelManaged RijndaelCipher = new RijndaelManaged();
        byte[] PlainText = System.Text.Encoding.Unicode.GetBytes(Input);
        byte[] Salt = System.Text.Encoding.ASCII.GetBytes(key.Length.ToString());
        PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(key, Salt);
        ICryptoTransform Encryptor = RijndaelCipher.CreateEncryptor(SecretKey.GetBytes(32), SecretKey.GetBytes(16));
        MemoryStream memoryStream = new MemoryStream();
        CryptoStream cryptoStream = new CryptoStream(memoryStream, Encryptor, CryptoStreamMode.Write);
        cryptoStream.Write(PlainText, 0, PlainText.Length);
        cryptoStream.FlushFinalBlock();
        byte[] CipherBytes = memoryStream.ToArray();
        memoryStream.Close();
        cryptoStream.Close();
        return Convert.ToBase64String(CipherBytes);
    }

    // PassPhrase에 Key string을 입력
    // Input : 복호화할 문자열
    // 128bit 단위 복호화 PHP 에서도 적용됨..... 이걸로 쓰지말고 상위의 256bit 암호화 함수를 사용..
    public string AESDecrypt128(string Input, string key)
    {
        RijndaelManaged RijndaelCipher = new RijndaelManaged();
        byte[] EncryptedData = Convert.FromBase64String(Input);
        byte[] Salt = Encoding.ASCII.GetBytes(key.Length.ToString());
        PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(key, Salt);
        ICryptoTransform Decryptor = RijndaelCipher.CreateDecryptor(SecretKey.GetBytes(32), SecretKey.GetBytes(16));
        MemoryStream memoryStream = new MemoryStream(EncryptedData);
        CryptoStream cryptoStream = new CryptoStream(memoryStream, Decryptor, CryptoStreamMode.Read);
        byte[] PlainText = new byte[EncryptedData.Length];
        // One Read may return a single block, so read until the stream ends.
        int DecryptedCount = 0, readCount;
        while ((readCount = cryptoStream.Read(PlainText, DecryptedCount, PlainText.Length - DecryptedCount)) > 0)
            DecryptedCount += readCount;
        memoryStream.Close();
        cryptoStream.Close();
        return Encoding.Unicode.GetString(PlainText, 0, DecryptedCount);
    }
}
