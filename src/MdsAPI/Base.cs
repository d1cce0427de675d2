using System;
using System.Net;
using System.Reflection;
using System.Security;
using System.Text;
using System.Xml;
using GARVOZA.Common;
using GARVOZA.WCS;

namespace GARVOZA.MdsAPI
{
    /// <summary>
    /// WMS web-service client base. A call is its XML request posted to WMSUrl + method name,
    /// e.g. POST .../wms/getInStackLocation with &lt;REQUEST&gt;&lt;TASK_NO&gt;T1&lt;/TASK_NO&gt;...&lt;/REQUEST&gt;;
    /// the reply is &lt;RESPONSE&gt;&lt;RESULT_FLAG&gt;1&lt;/RESULT_FLAG&gt;&lt;DATA&gt;&lt;LOC_NO&gt;..&lt;/LOC_NO&gt;&lt;ERROR_INFO/&gt;&lt;/DATA&gt;&lt;/RESPONSE&gt;
    /// (RESULT_FLAG 0 and DATA/ERROR_INFO when the WMS refuses).
    /// </summary>
    public class Base
    {
        /// <summary>
        /// Reads the DATA element of a WMS reply into T (each string property from the element of its name). Never null:
        /// an empty, unreadable or refused reply fills ERROR_INFO with what is known (a transport failure's text is the reply).
        /// </summary>
        public T DeSerialize<T>(string xml) where T : new()
        {
            T data = new T();
            string error = null;
            if (string.IsNullOrEmpty(xml))
            {
                error = "WMS无应答";
            }
            else
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(xml);
                    XmlNode node = doc.SelectSingleNode("//DATA") ?? doc.DocumentElement;
                    foreach (PropertyInfo p in typeof(T).GetProperties())
                    {
                        XmlNode v = node.SelectSingleNode(p.Name);
                        if (v != null && p.CanWrite && p.PropertyType == typeof(string))
                            p.SetValue(data, v.InnerText, null);
                    }
                    string flag = ResultFlag(xml);
                    if (flag == null) error = "WMS应答没有RESULT_FLAG：" + xml;
                    else if (flag != "1") error = "WMS返回RESULT_FLAG=" + flag;
                }
                catch (XmlException)
                {
                    error = xml;
                }
            }
            PropertyInfo errorInfo = typeof(T).GetProperty("ERROR_INFO");
            if (error != null && errorInfo != null && errorInfo.PropertyType == typeof(string)
                && string.IsNullOrEmpty((string)errorInfo.GetValue(data, null)))
                errorInfo.SetValue(data, error, null);
            return data;
        }

        /// <summary>Posts xmlIn to WMSUrl + methodName; true when the reply's RESULT_FLAG is 1. response is the raw reply,
        /// or the error text when the call itself failed.</summary>
        protected static bool Post(string methodName, string xmlIn, out string response)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    client.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
                    response = client.UploadString(AppSettings.GetValue("WMSUrl") + methodName, xmlIn ?? "");
                }
            }
            catch (Exception ex)
            {
                response = ex.Message;
                LogUtil.WriteLog("", "WMS接口" + methodName + "调用失败：" + ex.Message);
                return false;
            }
            return ResultFlag(response) == "1";
        }

        /// <summary>&lt;REQUEST&gt; with one element per name/value pair.</summary>
        protected static string Request(params string[] namesAndValues)
        {
            StringBuilder sb = new StringBuilder("<REQUEST>");
            for (int i = 0; i + 1 < namesAndValues.Length; i += 2)
            {
                sb.Append('<').Append(namesAndValues[i]).Append('>')
                  .Append(SecurityElement.Escape(namesAndValues[i + 1] ?? ""))
                  .Append("</").Append(namesAndValues[i]).Append('>');
            }
            return sb.Append("</REQUEST>").ToString();
        }

        /// <summary>The RESULT_FLAG text of a reply; null when the reply is no XML or has none.</summary>
        private static string ResultFlag(string xml)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xml);
                XmlNode flag = doc.SelectSingleNode("//RESULT_FLAG");
                return flag == null ? null : flag.InnerText.Trim();
            }
            catch (XmlException)
            {
                return null;
            }
        }
    }
}
