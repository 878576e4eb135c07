/*
 * Stand-alone holder of three fields, not derived from ClsGy_Base_Model.
 */
namespace Model
{
    /// <summary>
    /// 税组合设置实体
    /// </summary>
    public class ClsGy_TaxMIXSub_Model
    {
        public string HTAXBENCHMARK;
        public long FTAXRATEID;
        public string FTAXBENCHMARKCORRVALUE;
    }
}
