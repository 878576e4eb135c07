/*
 * Stand-alone record of fourteen fields; HMinQty and HBagQty are doubles, HBeginDate and HEndDate
 * are DateTime, and HMakeDate and HCheckDate stay strings.
 */
using System;

namespace Model
{
    /// <summary>
    /// 供应商对应物料资料实体
    /// </summary>
    public class ClsGy_SupMaterial_Model
    {
        public long HMaterID;
        public long HPackTypeID;
        public long HSupID;
        public double HMinQty;
        public double HBagQty;
        public DateTime HBeginDate;
        public DateTime HEndDate;
        public bool HUsed;
        public string HRemark;
        public string HMaker;
        public string HMakeDate;
        public long HUnitID;
        public string HChecker;
        public string HCheckDate;
    }
}
