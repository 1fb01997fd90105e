-- The tables that the add-in reads, with GP's column names and only the columns it reads or
-- filters on. It holds no data. Loaded into MariaDB (lower_case_table_names=1) by start.sh.
CREATE DATABASE IF NOT EXISTS DYNAMICS;
CREATE DATABASE IF NOT EXISTS TWO;

CREATE TABLE IF NOT EXISTS DYNAMICS.SY01500 (CMPANYID smallint, LOCATNID char(15), TAXREGTN char(25));

CREATE TABLE IF NOT EXISTS TWO.SY00600 (CMPANYID smallint, LOCATNID char(15), LOCATNNM char(31), ADRCNTCT char(61),
  ADDRESS1 char(61), ADDRESS2 char(61), CITY char(35), STATE char(29), ZIPCODE char(11), PHONE1 char(21), FAXNUMBR char(21));
CREATE TABLE IF NOT EXISTS TWO.PM00200 (VENDORID char(15), VENDNAME char(65), VNDCNTCT char(61), ADDRESS1 char(61),
  ADDRESS2 char(61), CITY char(35), STATE char(29), ZIPCODE char(11), COUNTRY char(61), CCode char(7), TXIDNMBR char(11),
  ACNMVNDR char(21));
CREATE TABLE IF NOT EXISTS TWO.PM00204 (VENDORID char(15), YEAR1 smallint, TEN99TYPE smallint, TEN99BOXNUMBER smallint,
  TEN99AMNT numeric(19,5));
CREATE TABLE IF NOT EXISTS TWO.PM30300 (VCHRNMBR char(21), VENDORID char(15), DOCDATE datetime, POSTED smallint,
  DEFTEN99TYPE smallint, DEFTEN99BOXNUMBER smallint, TEN99AMNT numeric(19,5));
CREATE TABLE IF NOT EXISTS TWO.UPR00100 (EMPLOYID char(15), SOCSCNUM char(15), FRSTNAME char(15), MIDLNAME char(15),
  LASTNAME char(21));
CREATE TABLE IF NOT EXISTS TWO.UPR00102 (EMPLOYID char(15), ADRSCODE char(15), ADDRESS1 char(61), ADDRESS2 char(61),
  ADDRESS3 char(61), CITY char(35), STATE char(29), ZIPCODE char(11), COUNTRY char(61), Foreign_StateProvince char(31),
  Foreign_Postal_Code char(21), CCode char(7));
CREATE TABLE IF NOT EXISTS TWO.UPR10103 (RPTNGYR smallint, EMPLOYID char(15), SOCSCNUM char(15), LASTNAME char(21),
  FRSTNAME char(15), MIDLNAME char(15), EMPLSUFF char(5), ADDRESS1 char(61), ADDRESS2 char(61), ADDRESS3 char(61),
  CITY char(35), STATE char(29), ZIPCODE char(11), DEPRTMNT char(7), GROSDIST numeric(19,5), TXBAMNDT numeric(19,5),
  TAMD1099 numeric(19,5), TOTDSTCB smallint, CAPTLGAIN numeric(19,5), FEDITXWH numeric(19,5), EMPLECTR numeric(19,5),
  NTREALAP numeric(19,5), DSTCODE1 smallint, DSTCODE2 smallint, DSTCODE3 smallint, IRASEPCB smallint,
  OTAM1099 numeric(19,5), OTPC1099 numeric(19,5), TTLTDSTPC numeric(19,5), Y1099RFC smallint,
  STATECD1 char(3), STATECD2 char(3), ESTIDNR1 char(21), ESTIDBR2 char(21), STATWGS1 numeric(19,5),
  STATWGS2 numeric(19,5), STAINTX1 numeric(19,5), STAINTX2 numeric(19,5), LCLCODE1 char(7), LCLCODE2 char(7),
  LCLWGES1 numeric(19,5), LCLWGS2 numeric(19,5), LCLINTX1 numeric(19,5), LCLINTX2 numeric(19,5));
-- The facility tables, read with BSSI39.DIC installed.
CREATE TABLE IF NOT EXISTS TWO.B3900100 (BSSI_Facility_ID char(67), TAXREGTN char(25));
CREATE TABLE IF NOT EXISTS TWO.B3920200 (VCHRNMBR char(21), VENDORID char(15), BSSI_Facility_ID char(67));
CREATE TABLE IF NOT EXISTS TWO.B3980200 (EMPLOYID char(15), BSSI_Facility_ID char(67));
