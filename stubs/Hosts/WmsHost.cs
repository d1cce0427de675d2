// Stand-in for the WMS web service (warehouse management system) that the WCS calls through GARVOZA.MdsAPI:
// a small working WMS on loopback HTTP. It keeps its own rack of locations and the boxes in them, hands out
// free locations for stacks, records the reported moves and exceptions, and answers the checks from what it holds.
// Call: POST <prefix><method> with <REQUEST><TASK_NO>..</TASK_NO>...</REQUEST> (the same for queued calls replayed by
// name); reply: <RESPONSE><RESULT_FLAG>1|0</RESULT_FLAG><DATA>..<ERROR_INFO>..</ERROR_INFO></DATA></RESPONSE>.
// GET <prefix> shows its state as plain text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;

namespace Hosts
{
    public static class WmsHost
    {
        // Rules:
        // - getInStackLocation(TASK_NO, STACK_CODES): the first free location is reserved for those boxes (LOC_NO);
        //   refused when no location is free, no box is given, or a box is already held.
        // - uploadStackIODet(MANAGE_ID, PLAN_TYPE, CELL_CODE): 02 = the stack was stored into the cell (reserved → stored),
        //   01 = the stack left the cell (its boxes leave the warehouse, the cell is free); refused for an unknown cell,
        //   another plan type, or a free cell (nothing to store or take out).
        // - uploadWhExceptionInfo: recorded and printed.
        // - getInOutCheckInfo(PLAN_TYPE, BOX_CODES): "held" = in a reserved or stored cell. 02 goods in: every box must
        //   be held. 01 out detail: OUT_MODE 1 when all boxes are held, 2 when none is, else 3 with REPICK_ARRAY =
        //   the boxes not held.
        private class Cell
        {
            public string Code;
            public string State = "free";   // free, reserved, stored
            public string TaskNo = "";
            public List<string> Boxes = new List<string>();
        }

        private static readonly List<Cell> Cells = new List<Cell>();
        private static readonly List<string> Moves = new List<string>();
        private static readonly List<string> Exceptions = new List<string>();

        public static void Start(string prefix)
        {
            // Rows 01-02, columns 01-03, layers 01-02, coded like ST_CELL.FCELLCODE ("01-12-03").
            for (int z = 1; z <= 2; z++)
                for (int x = 1; x <= 3; x++)
                    for (int y = 1; y <= 2; y++)
                        Cells.Add(new Cell { Code = z.ToString("00") + "-" + x.ToString("00") + "-" + y.ToString("00") });
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(() => Serve(listener)) { IsBackground = true }.Start();
            Console.WriteLine("WMS on " + prefix + " (" + Cells.Count + " locations)");
        }

        // One request at a time, so the state needs no lock.
        private static void Serve(HttpListener listener)
        {
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                string reply, contentType = "text/xml; charset=utf-8";
                try
                {
                    if (ctx.Request.HttpMethod == "GET")
                    {
                        reply = Summary();
                        contentType = "text/plain; charset=utf-8";
                    }
                    else
                    {
                        string method = ctx.Request.Url.AbsolutePath.TrimEnd('/');
                        method = method.Substring(method.LastIndexOf('/') + 1);
                        string body;
                        using (StreamReader r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                            body = r.ReadToEnd();
                        reply = Handle(method, body);
                    }
                }
                catch (Exception ex)
                {
                    reply = Fail(ex.Message);
                }
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                ctx.Response.ContentType = contentType;
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        private static string Handle(string method, string body)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(body);
            }
            catch (XmlException)
            {
                Console.WriteLine("WMS " + method + ": request is no XML");
                return Fail("请求不是XML");
            }
            Func<string, string> f = name => doc.DocumentElement[name] == null ? "" : doc.DocumentElement[name].InnerText.Trim();
            string reply;
            switch (method)
            {
                case "getInStackLocation":
                    reply = InStackLocation(f("TASK_NO"), Codes(f("STACK_CODES")));
                    break;
                case "uploadStackIODet":
                    reply = StackIODet(f("MANAGE_ID"), f("PLAN_TYPE"), f("CELL_CODE"));
                    break;
                case "uploadWhExceptionInfo":
                    Exceptions.Add(f("TIME") + " " + f("DEVICE_CODE") + " " + f("DEVICE_NAME") + ": " + f("ERROR_TEXT"));
                    Console.WriteLine("WMS exception recorded: " + Exceptions[Exceptions.Count - 1]);
                    reply = Ok();
                    break;
                case "getInOutCheckInfo":
                    reply = InOutCheck(f("PLAN_TYPE"), Codes(f("BOX_CODES")));
                    break;
                default:
                    reply = Fail("未知方法 " + method);
                    break;
            }
            string args = string.Join(" ", doc.DocumentElement.ChildNodes.OfType<XmlElement>().Select(e => e.Name + "=" + e.InnerText));
            Console.WriteLine("WMS " + method + " " + args + " -> " + reply);
            return reply;
        }

        private static string InStackLocation(string taskNo, List<string> boxes)
        {
            if (boxes.Count == 0) return Fail("没有箱码");
            foreach (string box in boxes)
            {
                Cell at = Holding(box);
                if (at != null) return Fail("箱 " + box + " 已在库位 " + at.Code);
            }
            Cell cell = Cells.FirstOrDefault(c => c.State == "free");
            if (cell == null) return Fail("没有空闲库位");
            cell.State = "reserved";
            cell.TaskNo = taskNo;
            cell.Boxes = boxes;
            return Ok("LOC_NO", cell.Code);
        }

        private static string StackIODet(string manageId, string planType, string cellCode)
        {
            Cell cell = Cells.FirstOrDefault(c => c.Code == cellCode);
            if (cell == null) return Fail("未知库位 " + cellCode);
            if (planType != "01" && planType != "02") return Fail("未知计划类型 " + planType);
            if (cell.State == "free") return Fail("库位 " + cellCode + " 没有叠盘");
            Moves.Add(DateTime.Now.ToString("HH:mm:ss") + " " + manageId + " " + planType + (planType == "02" ? " 入 " : " 出 ")
                + cellCode + ": " + string.Join(",", cell.Boxes));
            if (planType == "02")
            {
                cell.State = "stored";
            }
            else
            {
                cell.State = "free";
                cell.TaskNo = "";
                cell.Boxes = new List<string>();
            }
            return Ok();
        }

        private static string InOutCheck(string planType, List<string> boxes)
        {
            if (boxes.Count == 0) return Fail("没有箱码");
            List<string> unknown = boxes.Where(b => Holding(b) == null).ToList();
            if (planType == "02")
                return unknown.Count == 0 ? Ok() : Fail("未知箱码 " + string.Join(",", unknown));
            if (planType == "01")
            {
                if (unknown.Count == 0) return Ok("OUT_MODE", "1", "REPICK_ARRAY", "");
                if (unknown.Count == boxes.Count) return Ok("OUT_MODE", "2", "REPICK_ARRAY", "");
                return Ok("OUT_MODE", "3", "REPICK_ARRAY", string.Join(",", unknown));
            }
            return Fail("未知计划类型 " + planType);
        }

        private static Cell Holding(string box)
        {
            return Cells.FirstOrDefault(c => c.State != "free" && c.Boxes.Contains(box));
        }

        private static List<string> Codes(string text)
        {
            return text.Split(',').Select(s => s.Trim()).Where(s => s != "").ToList();
        }

        private static string Ok(params string[] namesAndValues)
        {
            return Reply("1", "", namesAndValues);
        }

        private static string Fail(string error)
        {
            return Reply("0", error);
        }

        private static string Reply(string flag, string error, params string[] namesAndValues)
        {
            StringBuilder sb = new StringBuilder("<RESPONSE><RESULT_FLAG>" + flag + "</RESULT_FLAG><DATA>");
            for (int i = 0; i + 1 < namesAndValues.Length; i += 2)
                sb.Append("<" + namesAndValues[i] + ">" + SecurityElement.Escape(namesAndValues[i + 1]) + "</" + namesAndValues[i] + ">");
            return sb.Append("<ERROR_INFO>" + SecurityElement.Escape(error) + "</ERROR_INFO></DATA></RESPONSE>").ToString();
        }

        private static string Summary()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("WMS stand-in: " + Cells.Count + " locations, " + Cells.Count(c => c.State == "free") + " free");
            foreach (Cell c in Cells.Where(c => c.State != "free"))
                sb.AppendLine("  " + c.Code + " " + c.State + " task " + c.TaskNo + ": " + string.Join(",", c.Boxes));
            sb.AppendLine("moves: " + Moves.Count);
            foreach (string m in Moves) sb.AppendLine("  " + m);
            sb.AppendLine("exceptions: " + Exceptions.Count);
            foreach (string e in Exceptions) sb.AppendLine("  " + e);
            return sb.ToString();
        }
    }
}
