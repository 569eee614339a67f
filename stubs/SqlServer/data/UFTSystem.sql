-- Stand-in for SQL Server: the ledger system's database, with the ledgers it records.
CREATE TABLE EAP_Account (cAcc_Num int NOT NULL, cAcc_Name nvarchar(100) NULL, DsName nvarchar(100) NULL)
INSERT INTO EAP_Account (cAcc_Num, cAcc_Name, DsName) VALUES (10, '测试账套', 'UFTData010')
INSERT INTO EAP_Account (cAcc_Num, cAcc_Name, DsName) VALUES (2, '演示账套', 'UFTData002')
