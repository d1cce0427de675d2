/*
 * Turns device commands and single-byte writes into WRITE lines, and the signal-block request into
 * a READ line, sent over the shared connection of CCommonOPCClient. All three SendDeviceOrder
 * overloads pad their parameters to six words and go through WriteCommand, which prints each byte
 * as a decimal number. Each request overwrites CommLayerError, which is empty after a successful
 * one.
 */
using System;
using System.Text;
using GARVOZA.DataService;
using GARVOZA.Model;
using GARVOZA.WCS;

namespace GARVOZA.OPCClient
{
    /// <summary>
    /// CommType "OPCClient": commands go into the device's DB1 area, the signal block comes from DB2.
    /// DB1 command at MDevice.Dbw1Address, 18 bytes, words big-endian (high byte first):
    ///   +0 message index (1 command, 2 acknowledge finished, 3 release stack), +1..+2 monitor index,
    ///   +3 order, +4..+5 device index, +6..+17 six parameter words p1..p6
    ///   (one-parameter form: it in p1; AGV form: the pick-up location number in p1; the rest 0).
    /// </summary>
    public class COPCClient : ISendDeviceOrder, IGetDeviceState
    {
        public string CommLayerError { get; private set; }

        public bool SendDeviceOrder(int messageIndex, int monitorIndex, int order, int deviceIndex, int p1, int p2, int p3, int p4, int p5, int p6)
        {
            return WriteCommand(messageIndex, monitorIndex, order, deviceIndex, new int[] { p1, p2, p3, p4, p5, p6 });
        }

        public bool SendDeviceOrder(int messageIndex, int monitorIndex, int order, int deviceIndex, int numParam4)
        {
            return WriteCommand(messageIndex, monitorIndex, order, deviceIndex, new int[] { numParam4, 0, 0, 0, 0, 0 });
        }

        public bool SendDeviceOrder(int messageIndex, int monitorIndex, int order, int deviceIndex, string pickUpLocation)
        {
            int location;
            // Only a decimal integer string is accepted: "12" goes into p1 as 12, while "A12" or
            // null fails before anything is sent.
            if (!int.TryParse(pickUpLocation, out location))
            {
                CommLayerError = "设备" + deviceIndex + "的取货位置“" + pickUpLocation + "”不是数字";
                return false;
            }
            return WriteCommand(messageIndex, monitorIndex, order, deviceIndex, new int[] { location, 0, 0, 0, 0, 0 });
        }

        public bool WriteDBData(string[] itemNames, string[] itemValues)
        {
            // Items go out one request each, in order. The loop stops at the first bad or failed
            // item, and the items before it stay written.
            for (int i = 0; i < itemNames.Length; i++)
            {
                // "DB2,byte120" = "0"  ->  WRITE DB2 120 0
                string[] item = itemNames[i].Split(',');
                int address;
                byte value;
                // The name must be exactly "area,byteN" with an integer N, and the value must
                // parse as 0-255. The index check runs before itemValues[i] is read, so a shorter
                // value array fails instead of throwing.
                if (item.Length != 2 || !item[1].StartsWith("byte") || !int.TryParse(item[1].Substring(4), out address)
                    || i >= itemValues.Length || !byte.TryParse(itemValues[i], out value))
                {
                    CommLayerError = "无法写入PLC项" + itemNames[i];
                    return false;
                }
                if (!Send("WRITE " + item[0] + " " + address + " " + value))
                {
                    return false;
                }
            }
            return true;
        }

        public int[] GetDeviceState(int deviceIndex)
        {
            // Both the read address and the length come from the device held in
            // CStaticClass.devinfo28.
            MDevice devinfo28 = CStaticClass.devinfo28;
            int length = Convert.ToInt32(devinfo28.Dbw2Getlength);
            string reply = CCommonOPCClient.Request("READ DB2 " + devinfo28.Dbw2Address + " " + length, out string error);
            CommLayerError = error;
            if (reply == null)
            {
                return null;
            }
            string[] bytes = reply.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // A reply with more or fewer numbers than the configured length is rejected whole.
            if (bytes.Length != length)
            {
                CommLayerError = "PLC返回" + bytes.Length + "字节，应为" + length;
                return null;
            }
            int[] block = new int[length];
            for (int i = 0; i < length; i++)
            {
                block[i] = int.Parse(bytes[i]);
            }
            return block;
        }

        private bool WriteCommand(int messageIndex, int monitorIndex, int order, int deviceIndex, int[] parameters)
        {
            MDevice device = BaseDeviceService.GetDeviceInfo(deviceIndex);
            if (device == null)
            {
                CommLayerError = "设备" + deviceIndex + "不存在";
                return false;
            }
            // For example, Dbw1Address 100, message 1, monitor 300, order 2, device 11 and p1 5
            // give "WRITE DB1 100 1 1 44 2 0 11 0 5" followed by ten zeros: 18 bytes in all. The
            // byte-wide fields are cut to their low 8 bits.
            StringBuilder line = new StringBuilder("WRITE DB1 " + device.Dbw1Address);
            line.Append(' ').Append(messageIndex & 0xFF);
            AppendWord(line, monitorIndex);
            line.Append(' ').Append(order & 0xFF);
            AppendWord(line, deviceIndex);
            foreach (int p in parameters)
            {
                AppendWord(line, p);
            }
            return Send(line.ToString());
        }

        private static void AppendWord(StringBuilder line, int value)
        {
            // High byte first: 1025 gives "4 1". Bits above 16 are dropped, and -1 goes out as
            // "255 255".
            line.Append(' ').Append((value >> 8) & 0xFF).Append(' ').Append(value & 0xFF);
        }

        private bool Send(string line)
        {
            string error;
            // Any reply text counts as success; only null, from a refusal or a transport failure,
            // counts as failure.
            bool ok = CCommonOPCClient.Request(line, out error) != null;
            CommLayerError = error;
            return ok;
        }
    }
}
