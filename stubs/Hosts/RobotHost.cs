// Stand-in for the ZhiQian robot system (智千), which carries the boxes between the rack cells and point 12004.
// The WCS posts its orders here as JSON (create / append / complete); this host answers code "0" (a create with a new
// task id) and, about 2 s after each ordered box, reports that box to the WCS's HttpServer (POST {wcsCallbackUrl}report)
// as done. Not part of the product.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Hosts
{
    public static class RobotHost
    {
        private static int lastTaskId;
        private static string callbackUrl;

        public static void Start(string prefix, string wcsCallbackUrl)
        {
            callbackUrl = wcsCallbackUrl;
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(() => Serve(listener)) { IsBackground = true, Name = "RobotHost" }.Start();
            Console.WriteLine("RobotHost on " + prefix + ", reports to " + wcsCallbackUrl + "report");
        }

        private static void Serve(HttpListener listener)
        {
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string reply;
                try
                {
                    string body;
                    using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        body = reader.ReadToEnd();
                    }
                    string call = context.Request.Url.AbsolutePath.TrimEnd('/');
                    call = call.Substring(call.LastIndexOf('/') + 1);
                    JObject request = JObject.Parse(body);
                    switch (call)
                    {
                        case "create":
                            int taskId = Interlocked.Increment(ref lastTaskId);
                            Console.WriteLine("robot: create order " + request["orderno"] + " -> task " + taskId + ", appendflag " + request["appendflag"] + ", " + Boxes(request));
                            ReportLater(request["boxlist"]);
                            reply = JsonConvert.SerializeObject(new { code = "0", msg = "", result = new { taskid = taskId } });
                            break;
                        case "append":
                            Console.WriteLine("robot: append to task " + request["taskid"] + ", " + Boxes(request));
                            ReportLater(request["boxlist"]);
                            reply = JsonConvert.SerializeObject(new { code = "0", msg = "" });
                            break;
                        case "complete":
                            Console.WriteLine("robot: complete task " + request["taskid"]);
                            reply = JsonConvert.SerializeObject(new { code = "0", msg = "" });
                            break;
                        default:
                            Console.WriteLine("robot: unknown call " + context.Request.Url.AbsolutePath);
                            context.Response.StatusCode = 404;
                            reply = JsonConvert.SerializeObject(new { code = "1", msg = "unknown call" });
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("robot: bad request: " + ex.Message);
                    context.Response.StatusCode = 400;
                    reply = JsonConvert.SerializeObject(new { code = "1", msg = ex.Message });
                }
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private static string Boxes(JObject request)
        {
            string text = "";
            foreach (JToken box in (JArray)request["boxlist"] ?? new JArray())
            {
                text += (text == "" ? "" : ", ") + box["box"] + " (FID " + box["rgsTaskId"] + ") " + box["src"] + "->" + box["dst"];
            }
            return "boxes: " + (text == "" ? "none" : text);
        }

        /// <summary>Reports each box as done after 2 s, on a background thread; a failed report is retried up to 3 times.</summary>
        private static void ReportLater(JToken boxlist)
        {
            if (boxlist == null) return;
            foreach (JToken box in boxlist)
            {
                string report = JsonConvert.SerializeObject(new { rgsTaskId = (int)box["rgsTaskId"], box = (string)box["box"], status = "done" });
                new Thread(() =>
                {
                    for (int attempt = 1; attempt <= 3; attempt++)
                    {
                        Thread.Sleep(2000);
                        try
                        {
                            using (WebClient client = new WebClient())
                            {
                                client.Encoding = Encoding.UTF8;
                                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                                string reply = client.UploadString(callbackUrl + "report", report);
                                Console.WriteLine("robot: report " + report + " -> " + reply);
                                if ((string)JObject.Parse(reply)["code"] == "0") return;
                            }
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("robot: report " + report + " failed (attempt " + attempt + "): " + ex.Message);
                        }
                    }
                }) { IsBackground = true }.Start();
            }
        }
    }
}
