/*
 * Stand-alone record of twelve fields with HMaterID and HProcID as long ids, and HStdWorkTimes,
 * HUpperlimit and HLowerlimit as doubles; HMakeDate is a string.
 */
namespace Model
{
    /// <summary>
    /// 标准工时资料实体
    /// </summary>
    public class ClsGy_StdWorkTimes_Model
    {
        public long HMaterID;
        public long HProcID;
        public double HStdWorkTimes;
        public double HUpperlimit;
        public double HLowerlimit;
        public bool HStopflag;
        public string HMaker;
        public string HMakeDate;
        public string HRemark;
        public long HUSEORGID;
        public double HStdPiece;
        public double HStdPric;
    }
}
