/*
 * Stand-alone record with eleven fields: HBeginDate and HEndDate are DateTime values, while
 * HMakeDate and HCheckDate are kept as strings.
 */
using System;

namespace Model
{
    /// <summary>
    /// 模具对应产品资料实体
    /// </summary>
    public class ClsGy_MateMould_Model
    {
        public long HMaterID;
        public long HRelationID;
        public long HUnitID;
        public DateTime HBeginDate;
        public DateTime HEndDate;
        public bool HUsed;
        public string HRemark;
        public string HMaker;
        public string HMakeDate;
        public string HChecker;
        public string HCheckDate;
    }
}
