namespace GARVOZA.Model
{
    /// <summary>One entry of the device error catalogue; ErrorIndex 0 is an unknown error.</summary>
    public class MError
    {
        public int ErrorIndex { get; set; }
        public string ErrorName { get; set; }
    }
}
