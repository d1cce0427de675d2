namespace GARVOZA.ZhiQianAPI.ZhiQianModel
{
    /// <summary>One box of a robot order: from src to dst; rgsTaskId is T_Manage_Task.FID.</summary>
    public class BoxList
    {
        public string src { get; set; }
        public string dst { get; set; }
        public string box { get; set; }
        public int rgsTaskId { get; set; }
    }
}
