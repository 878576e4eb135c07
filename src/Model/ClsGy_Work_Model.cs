/*
 * Extends ClsGy_Base_Model with four fields, one of them HWORKCENTERID.
 */
namespace Model
{
    /// <summary>
    /// 作业设置实体
    /// </summary>
    public class ClsGy_Work_Model : ClsGy_Base_Model
    {
        public long HCREATEORGID;
        public long HUSEORGID;
        public string HUseFlag;
        public long HWORKCENTERID;
    }
}
