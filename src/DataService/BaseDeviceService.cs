/*
 * Keeps in memory the devices of T_Base_Device and the error catalogue of T_Base_Device_Error,
 * each loaded by its own Add method. Each loader fills a new dictionary and only then replaces the
 * field, so a reader sees either the old set or the full new one. Device lookups return the stored
 * MDevice, so a change made to it is seen by every other reader. SetDeviceInfo and its two aliases
 * store an object under its DeviceIndex. GetErrorInfo never returns null.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using GARVOZA.DBUtility;
using GARVOZA.Model;

namespace GARVOZA.DataService
{
    /// <summary>
    /// The device cache (T_Base_Device with the live PLC state) and the device error catalogue
    /// (T_Base_Device_Error), loaded at start-up. GetDeviceInfo hands out the cached object itself.
    /// </summary>
    public static class BaseDeviceService
    {
        /// <summary>
        /// A ConcurrentDictionary lets timer threads store single devices while others read;
        /// AddDeviceInfo replaces it whole.
        /// </summary>
        private static ConcurrentDictionary<int, MDevice> _deviceInfo = new ConcurrentDictionary<int, MDevice>();
        private static Dictionary<int, MError> _errors = new Dictionary<int, MError>();

        /// <summary>The cached devices; Values is a snapshot, so SetDeviceInfo may run inside a loop over it.</summary>
        public static ConcurrentDictionary<int, MDevice> DeviceInfo
        {
            get { return _deviceInfo; }
        }

        public static void AddDeviceInfo()
        {
            ConcurrentDictionary<int, MDevice> devices = new ConcurrentDictionary<int, MDevice>();
            foreach (DataRow dr in DbHelperSQL.Query("select * from T_Base_Device").Tables[0].Rows)
            {
                // Nullable number columns read through Number as -1 and nullable text through Text
                // as null. F_DBWGetLength reads as 0, and HaveGoods is true only for 1.
                // F_DeviceIndex and F_DeviceKindIndex have no null check, so a null there throws
                // and ends the load.
                MDevice dev = new MDevice
                {
                    DeviceIndex = Convert.ToInt32(dr["F_DeviceIndex"]),
                    DeviceKind = Convert.ToInt32(dr["F_DeviceKindIndex"]),
                    DeviceName = Text(dr["F_DeviceName"]),
                    CommType = Text(dr["F_CommType"]),
                    Dbw1Address = Number(dr["F_DBW1Address"]),
                    Dbw2Address = Number(dr["F_DBW2Address"]),
                    Dbw2Getlength = dr["F_DBWGetLength"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["F_DBWGetLength"]),
                    SplitByte = Number(dr["F_SplitByte"]),
                    BindingDevice = Text(dr["F_BindingDevice"]),
                    BindingDeviceOut = Text(dr["F_BindingDeviceOut"]),
                    BeDetected = Text(dr["F_BeDetected"]),
                    SendOutDetect = Text(dr["F_SendOutDetect"]),
                    DoubleFork = Text(dr["F_DoubleFork"]),
                    IfCorrelDoubleFork = Text(dr["F_IfCorrelDoubleFork"]),
                    UseCommonDB = Text(dr["F_UseCommonDB"]),
                    OnlyDetectIO = Text(dr["F_OnlyDetectIO"]),
                    ErrorCode = Number(dr["F_ErrorCode"]),
                    HaveGoods = Number(dr["F_HaveGoods"]) == 1
                };
                // A repeated F_DeviceIndex keeps the last row read.
                devices[dev.DeviceIndex] = dev;
            }
            // Set only after every row is read, so a load that throws leaves the previous cache in
            // place.
            _deviceInfo = devices;
        }

        public static void AddDeviceErrors()
        {
            Dictionary<int, MError> errors = new Dictionary<int, MError>();
            foreach (DataRow dr in DbHelperSQL.Query("select F_DeviceKindIndex,F_ErrorCode,F_ErrorIndex,F_ErrorName from T_Base_Device_Error").Tables[0].Rows)
            {
                // The key is the kind and the code written one after the other: kind 2, code 31 gives 231.
                errors[Convert.ToInt32(dr["F_DeviceKindIndex"].ToString() + dr["F_ErrorCode"].ToString())] =
                    new MError { ErrorIndex = Convert.ToInt32(dr["F_ErrorIndex"]), ErrorName = dr["F_ErrorName"].ToString() };
            }
            _errors = errors;
        }

        public static MDevice GetDeviceInfo(int deviceIndex)
        {
            MDevice dev;
            // Gives null for an unknown index, so callers check before use.
            return _deviceInfo.TryGetValue(deviceIndex, out dev) ? dev : null;
        }

        /// <summary>The device's kind, -1 for an unknown device.</summary>
        public static int GetDeviceKindIdx(int deviceIndex)
        {
            MDevice dev = GetDeviceInfo(deviceIndex);
            return dev == null ? -1 : dev.DeviceKind;
        }

        /// <summary>The catalogue entry of a kind-and-code key; an unknown key gives ErrorIndex 0.</summary>
        public static MError GetErrorInfo(int errorKey)
        {
            MError err;
            // An unknown key gets a new entry named 未知故障 plus the key, e.g. 231 gives 未知故障231, and
            // the catalogue is not changed.
            return _errors.TryGetValue(errorKey, out err) ? err : new MError { ErrorIndex = 0, ErrorName = "未知故障" + errorKey };
        }

        public static void SetDeviceInfo(MDevice device)
        {
            _deviceInfo[device.DeviceIndex] = device;
        }

        public static void SetDeviceMessage(MDevice device)
        {
            // Stores the whole object, as SetDeviceInfo does; no single field is written.
            SetDeviceInfo(device);
        }

        public static void SetDeviceLastRunState(MDevice device)
        {
            SetDeviceInfo(device);
        }

        private static string Text(object value)
        {
            return value == DBNull.Value ? null : value.ToString();
        }

        private static int Number(object value)
        {
            // For example, a null F_ErrorCode reads as -1.
            return value == DBNull.Value ? -1 : Convert.ToInt32(value);
        }
    }
}
