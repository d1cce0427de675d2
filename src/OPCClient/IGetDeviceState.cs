namespace GARVOZA.OPCClient
{
    /// <summary>Reads the PLC signal block.</summary>
    public interface IGetDeviceState
    {
        /// <summary>Last communication error; empty after a successful call.</summary>
        string CommLayerError { get; }

        /// <summary>The DB2 signal block, one int per byte; null when the read failed.</summary>
        int[] GetDeviceState(int deviceIndex);
    }
}
