-- Stand-in for SQL Server: a ledger database with the tables that DBPatch.Menu writes.
CREATE TABLE EAP_Menu (id int IDENTITY(1,1) NOT NULL, Code nvarchar(50), Name nvarchar(100), ShortCut nvarchar(50),
    Grade int, SupMenuID nvarchar(50), EndGrade int, ShowIndex int, RequestUrl nvarchar(500), GroupFlow nvarchar(50),
    IsItemGroup int, IsControl int, Version nvarchar(50), AccountType int, Visibility int, inID nvarchar(200),
    PrivilegeID nvarchar(50), ExpressionName nvarchar(200), InvBarCodeVoucher nvarchar(50), TFlag int, CreatedTime datetime,
    isCommonUse int, RelationMenuCode nvarchar(50), RelationMenuTitle nvarchar(100), SupMenuID2 nvarchar(50),
    ShowIndex2 int, MenuIn int, TabCache int)
INSERT INTO EAP_Menu (Code, Name, Grade) VALUES ('SA', '销售管理', 0)
CREATE TABLE eap_busoperationmain (id int IDENTITY(1,1) NOT NULL, code nvarchar(50), name nvarchar(100),
    CreatedTime datetime, TFlag int, ViewType int, idMenu int)
CREATE TABLE EAP_BusOperation (id int IDENTITY(1,1) NOT NULL, OperationName nvarchar(100), FunctionCode nvarchar(100),
    Description nvarchar(200), Code nvarchar(50), ViewType int, TabIndex int, IsSplit int, SourceKey nvarchar(100),
    IsAuthControl int, Title nvarchar(100), Visibility int, ShortCut nvarchar(50), ToolTip nvarchar(100), issystem int,
    IsHasAction int, IsEnd int, ExpressionName nvarchar(200), CreatedTime datetime, ParentID int, idbusoperationmain int,
    idfunctionauth int, viewid int, Position nvarchar(50), Icon nvarchar(100), Args nvarchar(200), CanSetDefault int)
CREATE TABLE Eap_MenuTree (id int IDENTITY(1,1) NOT NULL, Title nvarchar(100), ShowIndex int, isSystem int, TFlag int,
    IsEndNode int)
CREATE TABLE Eap_MenuTreeRelation (id int IDENTITY(1,1) NOT NULL, MenuCode nvarchar(50), Name nvarchar(100),
    isSystem int, showIndex int, Category int, IsControlShowNum int, ControlNum int, ControlPage nvarchar(200),
    ControlJS nvarchar(200), ExpressionName nvarchar(200), TFlag int, TreeID int)
CREATE TABLE EAP_FunctionAuth (id int IDENTITY(1,1) NOT NULL, menucode nvarchar(50), name nvarchar(100),
    title nvarchar(100), tabindex int, issystem int, functioncode nvarchar(100), description nvarchar(200),
    ExpressionName nvarchar(200), Category int, ControlType int, IsHasTag int, ControlID nvarchar(100), idparent int)
