-- schema.sql: the database the DAL (src/*.cs) needs, T-SQL for SQL Server.
-- Batches are separated by lines holding only GO.
-- The DAL sends Chinese text in plain literals and spells some columns in other cases
-- (HEndflag, HitemID, HinterID), so the database wants a Chinese, case-insensitive collation
-- such as Chinese_PRC_CI_AS.

-- ===== Base data kept as a tree (HItemID assigned by the database) =====

create table Gy_CustLocation (
    HItemID int identity(1,1),
    HNumber nvarchar(50),
    HName nvarchar(100),
    HShortNumber nvarchar(50),
    HParentID int,
    HLevel int,
    HEndFlag bit,
    HStopflag bit,
    HRemark nvarchar(255),
    HHelpCode nvarchar(50),
    HUseFlag nvarchar(50),
    HMakeEmp nvarchar(50),
    HMakeTime datetime,
    HCheckEmp nvarchar(50),
    HCheckTime datetime,
    HModifyEmp nvarchar(50),
    HModifyTime datetime,
    HStopEmp nvarchar(50),
    HStopTime datetime,
    HUSEORGID int,
    HCREATEORGID int
)
GO

create table Gy_EquipStatus (
    HItemID int identity(1,1),
    HNumber nvarchar(50),
    HName nvarchar(100),
    HShortNumber nvarchar(50),
    HParentID int,
    HLevel int,
    HEndFlag bit,
    HStopflag bit,
    HRemark nvarchar(255),
    HHelpCode nvarchar(50),
    HUseFlag nvarchar(50),
    HMakeEmp nvarchar(50),
    HMakeTime datetime,
    HCheckEmp nvarchar(50),
    HCheckTime datetime,
    HModifyEmp nvarchar(50),
    HModifyTime datetime,
    HStopEmp nvarchar(50),
    HStopTime datetime,
    HUSEORGID int,
    HCREATEORGID int
)
GO

create table Gy_MouldStatus (
    HItemID int identity(1,1),
    HNumber nvarchar(50),
    HName nvarchar(100),
    HShortNumber nvarchar(50),
    HParentID int,
    HLevel int,
    HEndFlag bit,
    HStopflag bit,
    HRemark nvarchar(255),
    HHelpCode nvarchar(50),
    HUseFlag nvarchar(50),
    HMakeEmp nvarchar(50),
    HMakeTime datetime,
    HCheckEmp nvarchar(50),
    HCheckTime datetime,
    HModifyEmp nvarchar(50),
    HModifyTime datetime,
    HStopEmp nvarchar(50),
    HStopTime datetime,
    HUSEORGID int,
    HCREATEORGID int
)
GO

create table Gy_RateType (
    HItemID int identity(1,1),
    HNumber nvarchar(50),
    HName nvarchar(100),
    HShortNumber nvarchar(50),
    HParentID int,
    HLevel int,
    HEndFlag bit,
    HStopflag bit,
    HRemark nvarchar(255),
    HHelpCode nvarchar(50),
    HUseFlag nvarchar(50),
    HMakeEmp nvarchar(50),
    HMakeTime datetime,
    HCheckEmp nvarchar(50),
    HCheckTime datetime,
    HModifyEmp nvarchar(50),
    HModifyTime datetime,
    HStopEmp nvarchar(50),
    HStopTime datetime,
    HUSEORGID int,
    HCREATEORGID int
)
GO

create table Gy_COMMONCONTACT (
    HItemID int identity(1,1),
    HNumber nvarchar(50),
    HName nvarchar(100),
    HShortNumber nvarchar(50),
    HParentID int,
    HLevel int,
    HEndFlag bit,
    HStopflag bit,
    HRemark nvarchar(255),
    HHelpCode nvarchar(50),
    HUseFlag nvarchar(50),
    HMakeEmp nvarchar(50),
    HMakeTime datetime,
    HCheckEmp nvarchar(50),
    HCheckTime datetime,
    HModifyEmp nvarchar(50),
    HModifyTime datetime,
    HStopEmp nvarchar(50),
    HStopTime datetime,
    HUSEORGID int,
    HCREATEORGID int
)
GO

create table Gy_PaymentCondition (
    HItemID int identity(1,1),
    HNumber nvarchar(50),
    HName nvarchar(100),
    HShortNumber nvarchar(50),
    HParentID int,
    HLevel int,
    HEndFlag bit,
    HStopflag bit,
    HRemark nvarchar(255),
    HHelpCode nvarchar(50),
    HUseFlag nvarchar(50),
    HMakeEmp nvarchar(50),
    HMakeTime datetime,
    HCheckEmp nvarchar(50),
    HCheckTime datetime,
    HModifyEmp nvarchar(50),
    HModifyTime datetime,
    HStopEmp nvarchar(50),
    HStopTime datetime,
    HUSEORGID int,
    HCREATEORGID int
)
GO

create table Gy_StockStatus (
    HItemID int identity(1,1),
    HNumber nvarchar(50),
    HName nvarchar(100),
    HShortNumber nvarchar(50),
    HParentID int,
    HLevel int,
    HEndFlag bit,
    HStopflag bit,
    HRemark nvarchar(255),
    HHelpCode nvarchar(50),
    HUseFlag nvarchar(50),
    HMakeEmp nvarchar(50),
    HMakeTime datetime,
    HCheckEmp nvarchar(50),
    HCheckTime datetime,
    HModifyEmp nvarchar(50),
    HModifyTime datetime,
    HStopEmp nvarchar(50),
    HStopTime datetime,
    HUSEORGID int,
    HCREATEORGID int
)
GO

create table Gy_SupplierContact (
    HItemID int identity(1,1),
    HNumber nvarchar(50),
    HName nvarchar(100),
    HShortNumber nvarchar(50),
    HParentID int,
    HLevel int,
    HEndFlag bit,
    HStopflag bit,
    HRemark nvarchar(255),
    HHelpCode nvarchar(50),
    HUseFlag nvarchar(50),
    HMakeEmp nvarchar(50),
    HMakeTime datetime,
    HCheckEmp nvarchar(50),
    HCheckTime datetime,
    HModifyEmp nvarchar(50),
    HModifyTime datetime,
    HStopEmp nvarchar(50),
    HStopTime datetime,
    HUSEORGID int,
    HCREATEORGID int
)
GO

create table Gy_RecCondition (
    HItemID int identity(1,1),
    HNumber nvarchar(50),
    HName nvarchar(100),
    HShortNumber nvarchar(50),
    HParentID int,
    HLevel int,
    HEndFlag bit,
    HStopflag bit,
    HRemark nvarchar(255),
    HHelpCode nvarchar(50),
    HUseFlag nvarchar(50),
    HMakeEmp nvarchar(50),
    HMakeTime datetime,
    HCheckEmp nvarchar(50),
    HCheckTime datetime,
    HModifyEmp nvarchar(50),
    HModifyTime datetime,
    HStopEmp nvarchar(50),
    HStopTime datetime,
    HUSEORGID int,
    HCREATEORGID int
)
GO

create table Gy_TaxRate (
    HItemID int identity(1,1),
    HNumber nvarchar(50),
    HName nvarchar(100),
    HShortNumber nvarchar(50),
    HParentID int,
    HLevel int,
    HEndFlag bit,
    HStopflag bit,
    HRemark nvarchar(255),
    HHelpCode nvarchar(50),
    HTaxRate decimal(18,6),
    HUseFlag nvarchar(50),
    HMakeEmp nvarchar(50),
    HMakeTime datetime,
    HCheckEmp nvarchar(50),
    HCheckTime datetime,
    HModifyEmp nvarchar(50),
    HModifyTime datetime,
    HStopEmp nvarchar(50),
    HStopTime datetime,
    HUSEORGID int,
    HCREATEORGID int
)
GO

create table Xt_BillSubType (
    HItemID int identity(1,1),
    HNumber nvarchar(50),
    HName nvarchar(100),
    HShortNumber nvarchar(50),
    HParentID int,
    HLevel int,
    HEndFlag bit,
    HStopflag bit,
    HRemark nvarchar(255),
    HHelpCode nvarchar(50),
    HBillType int,
    HIsDefault bit,
    HBillTypeID varchar(50),
    HUseFlag nvarchar(50),
    HMakeEmp nvarchar(50),
    HMakeTime datetime,
    HCheckEmp nvarchar(50),
    HCheckTime datetime,
    HModifyEmp nvarchar(50),
    HModifyTime datetime,
    HStopEmp nvarchar(50),
    HStopTime datetime,
    HUSEORGID int,
    HCREATEORGID int
)
GO

create table Gy_Operator (
    HItemID int identity(1,1),
    HNumber nvarchar(50),
    HName nvarchar(100),
    HShortNumber nvarchar(50),
    HParentID int,
    HLevel int,
    HEndFlag bit,
    HStopflag bit,
    HRemark nvarchar(255),
    HHelpCode nvarchar(50),
    HUseFlag nvarchar(50),
    HUSEORGID int,
    HOperatorId int,
    HOperatorType nvarchar(50),
    HSEQ int,
    HStaffId int,
    HIsUse int
)
GO

-- HModifyTime is set by h_p_Gy_Employee_Update when a pay bill naming the employee is checked.
create table Gy_Staff (
    HItemID int identity(1,1),
    HNumber nvarchar(50),
    HName nvarchar(100),
    HShortNumber nvarchar(50),
    HParentID int,
    HLevel int,
    HEndFlag bit,
    HStopflag bit,
    HRemark nvarchar(255),
    HHelpCode nvarchar(50),
    HUseFlag nvarchar(50),
    HUSEORGID int,
    HCREATEORGID int,
    HPERSONID int,
    HPOSTID int,
    HFIRSTCARDID int,
    HDEPTID int,
    HSTAFFNUMBER nvarchar(50),
    HModifyTime datetime
)
GO

create table Gy_Work (
    HItemID int identity(1,1),
    HNumber nvarchar(50),
    HName nvarchar(100),
    HShortNumber nvarchar(50),
    HParentID int,
    HLevel int,
    HEndFlag bit,
    HStopflag bit,
    HRemark nvarchar(255),
    HHelpCode nvarchar(50),
    HUseFlag nvarchar(50),
    HUSEORGID int,
    HCREATEORGID int,
    HWORKCENTERID int
)
GO

create table Gy_FactoryDayOff (
    HItemID int identity(1,1),
    HNumber nvarchar(50),
    HName nvarchar(100),
    HShortNumber nvarchar(50),
    HParentID int,
    HLevel int,
    HEndFlag bit,
    HStopflag bit,
    HRemark nvarchar(255),
    HHelpCode nvarchar(50),
    HFactoryDayOffDate datetime,
    HNoFactoryDayOffDate datetime
)
GO

create table Gy_TaxMIXMain (
    HItemID int identity(1,1),
    HNumber nvarchar(50),
    HName nvarchar(100),
    HShortNumber nvarchar(50),
    HParentID int,
    HLevel int,
    HEndFlag bit,
    HStopflag bit,
    HRemark nvarchar(255),
    HHelpCode nvarchar(50),
    HUseFlag nvarchar(50),
    HUSEORGID int,
    HCREATEORGID int,
    HMakeEmp nvarchar(50),
    HMakeTime datetime,
    HCheckEmp nvarchar(50),
    HModifyEmp nvarchar(50),
    HStopEmp nvarchar(50)
)
GO

-- Lines of Gy_TaxMIXMain (HTaxMixID = its HItemID). ModifyByID inserts lines without HEntryID.
create table Gy_TaxMIXSub (
    HTaxMixID int,
    HEntryID int default 0,
    HTAXBENCHMARK nvarchar(100),
    FTAXRATEID int,
    FTAXBENCHMARKCORRVALUE nvarchar(100)
)
GO

-- ===== Lookups =====

create table Gy_QCCheckProjectMain (
    HInterID int primary key,
    HBillNo nvarchar(50),
    HName nvarchar(100),
    HStopflag bit
)
GO

-- ===== Base data kept as lines (HItemID assigned by the database) =====

-- HUsed=1 means stopped: CheckBill sets HUsed=0 on the checked row and
-- h_p_Gy_MateMouldStopflag sets HUsed=1 on the other rows of the same material and mould.
create table Gy_MateMouldInfo (
    HItemID int identity(1,1),
    HInterID int,
    HEntryID int,
    HMaterID int,
    HRelationID int,
    HUnitID int,
    HBeginDate datetime,
    HEndDate datetime,
    HUsed bit,
    HType int,
    HMouldQty decimal(18,6),
    HProcID int,
    HRemark nvarchar(255),
    HMaker nvarchar(50),
    HMakeDate datetime,
    HChecker nvarchar(50),
    HCheckDate datetime
)
GO

-- HStopflag is int, not bit: ShowBill tests HStopflag.ToString()=="1".
create table Gy_StdWorkTimes (
    HItemID int identity(1,1),
    HMaterID int,
    HProcID int,
    HStdWorkTimes decimal(18,6),
    HUpperlimit decimal(18,6),
    HLowerlimit decimal(18,6),
    HStdPiece decimal(18,6),
    HStdPric decimal(18,6),
    HStopflag int,
    HUSEORGID int,
    HRemark nvarchar(255),
    HMaker nvarchar(50),
    HMakeDate datetime,
    HChecker nvarchar(50),
    HCheckDate datetime
)
GO

-- Supplier materials (ClsGy_SupMaterial_Ctl).
create table Gy_StdMinPickQty (
    HItemID int identity(1,1),
    HInterID int,
    HEntryID int,
    HMaterID int,
    HPackTypeID int,
    HSupID int,
    HUnitID int,
    HMinQty decimal(18,6),
    HBagQty decimal(18,6),
    HBeginDate datetime,
    HEndDate datetime,
    HUsed bit,
    HRemark nvarchar(255),
    HMaker nvarchar(50),
    HMakeDate datetime,
    HChecker nvarchar(50),
    HCheckDate datetime
)
GO

-- ===== Barcodes =====

-- Small name tables the barcode views join to.
create table Gy_Material (
    HItemID int primary key,
    HNumber nvarchar(50),
    HName nvarchar(100),
    HModel nvarchar(100)
)
GO

create table Gy_Unit (
    HItemID int primary key,
    HNumber nvarchar(50),
    HName nvarchar(100)
)
GO

create table Gy_Supplier (
    HItemID int primary key,
    HNumber nvarchar(50),
    HName nvarchar(100)
)
GO

create table Gy_Group (
    HItemID int primary key,
    HNumber nvarchar(50),
    HName nvarchar(100)
)
GO

create table Gy_Department (
    HItemID int primary key,
    HNumber nvarchar(50),
    HName nvarchar(100)
)
GO

create table Gy_Warehouse (
    HItemID int primary key,
    HNumber nvarchar(50),
    HName nvarchar(100)
)
GO

create table Gy_AuxProp (
    HItemID int primary key,
    HNumber nvarchar(50),
    HName nvarchar(100)
)
GO

-- HStopflag=1: voided. HPrintQty stays null until the first print (the DAL uses isnull).
create table Gy_BarCodeBill (
    HItemID int identity(1,1),
    HInterID int,
    HNumber nvarchar(100),
    HName nvarchar(100),
    HBarCode nvarchar(100),
    HBarCodeType nvarchar(50),
    HBatchNo nvarchar(50),
    HMaterID int,
    HUnitID int,
    HQty decimal(18,6),
    HinitQty decimal(18,6),
    HSupID int,
    HGroupID int,
    HDeptID int,
    HWhID int,
    HAuxPropID int,
    HDate datetime,
    HInstructID int,
    HInstructNo nvarchar(50),
    HSeOrderBillID int,
    HSeOrderBillNo nvarchar(50),
    HSourceInterID int,
    HSourceEntryID int,
    HSourceBillNo nvarchar(50),
    HSourceBillType nvarchar(20),
    HMTONo nvarchar(50),
    HSTOCKORGID int,
    HOWNERID int,
    HRemark nvarchar(255),
    HStopflag bit,
    HPrintQty int,
    HDeleteMan nvarchar(50),
    HDeleteDate datetime
)
GO

create table System_log (
    GeginDate datetime,
    userid nvarchar(50),
    WorkstationName nvarchar(100),
    WorkList nvarchar(500),
    SystemName nvarchar(100),
    NetuserName nvarchar(100),
    State nvarchar(50)
)
GO

-- ===== Pay bills (HInterID given by the caller) =====

create table Pay_AbsentBillMain (
    HInterID int primary key,
    HYear int,
    HPeriod int,
    HBillType nvarchar(20),
    HBillSubType nvarchar(20),
    HDate datetime,
    HBillNo nvarchar(50),
    HBillStatus int,
    HCheckItemNowID int,
    HCheckItemNextID int,
    HCheckFlowID int,
    HRemark nvarchar(255),
    HMaker nvarchar(50),
    HMakeDate datetime,
    HChecker nvarchar(50),
    HCheckDate datetime,
    HBacker nvarchar(50),
    HBackDate datetime,
    HUpDater nvarchar(50),
    HUpDateDate datetime,
    HCloseMan nvarchar(50),
    HCloseDate datetime,
    HCloseType bit,
    HDeleteMan nvarchar(50),
    HDeleteDate datetime,
    HDeptID int,
    HGroupID int,
    HExplanation nvarchar(255),
    HInnerBillNo nvarchar(50)
)
GO

create table Pay_AbsentBillSub (
    HInterID int,
    HEntryID int,
    HSourceInterID int,
    HSourceEntryID int,
    HSourceBillType nvarchar(20),
    HSourceBillNo nvarchar(50),
    HRelationQty decimal(18,6),
    HRelationMoney decimal(18,6),
    HCloseMan nvarchar(50),
    HCloseType bit,
    HEntryCloseDate datetime,
    HRemark nvarchar(255),
    HEmpID int,
    HShiftsID int,
    HBTimes datetime,
    HETimes datetime,
    HAbsentDays int
)
GO

create table Pay_EarlyLateErrBillMain (
    HInterID int primary key,
    HYear int,
    HPeriod int,
    HBillType nvarchar(20),
    HBillSubType nvarchar(20),
    HDate datetime,
    HBillNo nvarchar(50),
    HBillStatus int,
    HCheckItemNowID int,
    HCheckItemNextID int,
    HCheckFlowID int,
    HRemark nvarchar(255),
    HMaker nvarchar(50),
    HMakeDate datetime,
    HChecker nvarchar(50),
    HCheckDate datetime,
    HBacker nvarchar(50),
    HBackDate datetime,
    HUpDater nvarchar(50),
    HUpDateDate datetime,
    HCloseMan nvarchar(50),
    HCloseDate datetime,
    HCloseType bit,
    HDeleteMan nvarchar(50),
    HDeleteDate datetime,
    HDeptID int,
    HGroupID int,
    HExplanation nvarchar(255),
    HInnerBillNo nvarchar(50)
)
GO

create table Pay_EarlyLateErrBillSub (
    HInterID int,
    HEntryID int,
    HSourceInterID int,
    HSourceEntryID int,
    HSourceBillType nvarchar(20),
    HSourceBillNo nvarchar(50),
    HRelationQty decimal(18,6),
    HRelationMoney decimal(18,6),
    HCloseMan nvarchar(50),
    HCloseType bit,
    HEntryCloseDate datetime,
    HRemark nvarchar(255),
    HEmpID int,
    HLateQty int,
    HLateTimes decimal(18,6),
    HEarlyQty int,
    HEarlyTimes decimal(18,6)
)
GO

create table Pay_RewardPunishBillMain (
    HInterID int primary key,
    HYear int,
    HPeriod int,
    HBillType nvarchar(20),
    HBillSubType nvarchar(20),
    HDate datetime,
    HBillNo nvarchar(50),
    HBillStatus int,
    HCheckItemNowID int,
    HCheckItemNextID int,
    HCheckFlowID int,
    HRemark nvarchar(255),
    HMaker nvarchar(50),
    HMakeDate datetime,
    HChecker nvarchar(50),
    HCheckDate datetime,
    HBacker nvarchar(50),
    HBackDate datetime,
    HUpDater nvarchar(50),
    HUpDateDate datetime,
    HCloseMan nvarchar(50),
    HCloseDate datetime,
    HCloseType bit,
    HDeleteMan nvarchar(50),
    HDeleteDate datetime,
    HDeptID int,
    HGroupID int,
    HExplanation nvarchar(255),
    HInnerBillNo nvarchar(50),
    HAutoSaveFlag bit
)
GO

create table Pay_RewardPunishBillSub (
    HInterID int,
    HEntryID int,
    HSourceInterID int,
    HSourceEntryID int,
    HSourceBillType nvarchar(20),
    HSourceBillNo nvarchar(50),
    HRelationQty decimal(18,6),
    HRelationMoney decimal(18,6),
    HCloseMan nvarchar(50),
    HCloseType bit,
    HEntryCloseDate datetime,
    HRemark nvarchar(255),
    HEmpID int,
    HDuSubsidyItemID int,
    HQty decimal(18,6),
    HPrice decimal(18,6),
    HMoney decimal(18,6)
)
GO

create table Pay_WorkErrTimesBillMain (
    HInterID int primary key,
    HYear int,
    HPeriod int,
    HBillType nvarchar(20),
    HBillSubType nvarchar(20),
    HDate datetime,
    HBillNo nvarchar(50),
    HBillStatus int,
    HCheckItemNowID int,
    HCheckItemNextID int,
    HCheckFlowID int,
    HRemark nvarchar(255),
    HMaker nvarchar(50),
    HMakeDate datetime,
    HChecker nvarchar(50),
    HCheckDate datetime,
    HBacker nvarchar(50),
    HBackDate datetime,
    HUpDater nvarchar(50),
    HUpDateDate datetime,
    HCloseMan nvarchar(50),
    HCloseDate datetime,
    HCloseType bit,
    HDeleteMan nvarchar(50),
    HDeleteDate datetime,
    HDeptID int,
    HGroupID int,
    HPayType nvarchar(50),
    HSaveType bit
)
GO

create table Pay_WorkErrTimesBillSub (
    HInterID int,
    HEntryID int,
    HSourceInterID int,
    HSourceEntryID int,
    HSourceBillType nvarchar(20),
    HSourceBillNo nvarchar(50),
    HRelationQty decimal(18,6),
    HRelationMoney decimal(18,6),
    HCloseMan nvarchar(50),
    HCloseType bit,
    HEntryCloseDate datetime,
    HRemark nvarchar(255),
    HEmpID int,
    HEmpRate decimal(18,6),
    HOverDays decimal(18,6),
    HLateQty int,
    HLateTimes decimal(18,6),
    HEarlyQty int,
    HEarlyTimes decimal(18,6)
)
GO

-- ===== QC bills =====

create table QC_FirstPieceCheckBillMain (
    HInterID int primary key,
    HYear int,
    HPeriod int,
    HBillType nvarchar(20),
    HBillSubType nvarchar(20),
    HDate datetime,
    HBillNo nvarchar(50),
    HBillStatus int,
    HCheckItemNowID int,
    HCheckItemNextID int,
    HCheckFlowID int,
    HRemark nvarchar(255),
    HMaker nvarchar(50),
    HMakeDate datetime,
    HChecker nvarchar(50),
    HCheckDate datetime,
    HBacker nvarchar(50),
    HBackDate datetime,
    HUpDater nvarchar(50),
    HUpDateDate datetime,
    HCloseMan nvarchar(50),
    HCloseDate datetime,
    HDeleteMan nvarchar(50),
    HDeleteDate datetime,
    HSourceID int,
    HICMOInterID int,
    HICMOBillNo nvarchar(50),
    HICMOQty int,
    HProcExchInterID int,
    HProcExchEntryID int,
    HProcExchBillNo nvarchar(50),
    HProcExchQty int,
    HMaterID int,
    HFirstCheckEmp int,
    HLastResult bit
)
GO

create table QC_FirstPieceCheckBillSub (
    HInterID int,
    HEntryID int,
    HBillNo_bak nvarchar(50),
    HSourceInterID int,
    HSourceEntryID int,
    HSourceBillType nvarchar(20),
    HSourceBillNo nvarchar(50),
    HRelationQty decimal(18,6),
    HRelationMoney decimal(18,6),
    HCloseMan nvarchar(50),
    HCloseType bit,
    HEntryCloseDate datetime,
    HRemark nvarchar(255),
    HQCCheckItemID int,
    HQCStd nvarchar(100),
    HUnit nvarchar(50),
    HQCNote nvarchar(255),
    HResult nvarchar(50),
    HMax nvarchar(50),
    HMin nvarchar(50),
    HAvg nvarchar(50)
)
GO

create table QC_FirstPieceCheckBillSub_ValueGrid (
    HInterID int,
    HEntryID int,
    HSEQ int,
    HInSpectResult nvarchar(50),
    HInSpectValue decimal(18,6),
    HInSpectValueB decimal(18,6),
    HInSpectValueT nvarchar(100)
)
GO

-- ===== Equipment bills =====

create table Sb_EquipSparepartsBillMain (
    HInterID int primary key,
    HYear int,
    HPeriod int,
    HBillType nvarchar(20),
    HBillSubType nvarchar(20),
    HDate datetime,
    HBillNo nvarchar(50),
    HBillStatus int,
    HCheckItemNowID int,
    HCheckItemNextID int,
    HCheckFlowID int,
    HRemark nvarchar(255),
    HMaker nvarchar(50),
    HMakeDate datetime,
    HChecker nvarchar(50),
    HCheckDate datetime,
    HBacker nvarchar(50),
    HBackDate datetime,
    HUpDater nvarchar(50),
    HUpDateDate datetime,
    HCloseMan nvarchar(50),
    HCloseDate datetime,
    HCloseType bit,
    HDeleteMan nvarchar(50),
    HDeleteDate datetime,
    HMainSourceBillType nvarchar(20),
    HMainSourceInterID int,
    HMainSourceEntryID int,
    HMainSourceBillNo nvarchar(50),
    HPrintQty int,
    HEmpID int,
    HDeptID int,
    HEquipID int,
    HOrgID int
)
GO

create table Sb_EquipSparepartsBillSub (
    HInterID int,
    HEntryID int,
    HBillNo_bak nvarchar(50),
    HSourceInterID int,
    HSourceEntryID int,
    HSourceBillType nvarchar(20),
    HSourceBillNo nvarchar(50),
    HRelationQty decimal(18,6),
    HRelationMoney decimal(18,6),
    HCloseMan nvarchar(50),
    HCloseType bit,
    HEntryCloseDate datetime,
    HRemark nvarchar(255),
    HMaterID int,
    HQty int,
    HPartAddr nvarchar(100),
    HSNFlag int,
    HBeginDate datetime,
    HEndDate datetime
)
GO

create table Sb_EquipSparepartsChangeBillMain (
    HInterID int primary key,
    HYear int,
    HPeriod int,
    HBillType nvarchar(20),
    HBillSubType nvarchar(20),
    HDate datetime,
    HBillNo nvarchar(50),
    HBillStatus int,
    HCheckItemNowID int,
    HCheckItemNextID int,
    HCheckFlowID int,
    HRemark nvarchar(255),
    HMaker nvarchar(50),
    HMakeDate datetime,
    HChecker nvarchar(50),
    HCheckDate datetime,
    HBacker nvarchar(50),
    HBackDate datetime,
    HUpDater nvarchar(50),
    HUpDateDate datetime,
    HCloseMan nvarchar(50),
    HCloseDate datetime,
    HCloseType bit,
    HDeleteMan nvarchar(50),
    HDeleteDate datetime,
    HMainSourceBillType nvarchar(20),
    HMainSourceInterID int,
    HMainSourceEntryID int,
    HMainSourceBillNo nvarchar(50),
    HPrintQty int,
    HEmpID int,
    HDeptID int,
    HEquipID int,
    HOrgID int
)
GO

create table Sb_EquipSparepartsChangeBillSub (
    HInterID int,
    HEntryID int,
    HBillNo_bak nvarchar(50),
    HSourceInterID int,
    HSourceEntryID int,
    HSourceBillType nvarchar(20),
    HSourceBillNo nvarchar(50),
    HRelationQty decimal(18,6),
    HRelationMoney decimal(18,6),
    HCloseMan nvarchar(50),
    HCloseType bit,
    HEntryCloseDate datetime,
    HRemark nvarchar(255),
    HMaterID_Old int,
    HMaterID_New int,
    HQty int,
    HPartAddr nvarchar(100),
    HSNFlag int,
    HBeginDate datetime,
    HEndDate datetime
)
GO

create table Sb_EquipStatusChangeBillMain (
    HInterID int primary key,
    HYear int,
    HPeriod int,
    HBillType nvarchar(20),
    HBillSubType nvarchar(20),
    HDate datetime,
    HBillNo nvarchar(50),
    HBillStatus int,
    HCheckItemNowID int,
    HCheckItemNextID int,
    HCheckFlowID int,
    HRemark nvarchar(255),
    HMaker nvarchar(50),
    HMakeDate datetime,
    HChecker nvarchar(50),
    HCheckDate datetime,
    HBacker nvarchar(50),
    HBackDate datetime,
    HUpDater nvarchar(50),
    HUpDateDate datetime,
    HCloseMan nvarchar(50),
    HCloseDate datetime,
    HCloseType bit,
    HDeleteMan nvarchar(50),
    HDeleteDate datetime,
    HMainSourceBillType nvarchar(20),
    HMainSourceInterID int,
    HMainSourceEntryID int,
    HMainSourceBillNo nvarchar(50),
    HPrintQty int,
    HEmpID int,
    HDeptID int,
    HReason nvarchar(255),
    HExplanation nvarchar(255),
    HInnerBillNo nvarchar(50)
)
GO

create table Sb_EquipStatusChangeBillSub (
    HInterID int,
    HEntryID int,
    HBillNo_bak nvarchar(50),
    HSourceInterID int,
    HSourceEntryID int,
    HSourceBillType nvarchar(20),
    HSourceBillNo nvarchar(50),
    HRelationQty decimal(18,6),
    HRelationMoney decimal(18,6),
    HCloseMan nvarchar(50),
    HCloseType bit,
    HEntryCloseDate datetime,
    HRemark nvarchar(255),
    HEquipID int,
    HUnitID int,
    HQtyMust decimal(18,6),
    HQty int,
    HStatusID_Old int,
    HStatusID_New int
)
GO

-- ===== Production line repair bill =====

create table Sc_SourceLineRepairBillMain (
    HInterID int primary key,
    HYear int,
    HPeriod int,
    HBillType nvarchar(20),
    HBillSubType nvarchar(20),
    HDate varchar(20),
    HBillNo nvarchar(50),
    HBillStatus int,
    HRemark nvarchar(255),
    HEmpID int,
    HDeptID int,
    HSourceID int,
    HProdOrgID int,
    HMaterID int,
    HWorkStationID int,
    HProcess int,
    HIPAddr varchar(50),
    HMacAddr varchar(50),
    HProdMac nvarchar(100),
    HBarCode nvarchar(100)
)
GO

create table Sc_SourceLineRepairBillSub (
    HInterID int,
    HEntryID int,
    HBillNo_bak nvarchar(50),
    HRemark nvarchar(255),
    HSourceInterID int,
    HSourceEntryID int,
    HSourceBillNo nvarchar(50),
    HSourceBillType nvarchar(20),
    HBadReasonID int,
    HBadTypeID int,
    HBadProcID int,
    HBadResultID int,
    HRepairResult nvarchar(255),
    HCreator nvarchar(50),
    HCreateDate datetime
)
GO

create table Sc_SourceLineRepairBillSub_Mater (
    HInterID int,
    HEntryID int,
    HBillNo_bak nvarchar(50),
    HRemark nvarchar(255),
    HSourceInterID int,
    HSourceEntryID int,
    HSourceBillNo nvarchar(50),
    HSourceBillType nvarchar(20),
    HMaterID int,
    HUnitID int,
    HBarCode nvarchar(100)
)
GO

-- ===== Source-bill lists (Cls_S_ classes) =====

-- One table of source-bill lines for all the lists: HViewName names the view that lists the
-- line (h_v_IF_ICMOBillList, h_v_Sc_ABJJD, ...); each view returns the lines carrying its name.
create table IF_SourceBillList (
    HViewName varchar(100),
    hsubid int,
    单据号 nvarchar(50),
    hmaternumber nvarchar(50),
    部门 nvarchar(100),
    车间 nvarchar(100),
    客户 nvarchar(100),
    审核人 nvarchar(50),
    关闭人 nvarchar(50),
    行关闭人 nvarchar(50)
)
GO

-- ===== Views =====

create view h_v_Gy_BarCodeBill as
select b.HItemID, b.HBarCode, b.HBarCodeType, b.HBatchNo,
    b.HMaterID, m.HNumber HMaterNumber, m.HName HMaterName, m.HModel HMaterModel,
    b.HUnitID, u.HName HUnitName, b.HQty, b.HinitQty,
    b.HSupID, s.HName HSupName, b.HGroupID, g.HName HGroupName,
    b.HDeptID, d.HName HDeptName, b.HWhID, w.HName HWhName,
    b.HAuxPropID, a.HName HAuxPropName, b.HDate,
    b.HInstructID, b.HInstructNo, b.HSeOrderBillID, b.HSeOrderBillNo,
    b.HSourceInterID, b.HSourceEntryID, b.HSourceBillNo, b.HSourceBillType,
    b.HMTONo, b.HSTOCKORGID, b.HOWNERID, b.HRemark,
    case when b.HStopflag=1 then '作废' else '正常' end HBarCodeStatus
from Gy_BarCodeBill b
left join Gy_Material m on m.HItemID=b.HMaterID
left join Gy_Unit u on u.HItemID=b.HUnitID
left join Gy_Supplier s on s.HItemID=b.HSupID
left join Gy_Group g on g.HItemID=b.HGroupID
left join Gy_Department d on d.HItemID=b.HDeptID
left join Gy_Warehouse w on w.HItemID=b.HWhID
left join Gy_AuxProp a on a.HItemID=b.HAuxPropID
GO

create view h_v_Gy_BarCodeBillForReport as
select * from h_v_Gy_BarCodeBill
GO

create view h_v_IF_ICMOBillList as
select * from IF_SourceBillList where HViewName='h_v_IF_ICMOBillList'
GO

create view h_v_IF_ICMOReportBillList_Source as
select * from IF_SourceBillList where HViewName='h_v_IF_ICMOReportBillList_Source'
GO

create view h_v_IF_ICMOReportBillList_Lite as
select * from IF_SourceBillList where HViewName='h_v_IF_ICMOReportBillList_Lite'
GO

create view h_v_IF_MateOutBackBillList_Source as
select * from IF_SourceBillList where HViewName='h_v_IF_MateOutBackBillList_Source'
GO

create view h_v_IF_MoveStockBillList_Source as
select * from IF_SourceBillList where HViewName='h_v_IF_MoveStockBillList_Source'
GO

create view h_v_IF_MoveStockStepOutBillList_Lite as
select * from IF_SourceBillList where HViewName='h_v_IF_MoveStockStepOutBillList_Lite'
GO

create view h_v_IF_OtherInBillList_Source as
select * from IF_SourceBillList where HViewName='h_v_IF_OtherInBillList_Source'
GO

create view h_v_IF_POStockInBackBillList_Source as
select * from IF_SourceBillList where HViewName='h_v_IF_POStockInBackBillList_Source'
GO

create view h_v_IF_PackageDismantleBillList_Source as
select * from IF_SourceBillList where HViewName='h_v_IF_PackageDismantleBillList_Source'
GO

create view h_v_IF_ProcessExchangeBillList_Source as
select * from IF_SourceBillList where HViewName='h_v_IF_ProcessExchangeBillList_Source'
GO

create view h_v_IF_ProcessReportBillList_Source as
select * from IF_SourceBillList where HViewName='h_v_IF_ProcessReportBillList_Source'
GO

create view h_v_IF_SeOutStockBackBillList_Source as
select * from IF_SourceBillList where HViewName='h_v_IF_SeOutStockBackBillList_Source'
GO

create view h_v_Sc_ABJJD as
select * from IF_SourceBillList where HViewName='h_v_Sc_ABJJD'
GO

create view h_v_Sc_StationOutBillList as
select * from IF_SourceBillList where HViewName='h_v_Sc_StationOutBillList'
GO

-- ===== Stored procedures =====

-- One more print of the barcode.
create procedure h_p_Gy_BarCodePrintQty_Update @HBarCode nvarchar(100) as
update Gy_BarCodeBill set HPrintQty=isnull(HPrintQty,0)+1 where HBarCode=@HBarCode
GO

-- May the barcode be printed? flag 1 (with the reason) when it is missing or voided, else 0.
create procedure h_p_Gy_BarCodeBPrintQty @HBarCode nvarchar(100) as
select case when count(*)=0 then '1'
            when sum(case when HStopflag=1 then 1 else 0 end)>0 then '1'
            else '0' end flag,
       case when count(*)=0 then '条码不存在！'
            when sum(case when HStopflag=1 then 1 else 0 end)>0 then '条码已作废，不能打印！'
            else '' end HRemark
from Gy_BarCodeBill where HBarCode=@HBarCode
GO

-- May the listed barcodes (HItemIDs joined by commas) be restored? flag 1 when one is not voided.
create procedure h_p_Gy_BarCodeBill_UnCancelltion @HItemID varchar(8000), @SourceQtyCtl varchar(50) as
select case when count(*)>0 then '1' else '0' end flag,
       case when count(*)>0 then '条码：' + max(HBarCode) + ' 未作废，不能反作废！' else '' end HRemark
from Gy_BarCodeBill
where charindex(',' + cast(HItemID as varchar(20)) + ',', ',' + @HItemID + ',')>0 and isnull(HStopflag,0)=0
GO

-- May the barcode be deleted? flag 1 when it has been printed.
create procedure h_p_Gy_BarCodeBill_Delete_Before @HItemID int, @HBarCode nvarchar(100) as
select case when count(*)>0 then '1' else '0' end flag,
       case when count(*)>0 then '条码：' + max(HBarCode) + ' 已打印，不能删除！' else '' end HRemark
from Gy_BarCodeBill
where HItemID=@HItemID and isnull(HPrintQty,0)>0
GO

-- May the listed barcodes (HItemIDs joined by commas, barcodes joined by #) be deleted?
-- flag 1 when one of them has been printed.
create procedure h_p_Gy_BarCodeBill_MulDelete_Before @HItemID varchar(8000), @HBarCode nvarchar(4000) as
select case when count(*)>0 then '1' else '0' end flag,
       case when count(*)>0 then '条码：' + max(HBarCode) + ' 已打印，不能删除！' else '' end HRemark
from Gy_BarCodeBill
where charindex(',' + cast(HItemID as varchar(20)) + ',', ',' + @HItemID + ',')>0 and isnull(HPrintQty,0)>0
GO

-- In table @HTableName each HNumber that begins with @HOldNumber begins with @HNumber instead.
create procedure h_p_Gy_UpdateNumber @HTableName varchar(100), @HNumber nvarchar(100), @HOldNumber nvarchar(100) as
exec('update ' + @HTableName + ' set HNumber=stuff(HNumber,1,len(''' + @HOldNumber + '''),''' + @HNumber + ''') where charindex(''' + @HOldNumber + ''',HNumber)=1')
GO

-- The other rows of the same material and mould are stopped (HUsed=1).
create procedure h_p_Gy_MateMouldStopflag @HItemID int as
update Gy_MateMouldInfo set HUsed=1
where HItemID<>@HItemID
  and HMaterID=(select HMaterID from Gy_MateMouldInfo where HItemID=@HItemID)
  and HRelationID=(select HRelationID from Gy_MateMouldInfo where HItemID=@HItemID)
GO

-- The employees on the lines of the checked pay bill @HInterID get HModifyTime now.
create procedure h_p_Gy_Employee_Update @HInterID int as
update Gy_Staff set HModifyTime=getdate()
where HItemID in (
    select s.HEmpID from Pay_AbsentBillSub s join Pay_AbsentBillMain m on m.HInterID=s.HInterID
    where m.HInterID=@HInterID and isnull(m.HChecker,'')<>''
    union
    select s.HEmpID from Pay_EarlyLateErrBillSub s join Pay_EarlyLateErrBillMain m on m.HInterID=s.HInterID
    where m.HInterID=@HInterID and isnull(m.HChecker,'')<>''
    union
    select s.HEmpID from Pay_RewardPunishBillSub s join Pay_RewardPunishBillMain m on m.HInterID=s.HInterID
    where m.HInterID=@HInterID and isnull(m.HChecker,'')<>''
    union
    select s.HEmpID from Pay_WorkErrTimesBillSub s join Pay_WorkErrTimesBillMain m on m.HInterID=s.HInterID
    where m.HInterID=@HInterID and isnull(m.HChecker,'')<>''
)
GO
