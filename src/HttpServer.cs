/*
 * Receives the robot system's report callbacks over HTTP. start opens an HttpListener on
 * HttpServerPrefix and hands it to a background thread running Serve, which answers one request at
 * a time, and close shuts the listener, ending that thread. A POST to a path ending in /report is
 * parsed as JSON and passed to Report, which completes the task's robot commands 4 and 5 through
 * CGetState. Each answered request gets a JSON reply from Reply, with code 0 on success and 1 with
 * a message otherwise.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using GARVOZA.Common;
using GARVOZA.DBUtility;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GARVOZA.WCS
{
    /// <summary>
    /// 智千机器人系统回报的接收端，命令开关打开时运行（前缀 HttpServerPrefix）。
    /// POST {prefix}report {"rgsTaskId":FID,"box":"…","status":"done"} 完成该调度任务在机器人上的指令（命令 4、5），
    /// 回复 {"code":"0"}；出错时 {"code":"1","msg":"…"}。
    /// </summary>
    public static class HttpServer
    {
        /// <summary>
        /// Guards listener so start, close and IsListening, called from the UI thread, see one
        /// consistent value.
        /// </summary>
        private static readonly object sync = new object();
        private static HttpListener listener;

        public static bool IsListening
        {
            get
            {
                lock (sync)
                {
                    return listener != null && listener.IsListening;
                }
            }
        }

        public static void start()
        {
            lock (sync)
            {
                if (listener != null) return;
                HttpListener l = new HttpListener();
                l.Prefixes.Add(AppSettings.GetValue("HttpServerPrefix"));
                // The field is set only after Start succeeds, so a bad prefix throws to the caller
                // and leaves the server stopped and startable again.
                l.Start();
                listener = l;
                // The thread gets this listener rather than the field, so after a close and a new
                // start the old thread still ends on its own closed listener.
                new Thread(() => Serve(l)) { IsBackground = true, Name = "HttpServer" }.Start();
            }
        }

        public static void close()
        {
            lock (sync)
            {
                if (listener == null) return;
                // Closing makes the blocked GetContext in Serve throw, which ends that thread.
                listener.Close();
                listener = null;
            }
        }

        private static void Serve(HttpListener l)
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = l.GetContext();
                }
                catch (Exception)
                {
                    return;//已关闭
                }
                string reply;
                try
                {
                    // A wrong method or path gets 404, while errors inside a valid report still go
                    // out with the default status 200 and code 1.
                    if (context.Request.HttpMethod != "POST" || !context.Request.Url.AbsolutePath.EndsWith("/report"))
                    {
                        context.Response.StatusCode = 404;
                        reply = Reply("1", "未知的地址：" + context.Request.Url.AbsolutePath);
                    }
                    else
                    {
                        string body;
                        using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                        {
                            body = reader.ReadToEnd();
                        }
                        reply = Report(JObject.Parse(body));
                    }
                }
                catch (Exception ex)
                {
                    reply = Reply("1", ex.Message);
                }
                // A failed write, such as to a client that has gone, is dropped so the loop keeps
                // serving.
                try
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(reply);
                    context.Response.ContentType = "application/json; charset=utf-8";
                    context.Response.ContentLength64 = bytes.Length;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>一箱完成：按 F_MonitorIndex 顺序完成该任务在机器人（设备种类 1）上的命令 4、5，同状态轮询一样 ClearZero=1</summary>
        private static string Report(JObject report)
        {
            // A missing or non-numeric rgsTaskId throws here, and Serve turns that into a code 1
            // reply with the exception text.
            int fid = (int)report["rgsTaskId"];
            string box = (string)report["box"];
            string status = (string)report["status"];
            LogUtil.WriteLog("", "智千回报;rgsTaskId:" + fid.ToString() + ";箱号:" + box + ";状态:" + status);
            if (status != "done")
            {
                return Reply("1", "未知的状态：" + status);
            }
            DataView dv = DbHelperSQL.Query("select T_Monitor_Task.F_MonitorIndex,T_Monitor_Task.F_DeviceIndex from T_Monitor_Task,T_Base_Device"
                + " where T_Monitor_Task.F_DeviceIndex=T_Base_Device.F_DeviceIndex and T_Base_Device.F_DeviceKindIndex=1"
                + " and T_Monitor_Task.F_DeviceCommandIndex in (4,5) and T_Monitor_Task.F_ManageTaskIndex=@fid"
                + " order by T_Monitor_Task.F_MonitorIndex asc", new SqlParameter("@fid", fid)).Tables[0].DefaultView;
            if (dv.Count == 0)
            {
                return Reply("1", "没有调度任务" + fid.ToString() + "的机器人指令");
            }
            CGetState gs = new CGetState();
            // Commands are completed in ascending F_MonitorIndex order. An exception midway leaves
            // the earlier ones completed and the reply becomes code 1.
            for (int i = 0; i < dv.Count; i++)
            {
                gs.ActionComplete(Convert.ToInt32(dv[i]["F_DeviceIndex"]), Convert.ToInt32(dv[i]["F_MonitorIndex"]), 1);
            }
            return Reply("0", "");
        }

        private static string Reply(string code, string msg)
        {
            return JsonConvert.SerializeObject(new { code = code, msg = msg });
        }
    }
}
