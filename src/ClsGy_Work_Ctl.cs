/*
 * Maintains job records in Gy_Work, each linked to a parent row by HParentID and carrying a
 * work-center id. AddNew and ModifyByID read the public oModel. Each writes the record and clears
 * the parent's HEndflag inside one transaction on the instance's ClsCN, rolling back and
 * rethrowing on failure. Unlike the similar tables, these statements store HWORKCENTERID and write
 * no creator or modifier audit columns.
 */
using System;
using System.Data;
using SQLHelper;
using Model;
using DBUtility;
using Pub_Class;
namespace DAL
{
	public class ClsGy_Work_Ctl : DBUtility.ClsGy_Base_Ctl
	{
		/// <summary>
		/// Connection whose transaction spans both statements of each write method.
		/// </summary>
		ClsCN oCn = new ClsCN();
		public string HOldNumber;		
    /// <summary>
    /// Holds the record values, including HWORKCENTERID, that callers set before saving.
    /// </summary>
    public Model.ClsGy_Work_Model oModel=new Model.ClsGy_Work_Model();

		public ClsGy_Work_Ctl()
			{
				MvarItemKey="Gy_Work";
				MvarReportTitle="作业设置";
				oModel=new Model.ClsGy_Work_Model();
			}
		/// <summary>
		/// Doubles single quotes in text values so they stay within their SQL string literal.
		/// </summary>
		private static string SqlText(object sValue)
		{
			return Convert.ToString(sValue).Replace("'", "''");
		}
      public override bool AddNew()
      {
          try
          {
              oCn.BeginTran();

              // Thirteen columns written in order: text fields quoted through SqlText, then parent
              // id, level, flags as 1/0, org ids and work-center id as plain numbers.
              oCn.RunProc("Insert into " + MvarItemKey + "  (HNumber,HName,HHelpCode,HShortNumber,HParentID,HLevel,HEndFlag,HStopflag,HRemark,HUseFlag,HUSEORGID,HCREATEORGID,HWORKCENTERID)  Values('" + SqlText(oModel.HNumber) + "','" + SqlText(oModel.HName) + "','" + SqlText(oModel.HHelpCode) + "','" + SqlText(oModel.HShortNumber) + "'," + oModel.HParentID.ToString()+ "," + oModel.HLevel.ToString() + "," + Convert.ToString(oModel.HEndFlag?1:0) + "," + Convert.ToString(oModel.HStopflag?1:0) + ",'" + SqlText(oModel.HRemark) + "','" + SqlText(oModel.HUseFlag) + "'," + oModel.HUSEORGID.ToString() + "," + oModel.HCREATEORGID.ToString() +","+ oModel.HWORKCENTERID.ToString()+ ")", ref ClsPub.sExeReturnInfo);
              // Clears the parent's HEndflag in the same transaction as the insert.
              oCn.RunProc("Update " + MvarItemKey + " set HEndflag=0 where HItemID=" + oModel.HParentID.ToString(), ref ClsPub.sExeReturnInfo);
		       oCn.Commit();
             return true;
          }
          catch (System.Exception e)
		        {
                     // Rolls back both statements before rethrowing.
                     oCn.RollBack();
		        		throw e;				
		        }

      }
      /// <summary>
      /// Opens the transaction on oCn before the update; HUseFlag and the org ids are not changed
      /// by this method.
      /// </summary>
      public override bool ModifyByID(long sItemID)		{			try			{				    oCn.BeginTran();

					// Updates row sItemID, including its work center; no modify-time or modifier
					// column is set.
					oCn.RunProc("Update " + MvarItemKey +" set  HNumber='" + SqlText(oModel.HNumber) + "',HName='" + SqlText(oModel.HName) + 
						"',HShortNumber='" + SqlText(oModel.HShortNumber) +
                        "',HHelpCode='" + SqlText(oModel.HHelpCode) +
						"',HLevel=" + oModel.HLevel.ToString()+ 
						",HParentID=" + oModel.HParentID.ToString()+ 
						",HEndflag=" + Convert.ToString(oModel.HEndFlag?1:0) +
						",HStopflag=" + Convert.ToString(oModel.HStopflag?1:0) +
						",HRemark= '" + SqlText(oModel.HRemark) + "'"+
                        ",HWORKCENTERID="+ oModel.HWORKCENTERID.ToString() +
                        " Where HItemID=" + sItemID.ToString(),ref ClsPub.sExeReturnInfo);
					// Only the parent in the model is updated; then both writes are committed, or
					// on failure rolled back and the exception rethrown.
					oCn.RunProc("Update " + MvarItemKey + " set HEndflag=0 where HItemID=" + oModel.HParentID.ToString(),ref ClsPub.sExeReturnInfo);					oCn.Commit();					return true;				}				catch (System.Exception e)				{					oCn.RollBack();					throw e;								}

		}
		public override bool HavParentCode(string sCode,long sItemID)
		{
			try
			{
				// Ignores stopped rows and row sItemID itself when checking whether sCode is
				// already used.
				DataSet DS=oCn.RunProcReturn("Select * from " + MvarItemKey + " Where HStopflag=0 and HNumber='" + SqlText(sCode) + "' and HItemID<>" + sItemID.ToString(), MvarItemKey,ref ClsPub.sExeReturnInfo);
				if (DS.Tables[0].Rows.Count==0)  return false;
				// The first matching row's id overwrites oModel.HItemID.
				oModel.HItemID =Convert.ToInt64(DS.Tables[0].Rows[0]["HItemID"]);
				return true;
			}
			catch (System.Exception e)
			{
				throw e;
			}

		}
	}
}
