using GARVOZA.DBUtility;

namespace GARVOZA.DataService
{
    public class WarehouseService
    {
        /// <summary>The warehouse index (T_WareHouse.F_WarehouseIndex) of the one warehouse.</summary>
        public string GetWarehouseIndex()
        {
            return DbHelperSQL.GetSingle("SELECT F_WarehouseIndex FROM T_WareHouse").ToString();
        }
    }
}
