-- The databases the Oracle stand-in (stubs/Oracle.ManagedDataAccess) reaches on MariaDB run with
-- sql_mode=ORACLE: each Oracle user and each database link is a MariaDB database.
--   sysadm      the RMS user SYSADM, the user lic stores; its RMSC_ tables are made by the code
--               (DatabaseMaintenance, dbmaint).
--   backoffice  a back-office database reached as table@backoffice; only the tables and columns
--               the code reads there.
-- Loaded by `.ci/mariadb start`; loading it again changes nothing.

CREATE DATABASE IF NOT EXISTS sysadm;
CREATE DATABASE IF NOT EXISTS backoffice;
USE sysadm;

-- Oracle's dictionary views, for the current user's tables.
CREATE OR REPLACE VIEW user_tables AS
  SELECT UPPER(table_name) table_name FROM information_schema.tables WHERE table_schema = 'sysadm' AND table_type = 'BASE TABLE';
CREATE OR REPLACE VIEW user_tab_columns AS
  SELECT UPPER(table_name) table_name, UPPER(column_name) column_name,
         CASE data_type WHEN 'varchar' THEN 'VARCHAR2' WHEN 'datetime' THEN 'DATE' WHEN 'blob' THEN 'BLOB' ELSE 'NUMBER' END data_type,
         CASE WHEN character_maximum_length IS NOT NULL THEN character_maximum_length WHEN data_type = 'datetime' THEN 7 ELSE 22 END data_length,
         numeric_precision data_precision, numeric_scale data_scale, SUBSTR(is_nullable, 1, 1) nullable
  FROM information_schema.columns WHERE table_schema = 'sysadm' AND column_name <> 'rowid';
CREATE OR REPLACE VIEW tabs AS SELECT * FROM user_tables;
CREATE OR REPLACE VIEW cols AS SELECT * FROM user_tab_columns;
CREATE OR REPLACE VIEW user_indexes AS
  SELECT DISTINCT UPPER(index_name) index_name, UPPER(table_name) table_name FROM information_schema.statistics WHERE table_schema = 'sysadm';
CREATE OR REPLACE VIEW user_constraints AS
  SELECT UPPER(constraint_name) constraint_name, UPPER(table_name) table_name FROM information_schema.table_constraints WHERE constraint_schema = 'sysadm';
-- The db links: every other database of the server is a back-office database the links reach
-- as SYSADM; the host (the name the code keeps in RMSC_SEGMENT_INFO.DBNAME) is its name.
-- PASSWORD stays null, as Oracle shows it.
CREATE OR REPLACE VIEW user_db_links AS
  SELECT UPPER(schema_name) db_link, 'SYSADM' username, CAST(NULL AS CHAR(30)) password, UPPER(schema_name) host
  FROM information_schema.schemata WHERE schema_name NOT IN ('sysadm', 'mysql', 'information_schema', 'performance_schema', 'sys');

DELIMITER //
-- Oracle functions MariaDB lacks. TRUNC is called on dates only; TO_DATE with the formats the
-- code writes (yyyy, mm, dd, mon, hh24, mi, ss), or text the stand-in already made yyyy-mm-dd.
CREATE OR REPLACE FUNCTION TRUNC(d DATE) RETURN DATE AS
BEGIN
  RETURN DATE(d);
END;
//
CREATE OR REPLACE FUNCTION TO_DATE(s VARCHAR2, fmt VARCHAR2) RETURN DATE AS
BEGIN
  RETURN NVL(STR_TO_DATE(s, REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(UPPER(fmt),
    'YYYY', '%Y'), 'MON', '%b'), 'MM', '%m'), 'DD', '%d'), 'HH24', '%H'), 'MI', '%i'), 'SS', '%s')), CAST(s AS DATETIME));
END;
//
CREATE OR REPLACE FUNCTION TO_NUMBER(s VARCHAR2) RETURN NUMBER AS
BEGIN
  RETURN s;
END;
//
-- Called by the custom mapping import (clGeneralImport) once per file row: the row's branch,
-- sub-branch and region for a client in RMSC_RMSPARTYMST_MAPPING.
CREATE OR REPLACE PROCEDURE RMSC_GETUPDATECUSTMAPING(vCode IN VARCHAR2, vSubBranch IN VARCHAR2,
  vBranch IN VARCHAR2, vRegion IN VARCHAR2) AS
  nCount INT := 0;
BEGIN
  SELECT COUNT(*) INTO nCount FROM RMSC_RMSPARTYMST_MAPPING WHERE par_code = vCode;
  IF nCount = 0 THEN
    INSERT INTO RMSC_RMSPARTYMST_MAPPING(par_code, subbranchind, branchind, regionid) VALUES (vCode, vSubBranch, vBranch, vRegion);
  ELSE
    UPDATE RMSC_RMSPARTYMST_MAPPING SET subbranchind = vSubBranch, branchind = vBranch, regionid = vRegion WHERE par_code = vCode;
  END IF;
  COMMIT;
END;
//
DELIMITER ;

USE backoffice;

CREATE OR REPLACE VIEW cols AS
  SELECT UPPER(table_name) table_name, UPPER(column_name) column_name FROM information_schema.columns WHERE table_schema = 'backoffice';

-- The exchange holidays; the RMS user reads them through the view sysadm.holiday, as through a synonym.
CREATE TABLE IF NOT EXISTS holiday (hdate DATE PRIMARY KEY);
CREATE OR REPLACE VIEW sysadm.holiday AS SELECT hdate FROM holiday;
-- The clearing corporations' fund allocation upload (one comma-separated export line a row); the RMS
-- user reads it through the view sysadm.ccfundupload (Functions.GetAllocationData, IRmsService1.GetFunds).
CREATE TABLE IF NOT EXISTS ccfundupload (
  funddate DATE, clgcorp VARCHAR2(10), cmcode VARCHAR2(10), export VARCHAR2(400), batchno VARCHAR2(20),
  expstatus VARCHAR2(20));
CREATE OR REPLACE VIEW sysadm.ccfundupload AS SELECT * FROM ccfundupload;
CREATE TABLE IF NOT EXISTS partymst (
  par_code VARCHAR2(10) PRIMARY KEY, par_name VARCHAR2(100), shortnm VARCHAR2(30),
  par_add1 VARCHAR2(60), par_add2 VARCHAR2(60), par_add3 VARCHAR2(60), par_add4 VARCHAR2(60),
  pincode VARCHAR2(10), phnos VARCHAR2(40), mobileno VARCHAR2(40), mobilenos VARCHAR2(100), emailno VARCHAR2(80),
  branchind VARCHAR2(10), subbranchind VARCHAR2(10), groupclient VARCHAR2(10), catg VARCHAR2(10),
  rmtlcode VARCHAR2(10), remarks VARCHAR2(200), smssend VARCHAR2(1), groupcode VARCHAR2(40),
  maincode VARCHAR2(10), acstatus VARCHAR2(20), marginaccount VARCHAR2(10), margintradingcode VARCHAR2(10),
  adjustamt NUMBER(15,2), arbitragereq VARCHAR2(1));
CREATE TABLE IF NOT EXISTS partymst_fixes (
  party_cd VARCHAR2(10), exchange VARCHAR2(10), shortcode VARCHAR2(30), acstatus VARCHAR2(20),
  cashmarginaccountcode VARCHAR2(10));
CREATE TABLE IF NOT EXISTS branchmst (
  code VARCHAR2(10) PRIMARY KEY, name VARCHAR2(60), add1 VARCHAR2(60), add2 VARCHAR2(60), add3 VARCHAR2(60),
  add4 VARCHAR2(60), phnos VARCHAR2(40), email VARCHAR2(80), regioncode VARCHAR2(10));
CREATE TABLE IF NOT EXISTS partytrn (
  party_cd VARCHAR2(10), exchange VARCHAR2(10), trn_date DATE, credit NUMBER(15,2), debit NUMBER(15,2));
CREATE TABLE IF NOT EXISTS sharemst (
  sh_code VARCHAR2(12) PRIMARY KEY, sh_symbol VARCHAR2(20), sh_series VARCHAR2(5), variance NUMBER(7,2),
  pledgeable VARCHAR2(1));
CREATE TABLE IF NOT EXISTS securitydeposit (
  clientcd VARCHAR2(10), scripcd VARCHAR2(12), exchange VARCHAR2(10), mkttype VARCHAR2(10), marginid VARCHAR2(10),
  pqtycredit NUMBER(15), dqtycredit NUMBER(15), pqtydebit NUMBER(15), dqtydebit NUMBER(15));
-- Cash-segment trades and the brought-forward positions.
CREATE TABLE IF NOT EXISTS trnmast (
  trn_date DATE, trn_clientcd VARCHAR2(10), trn_scrip VARCHAR2(12), trn_qty NUMBER(15), trn_mktrate NUMBER(15,4),
  trn_trntype VARCHAR2(1), trn_delvsettno VARCHAR2(10), exchange VARCHAR2(1), segmenttype VARCHAR2(5), status VARCHAR2(2));
CREATE TABLE IF NOT EXISTS bftrnmast LIKE trnmast;
-- Commodity and currency derivative trades.
CREATE TABLE IF NOT EXISTS cotrnmast (
  clientcode VARCHAR2(10), exchange VARCHAR2(10), instrument_type VARCHAR2(10), symbol VARCHAR2(20), expirydate DATE,
  strikeprice NUMBER(15,4), optiontype VARCHAR2(2), trn_qty NUMBER(15), unit NUMBER(15), tradeprice NUMBER(15,4),
  netprice NUMBER(15,4), tradestatus VARCHAR2(2));
CREATE TABLE IF NOT EXISTS fxtrnmast LIKE cotrnmast;

DELIMITER //
-- The margin-trading (MTF) balance of a party up to a date: credit less debit on the party's
-- margin-trading account for 'M', on the party's own account for 'S'.
CREATE OR REPLACE FUNCTION F_GetMTFFinbal(vType IN VARCHAR2, vParty IN VARCHAR2, vDate IN DATE,
  vFlag IN VARCHAR2, vExchange IN VARCHAR2) RETURN NUMBER AS
  nBal NUMBER;
BEGIN
  SELECT SUM(NVL(t.credit, 0) - NVL(t.debit, 0)) INTO nBal FROM partytrn t, partymst p
   WHERE p.par_code = vParty AND t.party_cd = DECODE(vType, 'M', p.margintradingcode, p.par_code)
     AND t.trn_date <= vDate AND (vExchange IS NULL OR t.exchange = vExchange);
  RETURN nBal;
END;
//
DELIMITER ;
