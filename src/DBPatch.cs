/*
 * Holds two T-SQL scripts as static strings that Form1 runs against the chosen account database,
 * Menu first and table second, each as one command in its own transaction. Menu registers a
 * five-entry menu tree in the menu, menu-tree, operation-main, operation, tree-relation and
 * permission tables, and deletes two toolbar operation rows. The table script creates the module's
 * data tables. Most inserts are preceded by a delete of the same keys, and every CREATE TABLE by
 * an existence check. A repeat run therefore replaces those rows and skips existing tables rather
 * than failing on them.
 */
using System;
using System.Data.SqlClient;

namespace SetCALLALIO
{
    /// <summary>
    /// Carries no state of its own. Both strings are static, so callers read DBPatch.Menu and
    /// DBPatch.table without creating an instance. The strings are sent unchanged as a single
    /// batch, so they must stay valid as one. Variables declared part-way through Menu are used
    /// many statements later, and a GO separator would be rejected because it is a client-tool
    /// keyword rather than T-SQL.
    /// </summary>
    public class DBPatch
    {
        /// <summary>
        /// Empty; nothing in the class depends on an instance.
        /// </summary>
        public DBPatch()
        {

        }
        public static string Menu = @"
DELETE FROM EAP_Menu WHERE  Code IN ('UDH')
INSERT INTO EAP_Menu([Code],[Name],[ShortCut],[Grade],[SupMenuID],[EndGrade],[ShowIndex],[RequestUrl],[GroupFlow],[IsItemGroup],[IsControl],[Version],[AccountType],[Visibility],[inID],[PrivilegeID],[ExpressionName],[InvBarCodeVoucher],[TFlag],[CreatedTime],[isCommonUse],[RelationMenuCode],[RelationMenuTitle],[SupMenuID2],[ShowIndex2],[MenuIn],[TabCache])
SELECT 'UDH','U订货管理', null,0,'',0,0,'#', null,0,1, null,0,1,'UDH', null,'', null,0,GETDATE(),1,'','','',0,3, null

DELETE FROM EAP_Menu WHERE  Code IN ('UDH001')
INSERT INTO EAP_Menu([Code],[Name],[ShortCut],[Grade],[SupMenuID],[EndGrade],[ShowIndex],[RequestUrl],[GroupFlow],[IsItemGroup],[IsControl],[Version],[AccountType],[Visibility],[inID],[PrivilegeID],[ExpressionName],[InvBarCodeVoucher],[TFlag],[CreatedTime],[isCommonUse],[RelationMenuCode],[RelationMenuTitle],[SupMenuID2],[ShowIndex2],[MenuIn],[TabCache])
SELECT 'UDH001','功能', null,1,'UDH',0,0,'#', null,0,1, null,0,1,'UDH_UDH001', null,'', null,0,GETDATE(),1,'','', null,0,3, null

DELETE FROM EAP_Menu WHERE  Code IN ('UDH00101')
INSERT INTO EAP_Menu([Code],[Name],[ShortCut],[Grade],[SupMenuID],[EndGrade],[ShowIndex],[RequestUrl],[GroupFlow],[IsItemGroup],[IsControl],[Version],[AccountType],[Visibility],[inID],[PrivilegeID],[ExpressionName],[InvBarCodeVoucher],[TFlag],[CreatedTime],[isCommonUse],[RelationMenuCode],[RelationMenuTitle],[SupMenuID2],[ShowIndex2],[MenuIn],[TabCache])
SELECT 'UDH00101','数据同步', null,2,'UDH001',1,0,'App/Nsc/Nsc.Udh/UdhSyncing.aspx', null,0,1, null,0,1,'UDH_UDH001_UDH00101', null,'', null,0,GETDATE(),1,'','', null,0,3, null

DELETE FROM EAP_Menu WHERE  Code IN ('UDH00102')
INSERT INTO EAP_Menu([Code],[Name],[ShortCut],[Grade],[SupMenuID],[EndGrade],[ShowIndex],[RequestUrl],[GroupFlow],[IsItemGroup],[IsControl],[Version],[AccountType],[Visibility],[inID],[PrivilegeID],[ExpressionName],[InvBarCodeVoucher],[TFlag],[CreatedTime],[isCommonUse],[RelationMenuCode],[RelationMenuTitle],[SupMenuID2],[ShowIndex2],[MenuIn],[TabCache])
SELECT 'UDH00102','U订货设置', null,2,'UDH001',1,0,'App/Nsc/Nsc.Udh/UdhConfig.aspx', null,0,1, null,0,1,'UDH_UDH001_UDH00102', null,'', null,0,GETDATE(),1,'','', null,0,3, null

DELETE FROM EAP_Menu WHERE  Code IN ('UDH00103')
INSERT INTO EAP_Menu([Code],[Name],[ShortCut],[Grade],[SupMenuID],[EndGrade],[ShowIndex],[RequestUrl],[GroupFlow],[IsItemGroup],[IsControl],[Version],[AccountType],[Visibility],[inID],[PrivilegeID],[ExpressionName],[InvBarCodeVoucher],[TFlag],[CreatedTime],[isCommonUse],[RelationMenuCode],[RelationMenuTitle],[SupMenuID2],[ShowIndex2],[MenuIn],[TabCache])
SELECT 'UDH00103','授权注册', null,2,'UDH001',1,0,'App/Nsc/Nsc.Udh/UdhRegister.aspx', null,0,1, null,0,1,'UDH_UDH001_UDH00103', null,'', null,0,GETDATE(),1,'','', null,0,3, null


--给销货单加一个按钮
delete eap_busoperation where OperationName = 'UdhXhd'
--INSERT INTO eap_busoperation([OperationName],[FunctionCode],[Description],[Code],[ViewType],[TabIndex],[IsSplit],[SourceKey],[IsAuthControl],[Title],[Visibility],ParentID,[ShortCut],[ToolTip],idfunctionauth,[issystem],[IsHasAction],[IsEnd]) VALUES( 
--'UdhXhd','','','SA04',2,15,0, null,0,'同步T+订单',0,null,null,'同步T+订单',null,0,null,1);

--给销售出库单添加一个按钮
DELETE FROM eap_busoperation WHERE OperationName='UdhXsckd'
--INSERT INTO eap_busoperation([OperationName],[FunctionCode],[Description],[Code],[ViewType],[TabIndex],[IsSplit],[SourceKey],[IsAuthControl],[Title],[Visibility],ParentID,[ShortCut],[ToolTip],idfunctionauth,[issystem],[IsHasAction],[IsEnd]) VALUES( 
--'UdhXsckd','','','ST1021',2,15,0, null,0,'同步T+订单',0,null,null,'同步T+订单',null,0,null,1);






--菜单分类
delete from Eap_MenuTree where Title='U订货管理'
Insert into  Eap_MenuTree(Title,ShowIndex,isSystem,TFlag,IsEndNode)
 values('U订货管理',0,0,0,0)
----------------------------预置[MetaInfo]数据，对应表名[eap_busoperationmain]----------------------------

declare @idMenu int

DELETE FROM eap_busoperationmain WHERE code in('UDH','UDH001','UDH00101','UDH00102')
DECLARE @MetaInfoId0 INT;

select @idMenu=id from eap_menu where Code='UDH'
INSERT INTO eap_busoperationmain([code],[name],[CreatedTime],[TFlag],[ViewType],[idMenu])
  VALUES('UDH','U订货管理',GETDATE(),0,1844,@idMenu);
  SELECT @MetaInfoId0=@@IDENTITY;
DECLARE @MetaInfoId1 INT;
select @idMenu=id from eap_menu where Code='UDH001'
INSERT INTO eap_busoperationmain([code],[name],[CreatedTime],[TFlag],[ViewType],[idMenu])
  VALUES('UDH001','功能',GETDATE(),0,1844,@idMenu);
  SELECT @MetaInfoId1=@@IDENTITY;
DECLARE @MetaInfoId2 INT;
select @idMenu=id from eap_menu where Code='UDH00101'
INSERT INTO eap_busoperationmain([code],[name],[CreatedTime],[TFlag],[ViewType],[idMenu])
  VALUES('UDH00101','数据同步',GETDATE(),0,1844,@idMenu);
  SELECT @MetaInfoId2=@@IDENTITY;
DECLARE @MetaInfoId3 INT;
select @idMenu=id from eap_menu where Code='UDH00102'
INSERT INTO eap_busoperationmain([code],[name],[CreatedTime],[TFlag],[ViewType],[idMenu])
  VALUES('UDH00102','U订货设置',GETDATE(),0,1844,@idMenu);
  SELECT @MetaInfoId3=@@IDENTITY;
  
DECLARE @MetaInfoId4 INT;
  select @idMenu=id from eap_menu where Code='UDH00103'
INSERT INTO eap_busoperationmain([code],[name],[CreatedTime],[TFlag],[ViewType],[idMenu])
  VALUES('UDH00103','授权注册',GETDATE(),0,1844,@idMenu);
  SELECT @MetaInfoId4=@@IDENTITY;


----------------------------预置[BusOperationDTO]数据，对应表名[EAP_BusOperation]----------------------------

DELETE FROM EAP_BusOperation WHERE code ='UDH'
DECLARE @BusOperationId0 INT;
INSERT INTO EAP_BusOperation([OperationName],[FunctionCode],[Description],[Code],[ViewType],[TabIndex],[IsSplit],[SourceKey],[IsAuthControl],[Title],[Visibility],[ShortCut],[ToolTip],[issystem],[IsHasAction],[IsEnd],[ExpressionName],[CreatedTime],[ParentID],[idbusoperationmain],[idfunctionauth],[viewid],[Position],[Icon],[Args],[CanSetDefault])
  VALUES('UDHread','', null,'UDH',1,1,0, null,1,'查看',1, null, null,0, null,0, null,GETDATE(), null,@MetaInfoId0, null, null, null, null, null,0);
  SELECT @BusOperationId0=@@IDENTITY;


----------------------------预置[MetaInfo]数据，对应表名[Eap_MenuTreeRelation]----------------------------
declare @menutreeid int
select @menutreeid=id from Eap_MenuTree where Title='U订货管理'

DELETE FROM Eap_MenuTreeRelation WHERE MenuCode in ('UDH','UDH001','UDH00101','UDH00102')
INSERT INTO Eap_MenuTreeRelation([MenuCode],[Name],[isSystem],[showIndex],[Category],[IsControlShowNum],[ControlNum],[ControlPage],[ControlJS],[ExpressionName],[TFlag],[TreeID])
SELECT 'UDH','U订货管理',0,0,0,0,0, null, null, null,0,@menutreeid
 UNION ALL 
SELECT 'UDH001','功能',0,0,0,0,0, null, null, null,0,@menutreeid
 UNION ALL 
SELECT 'UDH00101','U订货数据同步',0,0,0,0,0, null, null, null,0,@menutreeid
 UNION ALL 
SELECT 'UDH00102','U订货设置',0,0,0,0,0, null, null, null,0,@menutreeid
 UNION ALL 
SELECT 'UDH00103','授权注册',0,0,0,0,0, null, null, null,0,@menutreeid

----------------------------预置[FunctionAuthDTO]数据，对应表名[EAP_FunctionAuth]----------------------------

DELETE FROM EAP_FunctionAuth WHERE menucode in('UDH','UDH001','UDH00101','UDH00102','UDH00103')
INSERT INTO EAP_FunctionAuth([menucode],[name],[title],[tabindex],[issystem],[functioncode],[description],[ExpressionName],[Category],[ControlType],[IsHasTag],[ControlID],[idparent])
  VALUES('UDH','UDHread','查看',1,0, null, null, null,0,0,0, null, null); 
 
INSERT INTO EAP_FunctionAuth([menucode],[name],[title],[tabindex],[issystem],[functioncode],[description],[ExpressionName],[Category],[ControlType],[IsHasTag],[ControlID],[idparent])
  VALUES('UDH001','UDHread','查看',1,0, null, null, null,0,0,0, null, null); 
   
INSERT INTO EAP_FunctionAuth([menucode],[name],[title],[tabindex],[issystem],[functioncode],[description],[ExpressionName],[Category],[ControlType],[IsHasTag],[ControlID],[idparent])
  VALUES('UDH00101','UDHread','查看',1,0, null, null, null,0,0,0, null, null); 
   
INSERT INTO EAP_FunctionAuth([menucode],[name],[title],[tabindex],[issystem],[functioncode],[description],[ExpressionName],[Category],[ControlType],[IsHasTag],[ControlID],[idparent])
  VALUES('UDH00102','UDHread','查看',1,0, null, null, null,0,0,0, null, null); 
  
INSERT INTO EAP_FunctionAuth([menucode],[name],[title],[tabindex],[issystem],[functioncode],[description],[ExpressionName],[Category],[ControlType],[IsHasTag],[ControlID],[idparent])
  VALUES('UDH00103','UDHread','查看',1,0, null, null, null,0,0,0, null, null); 

";
        /// <summary>
        /// Each CREATE TABLE runs only when sysobjects has no object of that name, so an existing
        /// table is left untouched even if its columns differ. nsc_config also gets a separate
        /// syscolumns check that adds port when the table exists without it. Every table has an int
        /// IDENTITY id as its clustered primary key. Values such as fPayMoney, dOrderDate and
        /// iAmount are stored as text, while udate is datetime and ustate is int, so code reading
        /// those text columns must parse them. Form1 runs this script after Menu, in a separate
        /// transaction.
        /// </summary>
        public static string table = @"


if not exists(select 1 from sysobjects where name ='nsc_udhwldwlist')
begin
CREATE TABLE [dbo].[nsc_udhwldwlist](
	[id] [int] IDENTITY(1,1) NOT NULL,
	[uname] [nvarchar](100) NULL,
	[ucode] [nvarchar](100) NULL,
	[uuser] [nvarchar](100) NULL,
	[udate] [datetime] NULL,
	[ustate] [int] NULL,
 CONSTRAINT [PK_nsc_udhwldwlist] PRIMARY KEY CLUSTERED 
(
	[id] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]
end

if not exists(select 1 from sysobjects where name ='nsc_udhproduct')
begin
CREATE TABLE [dbo].[nsc_udhproduct](
	[id] [int] IDENTITY(1,1) NOT NULL,
	[uname] [varchar](100) NULL,
	[ucode] [varchar](100) NULL,
	[ubarcode] [varchar](100) NULL,
	[usaleprice] [varchar](100) NULL,
	[uerpcode] [varchar](100) NULL,
	[uuser] [varchar](100) NULL,
	[udate] [datetime] NULL,
	[tcode] [varchar](100) NULL,
	[ustate] [int] NULL,
 CONSTRAINT [PK_nsc_udhproduct] PRIMARY KEY CLUSTERED 
(
	[id] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]
end


if not exists(select 1 from sysobjects where name ='nsc_udhorder')
begin
CREATE TABLE [dbo].[nsc_udhorder](
	[id] [int] IDENTITY(1,1) NOT NULL,
	[cOrderNo] [nvarchar](200) NULL,
	[fPayMoney] [nvarchar](100) NULL,
	[cReceiveContacter] [nvarchar](100) NULL,
	[dOrderDate] [nvarchar](100) NULL,
	[cPayStatusCode] [nvarchar](100) NULL,
	[cStatusCode] [nvarchar](100) NULL,
	[pubuts] [nvarchar](100) NULL,
	[iCorpId] [nvarchar](100) NULL,
	[iAgentId] [nvarchar](100) NULL,
	[uuser] [nvarchar](100) NULL,
	[uorder] [nvarchar](max) NULL,
	[tcode] [nvarchar](100) NULL,
	[udate] [datetime] NULL,
	[ustate] [int] NULL,
 CONSTRAINT [PK_nsc_udhorder] PRIMARY KEY CLUSTERED 
(
	[id] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]
end


if not exists(select 1 from sysobjects where name ='nsc_config')
begin
CREATE TABLE [dbo].[nsc_config](
	[id] [int] IDENTITY(1,1) NOT NULL,
	[udhsecret] [nvarchar](200) NULL,
	[udhappkey] [nvarchar](200) NULL,
	[udhtoken] [nvarchar](200) NULL,
	[tappsecret] [nvarchar](200) NULL,
	[tappkey] [nvarchar](200) NULL,
	[tname] [nvarchar](200) NULL,
	[tpass] [nvarchar](200) NULL,
	[tnumber] [nvarchar](100) NULL,
	[port] [nvarchar](100) NULL,
 CONSTRAINT [PK_nsc_config] PRIMARY KEY CLUSTERED 
(
	[id] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]
end
if not exists(select * from syscolumns where id=object_id('nsc_config') and name='port')
ALTER TABLE nsc_config ADD port nvarchar(20) NULL  

if not exists(select 1 from sysobjects where name ='nsc_udhPayOder')
begin
CREATE TABLE [dbo].[nsc_udhPayOder](
	[id] [int] IDENTITY(1,1) NOT NULL,
	[cOrderNo] [nvarchar](200) NULL,--订单编号
	[cPayNo] [nvarchar](100) NULL,--付款单编号
	[cPayType] [nvarchar](100) NULL,--支付单类型（PAYMENT：支付单；REFUND：退款单）
	[iAmount] [nvarchar](100) NULL,--付款金额
	[iPayType] [nvarchar](100) NULL,--单据类型（1、线上支付；2、线下支付、3、抵现返利；4、费用单）
	[dPayCompleteDate] [nvarchar](100) NULL,--付款日期
	[uorder] [nvarchar](max) NULL,
	[tcode] [nvarchar](100) NULL,
	[udate] [datetime] NULL,--更新日期
	[ustate] [int] NULL,--同步状态
 CONSTRAINT [PK_nsc_udhPayOder] PRIMARY KEY CLUSTERED 
(
	[id] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]
end


if not exists(select 1 from sysobjects where name ='nsc_udhSaleDeliveryOrder')
begin
CREATE TABLE [dbo].[nsc_udhSaleDeliveryOrder](
	[id] [int] IDENTITY(1,1) NOT NULL,
	[cOrderNo] [nvarchar](200) NULL,--u下载订单编号
	[tOrderNo] [nvarchar](100) NULL,--同步T+销货单编号
	[udate] [datetime]  NULL,--更新日期
	[ustate] [int] NULL,--同步状态
 CONSTRAINT [PK_nsc_udhSaleDeliveryOrder] PRIMARY KEY CLUSTERED 
(
	[id] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]
end


if not exists(select 1 from sysobjects where name ='nsc_udhreceipt')
begin
CREATE TABLE [dbo].[nsc_udhreceipt](
	[id] [int] IDENTITY(1,1) NOT NULL,
	[ucode] [nvarchar](200) NULL,--U订货付款单号
	[uusercode] [nvarchar](100) NULL,--U订货客户编码
	[ufistcode] [varchar](200)  NULL,--U订货

 CONSTRAINT [PK_nsc_udhreceipt] PRIMARY KEY CLUSTERED 
(
	[id] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]

end

";
    }
}
