/*
 * Holds process-wide settings and one shared snapshot of PLC register bytes, and decodes
 * per-device values from that snapshot. GetAllReturns fills AllReturns for the device in
 * devinfo28, and every getter then finds a device's slice by subtracting devinfo28.Dbw2Address
 * from that device's Dbw2Address (or SplitByte for photoelectric bits) and reads bytes at fixed
 * offsets. devinfo28 must be set and GetAllReturns must have run before the getters give real
 * values; until then they return 0, -1 or null. The static fields devinfo, sdo and gds are
 * reassigned on each call, so all callers share their latest values. Read errors are shown in the
 * "tsStatus" panel of FrmControlMonitor, but only when that panel's text does not already contain
 * the same message.
 */
using System;
using System.Data;
using GARVOZA.Model;
using GARVOZA.DBUtility;
using GARVOZA.Common;
using GARVOZA.OPCClient;
using GARVOZA.ZhiQianAPI;
using GARVOZA.MdsAPI;
using GARVOZA.DataService;

namespace GARVOZA.WCS
{
    public static class CStaticClass
    {
        /// <summary>
        /// Base device for every read: GetAllReturns polls its DeviceIndex, and its Dbw2Address is
        /// the origin that all offsets into AllReturns are measured from. Each getter checks its
        /// DeviceKind against 28 first. If it is null, those checks throw inside the try blocks and
        /// the methods return their fallback value.
        /// </summary>
        public static MDevice devinfo28;//28设备信息
        /// <summary>
        /// Scratch slot that each getter overwrites with the result of
        /// BaseDeviceService.GetDeviceInfo, so it holds whichever device was looked up last.
        /// </summary>
        public static MDevice devinfo;

        //****************************************
        public static ISendDeviceOrder sdo;//发送指令
        /// <summary>
        /// Created anew by GetAllReturns for devinfo28's DeviceIndex. Its CommLayerError text is
        /// shown when the read returns null.
        /// </summary>
        public static IGetDeviceState gds;//取得设备信号

        public static string SaveDays = "30";//定时自动备份文件周期，以天数为单位

        /// <summary>
        /// Both timestamps start at the moment the class is first initialized.
        /// </summary>
        public static DateTime routetime = DateTime.Now;
        public static DateTime reporttime = DateTime.Now;

        private static string _userID;
        public static string UserID
        {
            get { return _userID; }
            set { _userID = value; }
        }

        // 先进先出处理时是否优先发送叉车任务 
        private static string _movedDeviceAheadTrigger = "1";
        public static string MovedDeviceAheadTrigger
        {
            get { return _movedDeviceAheadTrigger; }
            // Only "0" and "1" are accepted. Any other value, including null, restores the default
            // "1", so the getter always returns one of those two strings.
            set
            {
                if (value == "0" || value == "1")
                {
                    _movedDeviceAheadTrigger = value;
                }
                else
                {
                    _movedDeviceAheadTrigger = "1";
                }
            }
        }

        // 检测设备是否有空闲货物
        private static string _outDetectArrowIdleGoods = "1";
        public static string OutDetectArrowIdleGoods
        {
            get { return _outDetectArrowIdleGoods; }
            // Same rule as MovedDeviceAheadTrigger: "0" and "1" are kept, and anything else, null
            // included, becomes "1".
            set
            {
                if (value == "0" || value == "1")
                {
                    _outDetectArrowIdleGoods = value;
                }
                else
                {
                    _outDetectArrowIdleGoods = "1";
                }
            }
        }

        // 设备故障自动修改路径
        private static string _deviceErrorAutoModifyRoutePath = "0";
        public static string DeviceErrorAutoModifyRoutePath
        {
            get { return _deviceErrorAutoModifyRoutePath; }
            // Invalid input falls back to "0" here, the opposite default from the two settings
            // above.
            set
            {
                if (value == "0" || value == "1")
                {
                    _deviceErrorAutoModifyRoutePath = value;
                }
                else
                {
                    _deviceErrorAutoModifyRoutePath = "0";
                }
            }
        }

        //双叉地址取货完成后等待时间
        private static string _doubleForkWaitTime = "120";
        public static string DoubleForkWaitTime
        {
            get { return _doubleForkWaitTime; }
            // Information.IsNumeric passes any string that converts to a number, so decimal text
            // is kept as well as whole numbers. Anything else, including null, restores "120".
            set
            {
                if (Microsoft.VisualBasic.Information.IsNumeric(value))
                {
                    _doubleForkWaitTime = value;
                }
                else
                {
                    _doubleForkWaitTime = "120";
                }
            }
        }

        private static string _agvAllowSingleFork = "0";
        public static string AGVAllowSingleFork
        {
            get { return _agvAllowSingleFork; }
            // Accepts only "0" or "1". Any other value stores the default "0".
            set
            {
                if (value == "0" || value == "1")
                {
                    _agvAllowSingleFork = value;
                }
                else
                {
                    _agvAllowSingleFork = "0";
                }
            }
        }




        //****************************************

        private static bool _Order;        
        public static bool Order
        {
            get { return _Order; }
            set { _Order = value; }
        }

        #region 路段终点设备货位选择模式

        private static string _routeSearchMode = "0";
        public static string RouteSearchMode
        {
            get { return _routeSearchMode; }
            // Restricted to "0" or "1". Invalid input resets to "0".
            set
            {
                if (value == "0" || value == "1")
                {
                    _routeSearchMode = value;
                }
                else
                {
                    _routeSearchMode = "0";
                }
            }
        }

        #endregion

        //****************************************
        private static int _MessageIndex;
        //提示信息ID
        public static int MessageIndex
        {
            get { return _MessageIndex; }
            // Values above 240 wrap to 1, so 241 stores 1 while 240 stays 240. Values at or below
            // 240, including 0 and negatives, are stored as given.
            set
            {
                if (value > 240)
                {
                    value = 1;
                }
                _MessageIndex = value;
            }
        }
        //****************************************

        public static void ReConnect()
        {            
            // Only resets the counter in CCommonOPCClient; nothing is opened or closed in this
            // method.
            CCommonOPCClient.ConnectCount = 0;
        }
        //****************************************

        private static string _manstatus = " F_Status<>-1 ";

        /// <summary>
        /// The default carries a leading and a trailing space around the F_Status condition. The
        /// setter stores any string unchanged, spacing included.
        /// </summary>
        public static string Manstatus
        {
            get { return CStaticClass._manstatus; }
            set {  CStaticClass._manstatus=value; }
        }

        /// <summary>
        /// Separate field with the same default text as Manstatus; changing one does not affect the
        /// other.
        /// </summary>
        private static string _monstatus = " F_Status<>-1 ";
        public static string Monstatus
        {
            get { return CStaticClass._monstatus; }
            set { CStaticClass._monstatus = value; }
        }



        /// <summary>
        /// Backed by _realRefresh, which is declared just below and starts as true.
        /// </summary>
        public static bool RealRefresh
        {
            get { return CStaticClass._realRefresh; }
            set { CStaticClass._realRefresh = value; }
        }
        private static bool _realRefresh = true;
       //****************************************
        
        public static int[] AllReturns;
        /// <summary>
        /// True only while GetAllReturns is reading. Every exit path of that method sets it back to
        /// false: the early return, the normal end and the catch.
        /// </summary>
        public static bool GetAllReturnFlag=false;
        /// <summary>
        /// Refreshes AllReturns with one block read for devinfo28. The getters below read only from
        /// that array, so their results are only as recent as the last call here.
        /// </summary>
        public static void GetAllReturns()
        {
            try
            {
                // Set before anything that can throw, and cleared again in the catch, so the flag
                // cannot stay true after a failure.
                GetAllReturnFlag = true;//查询模式

                #region 控制柜不需要查询PLC

                //控制柜不查询PLC
                if (devinfo28.DeviceIndex == 11001)
                {
                    // For DeviceIndex 11001 no read happens, and AllReturns keeps whatever it held
                    // before.
                    GetAllReturnFlag = false;
                    return;
                }
                #endregion

                // A new state reader is created on every poll rather than reused from an earlier
                // call.
                gds = CommModeCreate.CreateGetDeviceState(devinfo28.DeviceIndex);
                // The result replaces the whole snapshot. A null here makes every getter return
                // its fallback until the next successful read.
                AllReturns = gds.GetDeviceState(devinfo28.DeviceIndex);

                if (AllReturns == null)
                {
                    // The IndexOf test keeps a repeated failure from adding the same message to
                    // the status panel again.
                    if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf("取得所有光电开关的信号时：" + gds.CommLayerError) < 0)
                    {
                        FrmControlMonitor.FormInstance.FlashPanit("tsStatus", "取得所有光电开关的信号时：" + gds.CommLayerError, true);
                    }
                }
                
                GetAllReturnFlag = false;//跳出查询模式
                
            }
            catch (Exception err)
            {
                GetAllReturnFlag = false;
                // After an exception the snapshot is cleared, so the getters return fallbacks
                // instead of decoding bytes from an earlier poll.
                AllReturns = null;
                if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf("取得所有光电开关的信号时：" + err.Message) < 0)
                {
                    FrmControlMonitor.FormInstance.FlashPanit("tsStatus", "取得所有光电开关的信号时：" + err.Message, true);
                }
            }
        }

        //获取叠盘完成信号
        public static int GetOverlapStatus(int deviceIdx)
        {
            // Uses two bytes of the device's slice: the first is a state byte and the next is the
            // status. Returns the status, or 0 when the snapshot is unavailable, the values do not
            // qualify, or any step throws.
            try
            {
                if (devinfo28.DeviceKind == 28)
                {
                    if (AllReturns != null)
                    {
                        devinfo = BaseDeviceService.GetDeviceInfo(deviceIdx);
                        // Index of the device's first byte in the snapshot. For example, base
                        // Dbw2Address 100 and device Dbw2Address 120 give 20, so AllReturns[20]
                        // and [21] are read.
                        int ReadCount = devinfo.Dbw2Address - devinfo28.Dbw2Address;
                        int readState = AllReturns[ReadCount];
                        int readStatus = AllReturns[ReadCount + 1];//叠盘机械手状态
                        // Both conditions must pass for a non-zero result. State 1 with status 3
                        // returns 3, state 1 with status 2 returns 0, and state 0 with status 5
                        // returns 0.
                        if (readState == 0 || readStatus < 3)//当寄存器=0或者叠盘机手不为叠盘机成功时
                        {
                            return 0;
                        }
                        else
                        {
                            return readStatus;
                        }
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf("取得叠盘完成信号时：" + ex.Message) < 0)
                {
                    FrmControlMonitor.FormInstance.FlashPanit("tsStatus", "取得叠盘完成信号时：" + ex.Message, true);
                }
                return 0;
            }
        }
        //获取箱体序号
        public static int GetboxNum(int deviceIdx)
        {
            // Decodes a 16-bit number from bytes +4 and +5 of the device's slice. Returns 0 when
            // devinfo28 is not kind 28, the snapshot is null, or the read throws.
            try
            {
                if (devinfo28.DeviceKind == 28)
                {
                    if (AllReturns != null)
                    {
                        devinfo = BaseDeviceService.GetDeviceInfo(deviceIdx);
                        int ReadCount = devinfo.Dbw2Address - devinfo28.Dbw2Address;
                        // The byte at +4 is the high byte. For example, 1 and 44 give 1*256+44 =
                        // 300.
                        int readState = (AllReturns[ReadCount + 4] << 8) + AllReturns[ReadCount + 5];
                        return readState;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf("取得叠盘完成信号时：" + ex.Message) < 0)
                {
                    FrmControlMonitor.FormInstance.FlashPanit("tsStatus", "取得叠盘完成信号时：" + ex.Message, true);
                }
                return 0;
            }
        }
        /// <summary>
        /// 获取设备执行的任务单号
        /// </summary>
        /// <returns></returns>
        public static int Gettaskno(int deviceIdx)
        {
            // Same slice lookup as GetboxNum, but the 16-bit value comes from bytes +2 and +3.
            try
            {
                if (devinfo28.DeviceKind == 28)
                {
                    if (AllReturns != null)
                    {
                        devinfo = BaseDeviceService.GetDeviceInfo(deviceIdx);
                        int ReadCount = devinfo.Dbw2Address - devinfo28.Dbw2Address;
                        // High byte first: bytes 3 and 232 give 3*256+232 = 1000. An index past
                        // the end of AllReturns throws and ends in the catch, which returns 0.
                        int readState = (AllReturns[ReadCount + 2] << 8) + AllReturns[ReadCount + 3];
                        return readState;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf("取得叠盘完成信号时：" + ex.Message) < 0)
                {
                    FrmControlMonitor.FormInstance.FlashPanit("tsStatus", "取得叠盘完成信号时：" + ex.Message, true);
                }
                return 0;
            }
        }
        //获取扫描完成信号
        public static int GetScannerStatus(int deviceIdx)
        {
            // Returns the raw first byte of the device's slice with no further checks. It is 0
            // both when that byte is 0 and when the value cannot be read.
            try
            {
                if (devinfo28.DeviceKind == 28)
                {
                    if (AllReturns != null)
                    {
                        devinfo = BaseDeviceService.GetDeviceInfo(deviceIdx);
                        int ReadCount = devinfo.Dbw2Address - devinfo28.Dbw2Address;
                        int readState = AllReturns[ReadCount];
                        return readState;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf("取得扫码完成信号时：" + ex.Message) < 0)
                {
                    FrmControlMonitor.FormInstance.FlashPanit("tsStatus", "取得扫码完成信号时：" + ex.Message, true);
                }
                return 0;
            }
        }
        
        /// <summary>
        /// Returns null when devinfo28 is not kind 28, the snapshot is null, the device has
        /// Dbw2Address -1, the first byte is not 2, or an exception occurs. When the first byte is
        /// 2, kind 7 yields twelve characters, and every other kind yields an empty string.
        /// </summary>
        public static string GetStringData(int deviceIdx)
        {
            try
            {
                if (devinfo28.DeviceKind == 28)
                {
                    if (AllReturns != null)
                    {
                        devinfo = BaseDeviceService.GetDeviceInfo(deviceIdx);
                        // A Dbw2Address of -1 marks a device with no register slice, so there is
                        // nothing to read.
                        if (!devinfo.Dbw2Address.Equals(-1))
                        {
                            #region -1-24-8-

                            int ReadCount = devinfo.Dbw2Address - devinfo28.Dbw2Address;

                            decimal ReadLength = devinfo.Dbw2Getlength;

                            string ReadString = "";
                            string ReadState = AllReturns[ReadCount].ToString();

                            // The state byte is compared as text, so only the value 2 continues;
                            // 0, 1, 3 and higher all return null.
                            if (ReadState != "2")
                            {
                                return null;
                            }
                            else
                            {

                                switch (devinfo.DeviceKind.ToString())
                                {
                                    case "7":   //扫描仪
                                        // Offsets x+1 for x = 1 to 12 read bytes +2 through +13
                                        // and turn each into the character with that code.
                                        for (int x = 1; x <= 12; x++)
                                        {
                                            ReadString += Convert.ToChar(AllReturns[ReadCount + x + 1]).ToString();
                                            // The accumulated text equals "?" only after the first
                                            // character, so a '?' in byte +2 returns an empty
                                            // string at once. A '?' in a later position is kept in
                                            // the result.
                                            if (ReadString.Equals("?"))
                                            {
                                                return "";
                                            }
                                        }

                                        // Upper-casing happens after all twelve characters are
                                        // collected. The logged text is the same string that is
                                        // returned.
                                        ReadString = ReadString.ToUpper();
                                        CCarryConvert.WriteDarkCasket("OPCClient", "CGetDeviceState", deviceIdx.ToString(), ReadString);
                                        
                                        break;
                                    default:
                                        break;
                                }
                                return ReadString;
                            }
                            #endregion
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            catch (Exception err)
            {
                if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf("CStaticClass取得设备字符串信息时：" + err.Message) < 0)
                {
                    FrmControlMonitor.FormInstance.FlashPanit("tsStatus", "CStaticClass取得设备字符串信息时：" + err.Message, true);
                }
                return null;
            }
        }



        #region 获取光电开关信号
        /// <summary>
        /// 获取光电开关信号
        /// </summary>
        /// <param name="devicePhotoelectricBit">"设备编号.开关点位bit"</param>
        /// <returns></returns>
        public static int GetDevicePhotoelectric(string devicePhotoelectricBit) 
        {
            // Parses "deviceIndex.bit" and returns that bit of the device's photoelectric bytes,
            // or -1 when the input, the device or the snapshot cannot be used. Because both
            // prerequisites are checked first, an empty snapshot gives -1 without any lookup.
            try
            {
                if (!devinfo28.DeviceKind.Equals(28))
                {
                    return -1;
                }
                if (AllReturns == null)
                {
                    return -1;
                }
                // Text with no '.' makes bits[1] throw, which the catch turns into -1.
                string[] bits = devicePhotoelectricBit.Split('.');//devicePhotoelectricBit="设备编号.光点阵编号"
                int deviceIdx = 0;
                int abit = 0;
                // TryParse leaves 0 when the part is not a number, so "abc.3" looks up device 0
                // and bit 3 rather than failing.
                System.Int32.TryParse(bits[0],out deviceIdx);
                System.Int32.TryParse(bits[1],out abit);
                devinfo = BaseDeviceService.GetDeviceInfo(deviceIdx);
                if (devinfo == null)
                {
                    return -1;
                }
                int Ext = 0; //Ext为bits的序列号，从0开始
                int ReadApp = 0;
                if (!devinfo.SplitByte.Equals(-1)) //为-1，表明没有设置设备的分割地址
                {
                    // Byte offset and bit are split from abit. For example, SplitByte 130, base
                    // Dbw2Address 100 and abit 13 give byte 30+13/8 = 31 and bit 13%8 = 5.
                    int ReadCount = devinfo.SplitByte - devinfo28.Dbw2Address;
                    ReadCount = ReadCount + abit / 8;//偏移量计算
                    Ext = abit % 8;
                    // A negative offset means the device's SplitByte lies before devinfo28's
                    // Dbw2Address, so no byte of the snapshot belongs to it.
                    if (ReadCount < 0)
                    {
                        return -1;
                    }
                    else
                    {
                        ReadApp = CCarryConvert.GetBitFromInteger(AllReturns[ReadCount], Ext); //抓取标志
                        return ReadApp;
                    }
                }
                else
                {
                    return -1;
                }
            }
            catch (Exception err)
            {
                if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf("取得指定光电开关的信号时：" + err.Message) < 0)
                {
                    FrmControlMonitor.FormInstance.FlashPanit("tsStatus", "取得指定光电开关的信号时：" + err.Message, true);
                }
                return -1;
            }
        }

        /// <summary>
        /// 获取一个光电开关信号
        /// </summary>
        /// <param name="deviceIdx">devcie编号</param>
        /// <param name="abit">开关点位bit</param>
        /// <returns></returns>
        public static int GetDevicePhotoelectric(int deviceIdx,int abit)
        {
            // Integer form of the lookup above. It has no null check on the device: a missing
            // device throws on SplitByte and the catch returns -1.
            try
            {
                if (devinfo28.DeviceKind == 28)
                {
                    if (AllReturns != null)
                    {
                        devinfo = BaseDeviceService.GetDeviceInfo(deviceIdx);
                        int Ext = 0; //Ext为bits的序列号，从0开始
                        int ReadApp = 0;
                        if (!devinfo.SplitByte.Equals(-1)) //为-1，表明没有设置设备的分割地址
                        {
                            int ReadCount = devinfo.SplitByte - devinfo28.Dbw2Address;//读偏移量
                            // Bits 0 to 7 come from the first byte and bits 8 to 15 from the next
                            // one. For example, abit 10 reads byte ReadCount+1, bit 2, which
                            // matches the string overload for that range.
                            if (abit > 7)           //超过1个字节的扫描
                            {                   
			                     Ext = abit - 8;  //字节内偏移量只能是0-7
                                 ReadCount ++;   //字节偏移量
		                    }
                            else
                            {	                     
			                     Ext = abit;          
		                    }
                            // As in the string overload, a device whose SplitByte lies before the
                            // base address returns -1.
                            if (ReadCount < 0)
                            {
                                return -1;
                            }
                            else
                            {
                                ReadApp = CCarryConvert.GetBitFromInteger(AllReturns[ReadCount], Ext); //抓取标志
                                return ReadApp;
                            }
                        }
                        else
                        {
                            return -1;
                        }
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    return -1;
                }
            }
            catch (Exception err)
            {
                if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf("取得指定光电开关的信号时：" + err.Message) < 0)
                {
                    FrmControlMonitor.FormInstance.FlashPanit("tsStatus", "取得指定光电开关的信号时：" + err.Message, true);
                }
                return -1;
            }
        }
        #endregion



        #region 获取PLC设备状态
        /// <summary>
        /// 返回设备指定状态信息
        /// </summary>
        /// <param name="deviceIdx">设备编号</param>
        /// <returns>通知站台状态的数组:
        ///          a[0]接收指令标志
        ///          a[1]开始指令标志
        ///          a[2]完成指令标志
        ///          a[3]抓取货物的位置order+path表示位置 比如一个直线型设备 位置就是 line2.point11 
        ///          a[4]放货物的位置
        ///          a[5]设备deviceidx          
        /// </returns>
        public static int[] GetDeviceState(int deviceIdx)//t_base_device       将中间过程当作字符串来处理
        {
            // Builds six status values for one device from its slice of AllReturns, picking the
            // layout by DeviceKind. Returns null when a prerequisite fails or anything throws. A
            // kind not listed below falls to default and returns six zeros, so even Status[5] is
            // 0.
            int[] Status = new int[6];
            string[] ReadApp = { "2" };
            string[] ReadString;
            try
            {
                if (devinfo28.DeviceKind == 28)
                {
                    if (AllReturns != null)
                    {
                        devinfo = BaseDeviceService.GetDeviceInfo(deviceIdx);
                        if (!devinfo.Dbw2Address.Equals(-1))
                        {
                            #region -1-24-8-

                            // Offset of the device's first byte. A device Dbw2Address equal to the
                            // base address starts at AllReturns[0].
                            int ReadCount = devinfo.Dbw2Address - devinfo28.Dbw2Address;//读偏移量

                            decimal ReadLength = devinfo.Dbw2Getlength;

                            Status = new int[6];
                            ReadApp = new string[] { "2" };
                            ReadString = new string[] { "DB2,byte" + Convert.ToString(devinfo.Dbw2Address) };

                            // A new order sender is created for the device on each call, before
                            // any bytes are decoded.
                            sdo = CommModeCreate.CreateSendDeviceOrder(deviceIdx);
                            
                            switch (devinfo.DeviceKind.ToString())
                            {
                                case "1"://直线流水

                                    // Byte 0 and byte 1 are taken as single values, and Status[2]
                                    // is the 16-bit word in bytes +2 and +3, high byte first.
                                    Status[0] = AllReturns[ReadCount];
                                    Status[1] = AllReturns[ReadCount + 1];
                                    Status[2] = (AllReturns[ReadCount + 2] << 8) + AllReturns[ReadCount + 3];
                                    // Four bytes are combined with byte +7 as the lowest, +6
                                    // shifted by 8, +5 by 16 and +4 by 24. For example, bytes
                                    // +4..+7 of 0,0,1,2 give 1*256+2 = 258.
                                    Status[3] = AllReturns[ReadCount + 7] + (AllReturns[ReadCount + 6] << 8) + (AllReturns[ReadCount + 5] << 16) + (AllReturns[ReadCount + 4] << 24);
                                    // Same layout as Status[3], one word further on: byte +11 is
                                    // the lowest and byte +8 the highest.
                                    Status[4] = AllReturns[ReadCount + 11] + (AllReturns[ReadCount + 10] << 8) + (AllReturns[ReadCount + 9] << 16) + (AllReturns[ReadCount + 8] << 24);
                                    // Carrying the device index in the array lets the caller tell
                                    // which device the values belong to.
                                    Status[5] = deviceIdx;

                                    // Only Status[0] to Status[2] are compared. A change in
                                    // position alone, in Status[3] or [4], stores nothing and
                                    // writes no location. A device whose ReturnMessage is still
                                    // null always counts as changed.
                                    if (IsEquals(devinfo.ReturnMessage, Status, 3))
                                        break;
                                    else
                                    {
                                        //此处需要对设备位置做一个修改
                                        devinfo.ReturnMessage = Status;
                                        // The stored device message is updated before the location
                                        // row, and both happen only when the first three values
                                        // changed.
                                        BaseDeviceService.SetDeviceMessage(devinfo);
                                        // The current location is written as "pick,put". For
                                        // example, Status[3] 258 and Status[4] 1024 store
                                        // "258,1024" for that f_deviceindex.
                                        DbHelperSQL.Query("update t_base_device set f_currentlocation='" + Status[3].ToString() + "," + Status[4].ToString() + "' where f_deviceindex=" + deviceIdx.ToString());//修改设备当前位置
                                        
                                        string ext = "";
                                        // Each of the six values is prefixed with "**". For
                                        // example, 1, 0, 1000, 258, 0, 12001 becomes
                                        // "**1**0**1000**258**0**12001".
                                        for (int x = 0; x <= 5; x++)//状态过程
                                        {
                                            ext = ext + "**" + Status[x];
                                        }
                                        CCarryConvert.WriteDarkCasket("OPCClient", "CGetDeviceState", deviceIdx.ToString(), ext);
                                        break;
                                    }
                                case "2"://圆讯梭车

                                    // Same first three fields as kind 1, but there are no position
                                    // words: Status[3] and Status[4] stay 0, and no location row
                                    // is updated.
                                    Status[0] = AllReturns[ReadCount];
                                    Status[1] = AllReturns[ReadCount + 1];
                                    Status[2] = (AllReturns[ReadCount + 2] << 8) + AllReturns[ReadCount + 3];
                                    Status[3] = 0;
                                    Status[4] = 0; 
                                    Status[5] = deviceIdx;

                                    if (IsEquals(devinfo.ReturnMessage, Status, 3))
                                        break;
                                    else
                                    {
                                        
                                        devinfo.ReturnMessage = Status;
                                        BaseDeviceService.SetDeviceMessage(devinfo);
                                        string ext = "";
                                        for (int x = 0; x <= 5; x++)//状态过程
                                        {
                                            ext = ext + "**" + Status[x];
                                        }
                                        CCarryConvert.WriteDarkCasket("OPCClient", "CGetDeviceState", deviceIdx.ToString(), ext);
                                        break;
                                    }
                                case "34"://圆讯梭车(梭车显示道)

                                    // Uses the same layout and change handling as kind 2.
                                    Status[0] = AllReturns[ReadCount];
                                    Status[1] = AllReturns[ReadCount + 1];
                                    Status[2] = (AllReturns[ReadCount + 2] << 8) + AllReturns[ReadCount + 3];
                                    Status[3] = 0;
                                    Status[4] = 0;
                                    Status[5] = deviceIdx;

                                    if (IsEquals(devinfo.ReturnMessage, Status, 3))
                                        break;
                                    else
                                    {
                                        devinfo.ReturnMessage = Status;
                                        BaseDeviceService.SetDeviceMessage(devinfo);
                                        string ext = "";
                                        for (int x = 0; x <= 5; x++)//状态过程
                                        {
                                            ext = ext + "**" + Status[x];
                                        }
                                        CCarryConvert.WriteDarkCasket("OPCClient", "CGetDeviceState", deviceIdx.ToString(), ext);
                                        break;
                                    }
                                case "5"://提升

                                    // Only the two leading bytes are read, so Status[2] is always
                                    // 0 and the change check compares just those two bytes.
                                    Status[0] = AllReturns[ReadCount];
                                    Status[1] = AllReturns[ReadCount + 1];
                                    Status[2] = 0;
                                    Status[3] = 0;
                                    Status[4] = 0;
                                    Status[5] = deviceIdx;

                                    if (IsEquals(devinfo.ReturnMessage, Status, 3))
                                        break;
                                    else
                                    {
                                        devinfo.ReturnMessage = Status;
                                        BaseDeviceService.SetDeviceMessage(devinfo);
                                        string ext = "";
                                        for (int x = 0; x <= 5; x++)//状态过程
                                        {
                                            ext = ext + "**" + Status[x];
                                        }
                                        CCarryConvert.WriteDarkCasket("OPCClient", "CGetDeviceState", deviceIdx.ToString(), ext);
                                        break;
                                    }
                                case "32"://码垛

                                    // Status[3] is the single byte at +4, not a four-byte value as
                                    // in kind 1.
                                    Status[0] = AllReturns[ReadCount];
                                    Status[1] = AllReturns[ReadCount + 1];
                                    Status[2] = (AllReturns[ReadCount + 2] << 8) + AllReturns[ReadCount + 3];
                                    Status[3] = AllReturns[ReadCount + 4];
                                    Status[4] = 0;
                                    Status[5] = deviceIdx;

                                    if (IsEquals(devinfo.ReturnMessage, Status, 3))
                                        break;
                                    else
                                    {
                                        devinfo.ReturnMessage = Status;
                                        BaseDeviceService.SetDeviceMessage(devinfo);
                                        string ext = "";
                                        for (int x = 0; x <= 5; x++)//状态过程
                                        {
                                            ext = ext + "**" + Status[x];
                                        }
                                        CCarryConvert.WriteDarkCasket("OPCClient", "CGetDeviceState", deviceIdx.ToString(), ext);
                                        break;
                                    }
                                case "33"://堆垛机
                                    // Byte +4 is skipped here: Status[3] comes from byte +5 and
                                    // Status[4] is the word in bytes +6 and +7, high byte first.
                                    Status[0] = AllReturns[ReadCount];
                                    Status[1] = AllReturns[ReadCount + 1];
                                    Status[2] = (AllReturns[ReadCount + 2] << 8) + AllReturns[ReadCount + 3];
                                    Status[3] = AllReturns[ReadCount + 5];
                                    Status[4] = (AllReturns[ReadCount + 6] << 8) + AllReturns[ReadCount + 7];
                                    Status[5] = deviceIdx;

                                    if (IsEquals(devinfo.ReturnMessage, Status, 3))
                                        break;
                                    else
                                    {
                                        devinfo.ReturnMessage = Status;
                                        BaseDeviceService.SetDeviceMessage(devinfo);
                                        string ext = "";
                                        for (int x = 0; x <= 5; x++)//状态过程
                                        {
                                            ext = ext + "**" + Status[x];
                                        }
                                        CCarryConvert.WriteDarkCasket("OPCClient", "CGetDeviceState", deviceIdx.ToString(), ext);
                                        break;
                                    }
                                default:
                                    break;
                            }
                            #endregion
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
                // Reached for every listed kind and for default, so a recognised device with an
                // unchanged state still returns its freshly decoded values.
                return Status;

            }
            catch (Exception err)
            {
                if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf("CStaticClass取得指定设备状态时：" + err.Message) < 0)
                {
                    FrmControlMonitor.FormInstance.FlashPanit("tsStatus", "CStaticClass取得指定设备状态时：" + err.Message, true);
                }
                return null;
            }
            finally
            {
                // The finally block runs after the return value is chosen, so clearing the local
                // variables does not change the array handed back to the caller.
                Status = null;
                ReadApp = null;
                ReadString = null;
            }
        }
        #endregion

        #region 数组的比较方法
        /// <summary>
        /// Compares the first arraylength elements of two arrays of the same type and the same
        /// first-dimension length. A null on either side returns false, so a device with no stored
        /// message always counts as changed. arraylength must not exceed the array length, or
        /// GetValue throws here.
        /// </summary>
        public static bool IsEquals(System.Array array1, System.Array array2,int arraylength)
        {
            if (array1 == null || array2 == null) return false;
            else if (array1.GetType() != array2.GetType())
            {
                return false;
            }
            else if (array1.GetLength(0) != array2.GetLength(0))
            {
                return false;
            }
            else
            {
                for (int i = 0; i < arraylength; i++) //因为比较PLC返回数组，其中下角标为3的是抓取货物的位置，可能有变化，这里不做比较
                {
                    System.ValueType tempArray1 = (System.ValueType)array1.GetValue(i);
                    System.ValueType tempArray2 = (System.ValueType)array2.GetValue(i);
                    // Each element is boxed and compared by value. For example, {1,0,1000,258} and
                    // {1,0,1000,300} with arraylength 3 are equal.
                    if (!tempArray1.Equals(tempArray2))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        #endregion


    }
}
