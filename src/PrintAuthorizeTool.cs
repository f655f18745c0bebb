/*
 * Decides whether a print request is licensed. CheckLicense base64-decodes and AES-decrypts the
 * request's license string with the class's static key and IV, then deserializes the JSON into an
 * Authority. It checks expiry first, then the origin for domain- or IP-bound licenses, then
 * whether the edition covers the request type. The first failed check returns the Authority with
 * effective false and a reason in desc. Any exception, such as bad base64, bad padding, or an
 * unparsable date or JSON, returns with desc set to the exception message.
 */
using System;
using System.Data;
using System.Security.Cryptography;
using System.Text; 
using System.Text.Json;

namespace printer
{
    /// <summary>
    /// 解码加密类
    /// </summary> 
    class PrintAuthorizeTool
    {
        private static String key = "YOUR_AES_KEY_16B";
        private static String iv = "1234567890123456";
        /// <summary>
        /// Editions allowed to use print-template requests. The editor edition appears in both
        /// lists, so it can use both request types.
        /// </summary>
        private static String[] 打印授权 = new string[] { SystemConstant.标准版, SystemConstant.旗舰版, SystemConstant.编辑器版 };
        private static String[] 编辑器授权 = new string[] { SystemConstant.编辑器版 };
        /// <summary>
        /// 校验授权
        /// </summary>
        internal static Authority CheckLicense(PrintRequest request)
        {
            // Result returned as-is when the license is null or empty: effective false with the
            // no-license message.
            Authority authorit = new Authority();
            authorit.desc = "无授权";
            authorit.effective = false;
            if (String.IsNullOrEmpty(request.license))
            {
                return authorit;
            }
            try
            {  
                authorit = conver(request.license);
               // The check includes the time of day: an expiration given only as a date converts
               // to midnight, so the license counts as expired from the start of that day.
               var res= DateTime.Compare( Convert.ToDateTime(authorit.expiration),DateTime.Now);
                if (res < 0)
                {
                    authorit.desc = "授权过期";
                    return authorit;
                }
                // Only the domain and IP usages compare the origin. The licensed origin is carried
                // in the company field and compared ignoring case. A null origin throws, and the
                // exception ends up in desc.
                if("按域名".Equals(authorit.usage)|| "按IP".Equals(authorit.usage))
                {
                    if (!request.origin.Equals(authorit.company, StringComparison.OrdinalIgnoreCase))
                    {
                        authorit.desc = "域名或IP不一致";
                        return authorit;
                    }
                }
                // Request types other than template printing and text editing skip the edition
                // check, so any edition passes for them.
                if (PrintConstant.打印模版类型.Equals(request.type))
                {
                    if (Array.IndexOf(打印授权, authorit.version) < 0)
                    {
                        authorit.desc = "授权受限，使用此功能请升级授权";
                        return authorit;
                    }
                }
                else if (PrintConstant.文本编辑类型.Equals(request.type))
                {
                    if (Array.IndexOf(编辑器授权, authorit.version) < 0)
                    {
                        authorit.desc = "授权受限，使用此功能请升级授权";
                        return authorit;
                    }
                }
                // effective becomes true only after every check has passed, and desc is cleared
                // for the success case.
                authorit.effective = true;
                authorit.desc = "";
                return authorit;
            } catch(Exception e)
            {
                // If decoding failed, this is still the default object. If a later step threw, it
                // is the decoded license.
                authorit.desc = e.Message;
                return authorit;
            }
            
        }  
        
        /// <summary>
        /// 解密数据
        /// </summary>
        private static Authority conver(String str)
        {
            String content = Decrypt(str);
            Console.WriteLine("授权解码："+content);
            // System.Text.Json matches names case-sensitively by default, so the JSON keys must
            // equal Authority's lowercase property names or those properties stay null.
            return System.Text.Json.JsonSerializer.Deserialize<Authority>(content);
        }

        // 解密方法
        private static string Decrypt(string cipherText)
        {
            using (Aes aesAlg = Aes.Create())
            {
                // The UTF-8 key must be 16, 24 or 32 bytes and the IV 16 bytes, otherwise these
                // setters throw.
                aesAlg.Key = Encoding.UTF8.GetBytes(key);
                aesAlg.IV = Encoding.UTF8.GetBytes(iv);

                ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                // Aes defaults to CBC with PKCS7 padding. Invalid base64 or a wrong key surfaces
                // here or while reading, as an exception caught by CheckLicense.
                using (var msDecrypt = new System.IO.MemoryStream(Convert.FromBase64String(cipherText)))
                {
                    using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        using (var srDecrypt = new System.IO.StreamReader(csDecrypt))
                        {
                            return srDecrypt.ReadToEnd();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Holds the decoded license fields and doubles as the check result. CheckLicense overwrites
    /// effective and desc, whatever the JSON contained.
    /// </summary>
    class Authority
    {
        public String version { get; set; }
        public String expiration { get; set; }
        public String company { get; set; }
        public String usage { get; set; }
        public bool effective { get; set; }
        public String desc { get; set; }
    }
}
