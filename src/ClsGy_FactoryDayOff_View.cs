/*
 * Loads factory day-off settings from Gy_FactoryDayOff. The constructor fills the inherited view
 * settings: the web view name, a list query, and the select, where and order parts of a drop-down
 * query. GetInfoByID and GetInfoByNumber each run a SELECT and pass a non-empty result to GetInfo,
 * which copies the first row into a new omodel.
 */
using System;
using System.Data;
using SQLHelper;
using Model;
using DBUtility;
using Pub_Class;
namespace DAL
{
	public class ClsGy_FactoryDayOff_View : DBUtility.ClsGy_Base_View
	{
		public ClsGy_FactoryDayOff_Model omodel=new ClsGy_FactoryDayOff_Model();
		ClsCN oCn = new ClsCN();

		public ClsGy_FactoryDayOff_View()
			{
				 ViewNameForWeb="h_v_Gy_FactoryDayOff_ForWeb";
			   	MvarReportTitle="厂休设置";
				MvarItemKey="Gy_FactoryDayOff";
                // Lists only active rows; the Chinese aliases become the column headings of the
                // result.
                SQLName="Select HItemID,HFactoryDayOffDate 厂休日期,HNoFactoryDayOffDate 非厂休日期 from Gy_FactoryDayOff where HStopflag=0 Order by HItemID ";
                // Caps the drop-down at 30 rows; its filter and sort come from the two fields set
                // next.
                SQLNameForDown = " Select top 30 HItemID,HFactoryDayOffDate 厂休日期,HNoFactoryDayOffDate 非厂休日期 from Gy_FactoryDayOff ";
				SQLOrderForDown="  Order by HNumber ";
				SQLWhereForDown="  where HStopflag=0  ";
			}
		 #region IDisposable 成员

		public void Dispose()
		{
			System.GC.SuppressFinalize(this);
            
		}


		#endregion
		private static string SqlText(object sValue)
		{
			return Convert.ToString(sValue).Replace("'", "''");
		}
		public override bool GetInfoByID(long sItemID)
		{
			try
			{
				// The id is sent as a quoted literal, so the server converts it before comparing
				// it with HItemID; when no row matches, the method returns false and omodel is
				// left unchanged.
				DataSet DS= oCn.RunProcReturn("Select * from " + MvarItemKey +" Where HItemID='"+sItemID.ToString()+"'",MvarItemKey,ref Pub_Class.ClsPub.sExeReturnInfo);
				if (DS.Tables[0].Rows.Count==0) return false;
				return GetInfo(DS);
			}
			catch (System.Exception e)
			{
				throw e;
			}
		}
    public override bool GetInfoByNumber(string sNumber)
    {
        try
        {
            DataSet DS = oCn.RunProcReturn("Select * from " + MvarItemKey + " Where HNumber='"+SqlText(sNumber)+"'", MvarItemKey, ref Pub_Class.ClsPub.sExeReturnInfo);
            if (DS.Tables[0].Rows.Count == 0) return false;
            return GetInfo(DS);
        }
        catch (System.Exception e)
        {
            throw e;
        }
    }

		public override bool GetInfo(DataSet DS)
		{
			try
			{
				// A fresh model on each call keeps values from an earlier lookup from carrying
				// over; a DBNull date makes Convert.ToDateTime throw.
				omodel=new ClsGy_FactoryDayOff_Model();
				omodel.HItemID =Convert.ToInt64(DS.Tables[0].Rows[0]["HItemID"]);
				omodel.HFactoryDayOffDate= Convert.ToDateTime(DS.Tables[0].Rows[0]["HFactoryDayOffDate"]);
				omodel.HNoFactoryDayOffDate= Convert.ToDateTime(DS.Tables[0].Rows[0]["HNoFactoryDayOffDate"]);
				return true;
			}
			catch (Exception e)
			{
				throw e;
			}
		}
	}
}
