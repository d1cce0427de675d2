/*
 * Looks up the device row and returns a new COPCClient when its CommType is "OPCClient". Both
 * factory methods share this path, so an unknown device gives ArgumentException and any other
 * CommType gives NotSupportedException before the caller gets an interface.
 */
using System;
using GARVOZA.DataService;
using GARVOZA.Model;

namespace GARVOZA.OPCClient
{
    /// <summary>Picks the communication class by the device's CommType. The objects are small; the connection is shared.</summary>
    public static class CommModeCreate
    {
        public static ISendDeviceOrder CreateSendDeviceOrder(int deviceIndex)
        {
            return Create(deviceIndex);
        }

        public static IGetDeviceState CreateGetDeviceState(int deviceIndex)
        {
            return Create(deviceIndex);
        }

        private static COPCClient Create(int deviceIndex)
        {
            MDevice device = BaseDeviceService.GetDeviceInfo(deviceIndex);
            if (device == null)
            {
                throw new ArgumentException("设备" + deviceIndex + "不存在");
            }
            // The match is exact and case-sensitive, so "opcclient" is rejected.
            switch (device.CommType)
            {
                case "OPCClient":
                    return new COPCClient();
                default:
                    throw new NotSupportedException("设备" + deviceIndex + "的通讯方式" + device.CommType + "不支持");
            }
        }
    }
}
