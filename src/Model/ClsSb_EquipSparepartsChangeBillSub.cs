/*
 * Entry row adding thirteen fields to ClsXt_BillSub_Model; HMaterID_Old and HMaterID_New keep the
 * two ids of a change side by side.
 */
using System;

namespace Model
{
    /// <summary>
    /// 设备备品备件变更单表体
    /// </summary>
    public class ClsSb_EquipSparepartsChangeBillSub : ClsXt_BillSub_Model
    {
        public double HRelationQty;
        public double HRelationMoney;
        public string HCloseMan;
        public bool HCloseType;
        public DateTime HEntryCloseDate;
        public string HBillNo_bak;
        public long HMaterID_Old;
        public long HMaterID_New;
        public long HQty;
        public string HPartAddr;
        public long HSNFlag;
        public DateTime HBeginDate;
        public DateTime HEndDate;
    }
}
