/*
 * Stand-alone holder of five fields for one value; HSEQ orders it, with a double, a second double
 * and a text form of the value.
 */
namespace Model
{
    /// <summary>
    /// 首件检验单检验值
    /// </summary>
    public class ClsQC_FirstPieceCheckBillSub_ValueGrid
    {
        public string HInSpectResult;
        public long HSEQ;
        public double HInSpectValue;
        public double HInSpectValueB;
        public string HInSpectValueT;
    }
}
