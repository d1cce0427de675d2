/*
 * Plain holder for one device's configuration columns and run-time state, with no logic of its
 * own. In the shown code, CommModeCreate reads CommType and COPCClient.WriteCommand reads
 * Dbw1Address. The signal-block read takes Dbw2Address and Dbw2Getlength from the device in
 * CStaticClass.devinfo28.
 */
namespace GARVOZA.Model
{
    /// <summary>One T_Base_Device row with the live state that the PLC parse pass writes into it.</summary>
    public class MDevice
    {
        public int DeviceIndex { get; set; }
        public int DeviceKind { get; set; }
        public string DeviceName { get; set; }
        /// <summary>
        /// CommModeCreate accepts only the exact value "OPCClient". Any other value, null included,
        /// makes it throw NotSupportedException.
        /// </summary>
        public string CommType { get; set; }
        /// <summary>
        /// Start byte of the 18-byte command block that COPCClient.WriteCommand writes into DB1.
        /// </summary>
        public int Dbw1Address { get; set; }
        public int Dbw2Address { get; set; }
        /// <summary>
        /// Convert.ToInt32 turns this into the byte count, rounding half to even (40.5 gives 40).
        /// The DB2 reply must then hold exactly that many bytes.
        /// </summary>
        public decimal Dbw2Getlength { get; set; }
        public int SplitByte { get; set; }
        public string BindingDevice { get; set; }
        public string BindingDeviceOut { get; set; }
        public string BeDetected { get; set; }
        public string SendOutDetect { get; set; }
        public string DoubleFork { get; set; }
        public string IfCorrelDoubleFork { get; set; }
        public string UseCommonDB { get; set; }
        public string OnlyDetectIO { get; set; }

        public int ErrorCode { get; set; }
        public int RunState { get; set; }
        public int LastRunState { get; set; }
        public int TaskNo { get; set; }
        public int XCoor { get; set; }
        public int YCoor { get; set; }
        public int CurrentLocation { get; set; }
        public int PLCAskNo { get; set; }
        public int DeviceVisual { get; set; }
        public bool HaveGoods { get; set; }
        public string ArrowLocation { get; set; }
        public string Barcode { get; set; }
        public int[] ReturnMessage { get; set; }
        public int SplitByte_0 { get; set; }
        public int SplitByte_1 { get; set; }
        public int SplitByte_2 { get; set; }
        public int SplitByte_3 { get; set; }
        public int SplitByte_4 { get; set; }
        public int SplitByte_5 { get; set; }
        public int SplitByte_6 { get; set; }
        public int SplitByte_7 { get; set; }
    }
}
