/*
 * Entry row adding twelve fields to ClsXt_BillSub_Model; HStatusID_Old and HStatusID_New hold both
 * ids, and HQtyMust is a double beside the long HQty.
 */
using System;

namespace Model
{
    /// <summary>
    /// 设备状态变更单表体
    /// </summary>
    public class ClsSb_EquipStatusChangeBillSub : ClsXt_BillSub_Model
    {
        public double HRelationQty;
        public double HRelationMoney;
        public string HCloseMan;
        public bool HCloseType;
        public DateTime HEntryCloseDate;
        public string HBillNo_bak;
        public long HEquipID;
        public long HUnitID;
        public double HQtyMust;
        public long HQty;
        public long HStatusID_Old;
        public long HStatusID_New;
    }
}
