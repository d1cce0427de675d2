using System;
using System.Net;
using System.Text;
using GARVOZA.Common;
using GARVOZA.WCS;
using GARVOZA.ZhiQianAPI.ZhiQianModel;
using Newtonsoft.Json;

namespace GARVOZA.ZhiQianAPI
{
    /// <summary>
    /// Client of the ZhiQian robot system (智千): posts each order as JSON to ZhiQianUrl + create / append / complete
    /// and returns the decoded reply. When the call fails the reply has code "-1" (and a create reply an empty result).
    /// </summary>
    public static class SendDataToAgv
    {
        /// <summary>创建出库或盘点订单</summary>
        public static CreateOrderResponse SendOutOrInvTasksToAgv(CreateOrder order)
        {
            return Post("create", order, msg => new CreateOrderResponse { code = "-1", result = new CreateOrderResult() });
        }

        /// <summary>追加箱子到已打开的订单</summary>
        public static AppendCompleteCancelResponse SendSuperaddTaskToAgv(AppendOrder order)
        {
            return Post("append", order, msg => new AppendCompleteCancelResponse { code = "-1", msg = msg });
        }

        /// <summary>结束追加（关闭订单）</summary>
        public static AppendCompleteCancelResponse SendStopAppendTaskToAgv(CompleteOrder order)
        {
            return Post("complete", order, msg => new AppendCompleteCancelResponse { code = "-1", msg = msg });
        }

        /// <summary>创建入库的第一张订单</summary>
        public static CreateOrderResponse SendFirstInTaskToAgv(CreateOrder order)
        {
            return Post("create", order, msg => new CreateOrderResponse { code = "-1", result = new CreateOrderResult() });
        }

        private static T Post<T>(string path, object request, Func<string, T> failed)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    string reply = client.UploadString(AppSettings.GetValue("ZhiQianUrl") + path, JsonConvert.SerializeObject(request));
                    return JsonConvert.DeserializeObject<T>(reply);
                }
            }
            catch (Exception ex)
            {
                LogUtil.WriteLog("", "智千接口" + path + "调用失败：" + ex.Message);
                return failed(ex.Message);
            }
        }
    }
}
