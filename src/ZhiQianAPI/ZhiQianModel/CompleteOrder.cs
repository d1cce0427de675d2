namespace GARVOZA.ZhiQianAPI.ZhiQianModel
{
    /// <summary>Request that closes the robot order taskid (no more appends).</summary>
    public class CompleteOrder
    {
        public int taskid { get; set; }
    }
}
