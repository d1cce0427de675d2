using System.Collections.Generic;

namespace GARVOZA.ZhiQianAPI.ZhiQianModel
{
    /// <summary>Request that appends boxes to the open robot order taskid.</summary>
    public class AppendOrder
    {
        public int taskid { get; set; }
        public List<BoxList> boxlist { get; set; }
    }
}
