namespace GARVOZA.MdsAPI.WMS
{
    /// <summary>上报设备异常: a device fault or a failed WMS call.</summary>
    public class uploadWhExceptionInfo : Base
    {
        public bool Notify(string deviceCode, string deviceName, string errorText, string time, out string response)
        {
            return Post("uploadWhExceptionInfo", Request("DEVICE_CODE", deviceCode, "DEVICE_NAME", deviceName,
                "ERROR_TEXT", errorText, "TIME", time), out response);
        }
    }
}
