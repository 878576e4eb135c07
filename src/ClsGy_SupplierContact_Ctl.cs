/*
 * Saves supplier contact records to Gy_SupplierContact, where HParentID places each record under a
 * parent row. Values come from the public oModel. AddNew and ModifyByID each wrap two writes in
 * one transaction on the instance's ClsCN: the record itself, then HEndflag=0 on its parent. On
 * error the transaction is rolled back and the exception rethrown. HavParentCode tells whether an
 * active record other than the given id already uses a number.
 */
using System;
using System.Data;
using SQLHelper;
using Model;
using DBUtility;
using Pub_Class;
namespace DAL
{
	public class ClsGy_SupplierContact_Ctl : DBUtility.ClsGy_Base_Ctl
	{
		/// <summary>
		/// One connection object per instance; the transaction opened by a write method lives on
		/// it.
		/// </summary>
		ClsCN oCn = new ClsCN();
		public string HOldNumber;		
    /// <summary>
    /// Data source for AddNew and ModifyByID, and target for the id found by HavParentCode.
    /// </summary>
    public Model.ClsGy_SupplierContact_Model oModel=new Model.ClsGy_SupplierContact_Model();

		public ClsGy_SupplierContact_Ctl()
			{
				// Used as the table name in every statement except the literal insert in AddNew.
				MvarItemKey="Gy_SupplierContact";
				MvarReportTitle="供货方联系人";
				oModel=new Model.ClsGy_SupplierContact_Model();
			}
		/// <summary>
		/// Escapes quotes by doubling them, for text values placed inside '...'.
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

              // Values map by position to the column list; GETDATE() sets the creation time and
              // the other audit columns start empty.
              oCn.RunProc(string.Format(@"insert into Gy_SupplierContact(HNumber,HName ,HShortNumber  ,HParentID ,HLevel 
                                ,HEndFlag  ,HStopflag  ,HRemark ,HHelpCode ,HUseFlag
                                 ,HMakeTime ,HMakeEmp ,HCheckEmp ,HCheckTime ,HModifyEmp 
                                 ,HModifyTime ,HStopEmp ,HStopTime ,HUSEORGID,HCREATEORGID)
                                values('{0}','{1}','{2}',{3},{4}
                                ,{5},{6},'{7}','{8}','{9}'
                                ,GETDATE(),'{10}','','',''
                                ,'','','',{11},{12})"
                                , SqlText(oModel.HNumber), SqlText(oModel.HName), SqlText(oModel.HShortNumber),oModel.HParentID,oModel.HLevel,
                                oModel.HEndFlag?1:0,oModel.HStopflag?1:0,SqlText(oModel.HRemark),SqlText(oModel.HHelpCode),SqlText(oModel.HUseFlag)
                                ,SqlText(oModel.HMakeEmp),oModel.HUSEORGID,oModel.HCREATEORGID),ref ClsPub.sExeReturnInfo);

              // Done after the insert within one transaction, so both changes commit or fail
              // together.
              oCn.RunProc("Update " + MvarItemKey + " set HEndflag=0 where HItemID=" + oModel.HParentID.ToString(), ref ClsPub.sExeReturnInfo);
		       oCn.Commit();
             return true;
          }
          catch (System.Exception e)
		        {
                     // Reverts the insert and the parent update.
                     oCn.RollBack();
		        		throw e;				
		        }
    }
      public override bool ModifyByID(long sItemID)
		{
			try
			{
				    oCn.BeginTran();

					// Columns outside this SET list, such as HUseFlag and the org ids, keep their
					// stored values; the server sets HModifyTime.
					oCn.RunProc("Update " + MvarItemKey +" set  HNumber='" + SqlText(oModel.HNumber) + "',HName='" + SqlText(oModel.HName) +
						"',HShortNumber='" + SqlText(oModel.HShortNumber) +
						"',HParentID=" + oModel.HParentID.ToString() +
						",HLevel=" + oModel.HLevel.ToString()+
						",HEndflag=" + Convert.ToString(oModel.HEndFlag?1:0) +
						",HStopflag=" + Convert.ToString(oModel.HStopflag?1:0) +
						",HRemark= '" + SqlText(oModel.HRemark) + "',HHelpCode='" + SqlText(oModel.HHelpCode) +
						"',HModifyEmp ='"+ SqlText(oModel.HMakeEmp)+"',HModifyTime   =getdate() Where HItemID=" + sItemID.ToString(),ref ClsPub.sExeReturnInfo);
					// Affects the model's current parent only.
					oCn.RunProc("Update " + MvarItemKey + " set HEndflag=0 where HItemID=" + oModel.HParentID.ToString(),ref ClsPub.sExeReturnInfo);
					oCn.Commit();
					return true;
				}
				catch (System.Exception e)
				{
					oCn.RollBack();
					throw e;				
				}

		}
		public override bool HavParentCode(string sCode,long sItemID)
		{
			try
			{
				// A match means some other active row already uses sCode; sItemID excludes the
				// record itself.
				DataSet DS=oCn.RunProcReturn("Select * from " + MvarItemKey + " Where HStopflag=0 and HNumber='" + SqlText(sCode) + "' and HItemID<>" + sItemID.ToString(), MvarItemKey,ref ClsPub.sExeReturnInfo);
				if (DS.Tables[0].Rows.Count==0)  return false;
				// The found row's id is stored in oModel before returning true.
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
