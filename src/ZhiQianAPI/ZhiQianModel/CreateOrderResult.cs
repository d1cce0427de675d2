namespace GARVOZA.ZhiQianAPI.ZhiQianModel
{
    /// <summary>result of a create reply: the robot system's task id of the new order.</summary>
    public class CreateOrderResult
    {
        public int taskid { get; set; }
    }
}
