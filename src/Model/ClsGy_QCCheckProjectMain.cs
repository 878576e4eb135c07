/*
 * Stand-alone header of three fields: HInterID, HBillNo and HName.
 */
namespace Model
{
    /// <summary>
    /// 检验方案表头
    /// </summary>
    public class ClsGy_QCCheckProjectMain
    {
        public long HInterID;
        public string HBillNo;
        public string HName;
    }
}
