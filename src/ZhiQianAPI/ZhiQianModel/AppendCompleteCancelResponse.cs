namespace GARVOZA.ZhiQianAPI.ZhiQianModel
{
    /// <summary>Reply to an append or complete call; code "0" = success.</summary>
    public class AppendCompleteCancelResponse
    {
        public string code { get; set; }
        public string msg { get; set; }
    }
}
