namespace GARVOZA.MdsAPI
{
    /// <summary>Replays a queued WMS call (t_task_list METHOD_NAME / XMLIN).</summary>
    public class HouseBase : Base
    {
        /// <summary>Posts xmlIn to the WMS method methodName; true when RESULT_FLAG is 1, result is the raw reply.</summary>
        public bool InvokeHouse(string methodName, string xmlIn, out string result)
        {
            return Post(methodName, xmlIn, out result);
        }
    }
}
