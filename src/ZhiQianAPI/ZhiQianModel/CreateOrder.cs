using System.Collections.Generic;

namespace GARVOZA.ZhiQianAPI.ZhiQianModel
{
    /// <summary>Request that opens a robot order; appendflag true = more boxes will be appended.</summary>
    public class CreateOrder
    {
        public int zoneid { get; set; }
        public int poolid { get; set; }
        public string orderno { get; set; }
        public bool appendflag { get; set; }
        public List<BoxList> boxlist { get; set; }
    }
}
