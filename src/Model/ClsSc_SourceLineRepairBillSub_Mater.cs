/*
 * Entry row adding HBarCode, HMaterID and HUnitID to ClsXt_BillSub_Model.
 */
namespace Model
{
    /// <summary>
    /// 产线返修记录单物料明细
    /// </summary>
    public class ClsSc_SourceLineRepairBillSub_Mater : ClsXt_BillSub_Model
    {
        public string HBarCode;
        public long HMaterID;
        public long HUnitID;
    }
}
