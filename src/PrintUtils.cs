using System;
using System.Security.Cryptography;

namespace printer
{
    class PrintUtils
    {




        public static bool IsNumber(String str)
        {
            return decimal.TryParse(str, out decimal value);
            
        }


        public static decimal ToNumber(String str)
        {
            decimal value=0m;
            decimal.TryParse(str, out value);
            return value;

        }

        public static string ExtractDomain(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                throw new ArgumentException("URL不能为空");
            }

            // 处理以"//"开头的特殊URL
            if (url.StartsWith("//"))
            {
                url = "http:" + url;
            }

            // 验证并解析URL
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uriResult))
            {
                throw new ArgumentException("无效的URL格式");
            }

            // 提取域名部分
            if (string.IsNullOrEmpty(uriResult.Host))
            {
                throw new ArgumentException("URL中不包含域名");
            }

            return uriResult.Host;
        }


    }
}
