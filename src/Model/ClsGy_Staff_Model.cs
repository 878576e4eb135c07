/*
 * Extends ClsGy_Base_Model with eight fields; HSTAFFNUMBER is a separate field from the inherited
 * HNumber.
 */
namespace Model
{
    /// <summary>
    /// 员工设置实体
    /// </summary>
    public class ClsGy_Staff_Model : ClsGy_Base_Model
    {
        public long HCREATEORGID;
        public long HDEPTID;
        public long HFIRSTCARDID;
        public long HPERSONID;
        public long HPOSTID;
        public string HSTAFFNUMBER;
        public long HUSEORGID;
        public string HUseFlag;
    }
}
