namespace GARVOZA.ZhiQianAPI.ZhiQianModel
{
    /// <summary>Reply to a create call; code "0" = success.</summary>
    public class CreateOrderResponse
    {
        public string code { get; set; }
        public CreateOrderResult result { get; set; }
    }
}
