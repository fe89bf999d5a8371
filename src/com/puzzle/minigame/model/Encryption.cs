/*
 * Encrypts and decrypts strings with Rijndael using its default 128-bit block, ECB mode and PKCS7
 * padding. The key is the UTF-8 bytes of a fixed string held in each class, and the ciphertext
 * travels as Base64. A round trip works only while both classes hold the same string, whose UTF-8
 * length must be 16, 24 or 32 bytes for the key setter to accept it.
 */
using System.Text;
using System.Security.Cryptography;
using LitJson;
using System;
namespace com.puzzle.minigame.model
{
    /// <summary>
    /// 加密
    /// </summary>
    public class Encryption
    {
        //密钥常量值
        private string keyValue = "REPLACE_WITH_32_CHAR_SECRET_KEY!";

        //加密方法
        public string OnBtnEncryption(string _input)
        {
            //设置密钥值
            string valueDense = ConductEncryption(_input, keyValue);
            return valueDense;
        }

        //加密编译
        private string ConductEncryption(string _input, string _keyValue)
        {
            //密钥转化为字节
            byte[] keyByte = Encoding.UTF8.GetBytes(_keyValue);

            //创建加密算法
            RijndaelManaged rijndaelAlgorithm = new RijndaelManaged();

            //设定该算法
            rijndaelAlgorithm.Key = keyByte;
            // ECB uses no IV, so decrypting needs nothing besides the key and the Base64 text.
            rijndaelAlgorithm.Mode = CipherMode.ECB;
            // Padding always adds bytes to reach whole 16-byte blocks: 5 bytes of input give 16
            // bytes (24 Base64 characters), and 16 bytes give 32 (44 characters).
            rijndaelAlgorithm.Padding = PaddingMode.PKCS7;

            //创建加密对象
            ICryptoTransform crytransform = rijndaelAlgorithm.CreateEncryptor();

            //输入转化为字节
            byte[] inputByte = Encoding.UTF8.GetBytes(_input);

            //将加密字节转化为字符串
            byte[] outputByte = crytransform.TransformFinalBlock(inputByte, 0, inputByte.Length);
            // Base64 keeps the binary output storable as text.
            return Convert.ToBase64String(outputByte, 0, outputByte.Length);
        }
    }

    /// <summary>
    /// 解码
    /// </summary>
    public class Decrypt
    {
        //密钥常量值
        private string keyValue = "REPLACE_WITH_32_CHAR_SECRET_KEY!";

        //解密方法
        public string OnBtnDecrypt(string _output)
        {
            // An empty string is returned unchanged; encrypting an empty string yields one padding
            // block, 24 Base64 characters.
            if(_output == string.Empty)
            {
                return _output;
            }
                       
            //设置密钥值
            string valueDense = ConductDecrypt(_output, keyValue);
            // Text that is not valid Base64 makes the conversion throw, and this method does not
            // catch it.
            return valueDense;
        }

        //解密编译
        private string ConductDecrypt(string _valueDense, string _keyValue)
        {
            //密钥转化为字节
            byte[] keyByte = Encoding.UTF8.GetBytes(_keyValue);

            //创建解密算法
            RijndaelManaged rijndaelAlgorithm = new RijndaelManaged();

            //设定该算法
            rijndaelAlgorithm.Key = keyByte;
            rijndaelAlgorithm.Mode = CipherMode.ECB;
            rijndaelAlgorithm.Padding = PaddingMode.PKCS7;

            //创建解密对象
            ICryptoTransform crytransform = rijndaelAlgorithm.CreateDecryptor();

            //密文转化为字节
            byte[] inputByte = Convert.FromBase64String(_valueDense);

            //将解密字节转化为字符串
            byte[] outputByte = crytransform.TransformFinalBlock(inputByte, 0, inputByte.Length);
            // Reverses the UTF-8 encoding done before encryption.
            return Encoding.UTF8.GetString(outputByte);

        }


    }
}
