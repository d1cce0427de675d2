namespace GARVOZA.OPCClient
{
    /// <summary>Sends commands to a device (writes its DB1 area) and single PLC items.</summary>
    public interface ISendDeviceOrder
    {
        /// <summary>Last communication error; empty after a successful call.</summary>
        string CommLayerError { get; }

        /// <summary>Stacker form: six parameters.</summary>
        bool SendDeviceOrder(int messageIndex, int monitorIndex, int order, int deviceIndex, int p1, int p2, int p3, int p4, int p5, int p6);

        /// <summary>Conveyor form: one parameter.</summary>
        bool SendDeviceOrder(int messageIndex, int monitorIndex, int order, int deviceIndex, int numParam4);

        /// <summary>AGV form: the pick-up location number.</summary>
        bool SendDeviceOrder(int messageIndex, int monitorIndex, int order, int deviceIndex, string pickUpLocation);

        /// <summary>Writes items such as "DB2,byte120"; each value is one byte.</summary>
        bool WriteDBData(string[] itemNames, string[] itemValues);
    }
}
