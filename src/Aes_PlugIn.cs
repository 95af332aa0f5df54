using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;


/// <summary>
/// AES-CBC with PKCS7 helpers, plus plain-text file saving under the app data folder.
/// </summary>
public class Aes_PlugIn  : Singleton<Aes_PlugIn>{
    
    /// <summary>
    /// When false, keys are raw UTF-8 bytes of the string, so the string must be 16, 24 or 32 bytes
    /// long. When true, the key string is Base64 and its SHA-256 gives a 32-byte AES-256 key.
    /// </summary>
    protected bool IsKeyHashing=false;

    public Aes_PlugIn()
    {
           
        
    }
    /// <summary>
    /// Key 생성
    /// </summary>
    /// <returns>생성된Key</returns>
    public string GenerateKey()
    {
        Aes AesMethod = Aes.Create();
        AesMethod.GenerateKey();  // Key 를 자동으로 생성
        string result = Convert.ToBase64String(AesMethod.Key);
        AesMethod.Clear();
        return result;
    }
    /// <summary>
    /// IV 생성
    /// </summary>
    /// <returns>생성된 IV</returns>
    public string GenerateIV()
    {
        Aes AesMethod = Aes.Create();
        // 128 bits, the only block size AES allows, so the IV is always 16 bytes.
        AesMethod.BlockSize = 16 * 8;
        AesMethod.GenerateIV();
        // IV의 길이가 16 bytes 이어야 함
        string result = Convert.ToBase64String(AesMethod.IV);
        AesMethod.Clear();
        return result;
    }


    /// <summary>
    /// AES-128/256 Base64 형식 암호화
    /// </summary>
    /// <param name="data">Base64 타입 Byte</param>
    /// <param name="AesKey">Base64 타입 키</param>
    /// <param name="IV">Base64 타입  IV</param>
    /// <returns>byte</returns>
    public byte[] Aes_Encryptor64(byte[] data, string AesKey = null, string IV = null)
    {
        // Missing key or IV returns null instead of throwing, so callers must check for null.
        if (String.IsNullOrEmpty(AesKey) || String.IsNullOrEmpty(IV)) // Key와 IV 값이 Null이 아닌지 확인
            return null;

        Aes AesMethod = Aes.Create();
        SHA256 SHA256Method = SHA256.Create();

        byte[] hashkey = Convert.FromBase64String(AesKey);
        AesMethod.Key = hashkey;
        AesMethod.IV =  Convert.FromBase64String(IV);
        AesMethod.Mode = CipherMode.CBC;
        AesMethod.Padding = PaddingMode.PKCS7;

        ICryptoTransform encryptor = AesMethod.CreateEncryptor(); // 암호화 도구 생성
        
        byte[] result = encryptor.TransformFinalBlock(
                                    data,
                                    0,
                                    data.Length);
        AesMethod.Clear();

        return result;
    }

    
    /// <summary>
    /// AES-128 256 형식 암호화
    /// </summary>
    /// <param name="data"> Byte 타입 </param>
    /// <param name="AesKey"> Key 정보값 </param>
    /// <param name="IV"> IV 정보 값</param>
    /// <returns>byte</returns>
    public byte[] Aes_Encryptor(byte[] data, string AesKey = null, string IV = null)
    {

        if (String.IsNullOrEmpty(AesKey) || String.IsNullOrEmpty(IV)) // Key와 IV 값이 Null이 아닌지 확인
            return null;

        Aes AesMethod = Aes.Create();
        SHA256 SHA256Method = SHA256.Create();

        byte[] hashkey = IsKeyHashing ? SHA256Method.ComputeHash(Convert.FromBase64String(AesKey)) : Encoding.UTF8.GetBytes(AesKey);
        AesMethod.Key = hashkey;
        AesMethod.IV = Encoding.UTF8.GetBytes(IV);
        AesMethod.Mode = CipherMode.CBC;
        AesMethod.Padding = PaddingMode.PKCS7;

        ICryptoTransform encryptor = AesMethod.CreateEncryptor(); // 암호화 도구 생성
        
        byte[] result = encryptor.TransformFinalBlock(
                                    data,
                                    0,
                                    data.Length);
        AesMethod.Clear();

        return result;
    }

    /// <summary>
    /// AES-128 256 형식 암호화
    /// </summary>
    /// <param name="basedata"> Base64 Convert String 타입 </param>
    /// <param name="AesKey"> Key 정보값 </param>
    /// <param name="IV"> IV 정보 값</param>
    /// <returns>BASE64String</returns>
    public string Aes_Encryptor(string basedata, string AesKey = null, string IV = null)
    {

        if (String.IsNullOrEmpty(AesKey) || String.IsNullOrEmpty(IV)) // Key와 IV 값이 Null이 아닌지 확인
            return null;

        Aes AesMethod = Aes.Create();
        byte[] data = Convert.FromBase64String(basedata);
        SHA256 SHA256Method = SHA256.Create();

        byte[] hashkey = IsKeyHashing ? SHA256Method.ComputeHash(Convert.FromBase64String(AesKey)) : Encoding.UTF8.GetBytes(AesKey);
        AesMethod.Key = hashkey;
        AesMethod.IV = Encoding.UTF8.GetBytes(IV);
        AesMethod.Mode = CipherMode.CBC;
        AesMethod.Padding = PaddingMode.PKCS7;

        ICryptoTransform encryptor = AesMethod.CreateEncryptor(); // 암호화 도구 생성
        
        byte[] result = encryptor.TransformFinalBlock(
                                    data,
                                    0,
                                    data.Length);
        AesMethod.Clear();

        return Convert.ToBase64String(result, 0, result.Length);
    }

    /// <summary>
    /// AES - 128/256 복호화
    /// </summary>
    /// <param name="decryptdata">UTF8 타입 Byte</param>
    /// <param name="aeskey">UTF8 타입 Key</param>
    /// <param name="iv">UTF8 타입 IV</param>
    /// <returns>byte</returns>
     public byte[] Decryptor(byte[] decryptdata, string aeskey = null, string iv = null)
    {
        return Aes_Decryptor(decryptdata,aeskey,iv);
    }

    /// <summary>
    /// When key or IV is empty, Aes_Decryptor returns null and GetString then throws.
    /// </summary>
    public string DecryptorString(byte[] decryptdata, string aeskey = null,string iv = null)
    {
        return Encoding.UTF8.GetString(Aes_Decryptor(decryptdata, aeskey, iv));
    }

    public string DecryptorBase64(byte[] decryptdata, string aeskey = null,string iv = null)
    {
        return Convert.ToBase64String(Aes_Decryptor(decryptdata, aeskey, iv));
    }

    /// <summary>
    /// AES - 128/256 복호화
    /// </summary>
    /// <param name="decryptdata">UTF8 타입 Byte</param>
    /// <param name="aeskey">UTF8 타입 Key</param>
    /// <param name="iv">UTF8  타입 IV</param>
    /// <returns>byte</returns>
    public byte[] Aes_Decryptor(byte[] decryptdata,string aeskey = null,string iv = null)
    {


        if (String.IsNullOrEmpty(aeskey) || String.IsNullOrEmpty(iv))
            return null; // Key와 IV 값이 Null이 아닌지 확인

        SHA256 SHA256Method = SHA256.Create();
        byte[] hashkey = IsKeyHashing ? SHA256Method.ComputeHash(Convert.FromBase64String(aeskey)) : Encoding.UTF8.GetBytes(aeskey); 
        // encoding Key Default UTF8
        String Strkey = Encoding.UTF8.GetString(hashkey);

        Aes AesMethod = Aes.Create();
        AesMethod.Key = hashkey;
        AesMethod.IV = Encoding.UTF8.GetBytes(iv);
        AesMethod.Mode = CipherMode.CBC;
        AesMethod.Padding = PaddingMode.PKCS7;
      
        ICryptoTransform decryptor = AesMethod.CreateDecryptor(); // 복호화 도구 생성
        byte[] result = decryptor.TransformFinalBlock( // 암호화 된 Stream 을 Byte 배열을 바인딩 한다.
                                        decryptdata, // 이전에 암호화 된 문자열
                                        0, // 암호화 된 문자열의 시작 index
                                        decryptdata.Length);
        
        AesMethod.Clear();
        return result;
    }

    /// <summary>
    /// Pairs with Aes_Encryptor64: Base64 key and IV, and IsKeyHashing is ignored.
    /// </summary>
    public byte[] Aes_Decryptor64(byte[] decryptdata, string aeskey = null, string iv = null)
    {


        if (String.IsNullOrEmpty(aeskey) || String.IsNullOrEmpty(iv))
            return null; // Key와 IV 값이 Null이 아닌지 확인

        SHA256 SHA256Method = SHA256.Create();
        byte[] hashkey = Convert.FromBase64String(aeskey);
        // encoding Key Default UTF8
        String Strkey = Encoding.UTF8.GetString(hashkey);

        Aes AesMethod = Aes.Create();
        AesMethod.Key = hashkey;
        AesMethod.IV = Convert.FromBase64String(iv);
        AesMethod.Mode = CipherMode.CBC;
        AesMethod.Padding = PaddingMode.PKCS7;

        ICryptoTransform decryptor = AesMethod.CreateDecryptor(); // 복호화 도구 생성
        byte[] result = decryptor.TransformFinalBlock( // 암호화 된 Stream 을 Byte 배열을 바인딩 한다.
                                        decryptdata, // 이전에 암호화 된 문자열
                                        0, // 암호화 된 문자열의 시작 index
                                        decryptdata.Length);

        AesMethod.Clear();
        return result;
    }


    //////////////////////////////////////////////////////////////////////////////////////////

    private string GetOptionFilePath(string FileName)
    {
        // In the Windows editor files go to the working directory; on other platforms they go
        // under persistentDataPath.
        if(Application.platform.Equals(RuntimePlatform.WindowsEditor))
        {
            return System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), FileName);
        }

        string path = Application.persistentDataPath;

        return path + "/" + FileName;
    }

    public void SaveFile(string Data, string FileName)
    {
        if (string.IsNullOrEmpty(FileName))
            return;
        string path = GetOptionFilePath(FileName);

        // Create overwrites the file if it already exists.
        FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
        StreamWriter sw = new StreamWriter(fs);
        sw.Write(Data);
        sw.Close();
        fs.Close();
    }

    /// <summary>
    /// Reads the text, re-encodes it as Base64 of its UTF-8 bytes for the string encryptor, and
    /// writes the Base64 ciphertext next to it with Token swapped for ".txt".
    /// </summary>
    public void EncryptorSaveFile(string filePath, string Token, string Key, string IV)
    {
        FileStream fs;
        fs = new FileStream(filePath,
                             System.IO.FileMode.Open,
                             System.IO.FileAccess.Read);

        //StreamReader 생성
        System.IO.StreamReader reader = new System.IO.StreamReader(fs);
        // 텍스트 파일의 내용을 읽음
        string filedata = reader.ReadToEnd();
        filedata = Convert.ToBase64String(Encoding.UTF8.GetBytes(filedata));
        reader.Close();
        fs.Close();
        string encrytdata = Aes_Encryptor(filedata, Key, IV);
        PlugSave(filePath, encrytdata, Token);
    }

    /// <summary>
    /// 폴더 옵션 처리
    /// </summary>
    public void PlugSave(string filePath,string savedata, string Token)
    {
        string ExTension = System.IO.Path.GetExtension(filePath);
        // Every match of Token anywhere in the path is replaced, not just the extension; if Token
        // is absent the target is the source path and CreateNew throws.
        string path = filePath.Replace(Token, ".txt");
        // 파일 쓰기
        FileStream fs = new FileStream(path, FileMode.CreateNew, FileAccess.Write);
        StreamWriter sw = new StreamWriter(fs);
        sw.Write(savedata);
        sw.Close();
        fs.Close();
    }
}
