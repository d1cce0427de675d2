using System.Collections.Generic;

namespace GARVOZA.WCS
{
    /// <summary>State that CControl keeps between timer passes.</summary>
    public static class CControl_Model
    {
        /// <summary>FIDs of the last inventory (盘点) order sent to the robot system.</summary>
        public static List<string> lastBatchFids = new List<string>();
    }
}
