-- The MySQL back end's tables: each column it reads or writes. Table names are matched without case
-- (the code names dc_token also DC_token): run MariaDB/MySQL with lower_case_table_names=1.
create table client_info (
  chClientID varchar(20) not null primary key,
  chClientName varchar(100),
  chMsgCodeKey varchar(8),
  cStatusSearch char(1), cUserBind char(1), cUserUnbind char(1), cCheckServiceCode char(1),
  cCheckDualPass char(1), cCheckStaticPass char(1), cCheckDynamicPass char(1), cModifyStaticPass char(1),
  cModifyTempPass char(1), cEnableTempPass char(1), cDisableTempPass char(1), cTokenRecover char(1),
  cTokenDestroy char(1), cTokenLost char(1), cTokenUnlost char(1), cTokenEnable char(1), cTokenDisable char(1),
  cTokenUnlock char(1), cTokenSync char(1), cSMUserBind char(1), cSMUserUnbind char(1),
  cGetShortMessageCode char(1), cGetChallengeCode char(1),
  chReserved varchar(10)
);

create table rsa_token (
  iID int not null auto_increment primary key,
  iSerialNumber int, iDsInt int, iLastLogin int, iLenPrn int, iBirth int, iDeath int,
  chReserved varchar(12), chLoginID varchar(49), chUserName varchar(25),
  cHexPrn char(1), cPcard char(1), cNewPin char(1), cEnabled char(1), cAssigned char(1), cTokenType char(1),
  cPrnMode char(1), chPrivateData varchar(244), cDbFormat char(1), cPinDisabled char(1),
  chSerialNumber varchar(13), chFirstName varchar(50), iUserIndexInt int, chUserIndexString varchar(12),
  chDeviceID varchar(24), chNickName varchar(24)
);

create table dc_token (
  iSerialNumber int unsigned not null primary key,
  chSerialNumber varchar(12), iPrnLen int, iInterval int, iBirth int, iDeath int,
  cTokenType char(1), cHardwareToken char(1), cAlgorithmSData char(1), cAlgorithmToken char(1), iState int,
  cEnabled char(1), cAssigned char(1), cNextPrnMode char(1), cPinDisabled char(1), iLastLogin int,
  chUserLoginID varchar(48), chUserFirstName varchar(24), chUserLastName varchar(24),
  iMaxBadPins int, iNextTokencodeModeThreshold int, iMaxRepeateds int, iMaxBadNextTokencodes int, iPrecision int,
  iLargeWindowSeconds int, iMediumWindowSeconds int, iSmallWindowSeconds int,
  chReserved varchar(16), chPrivateData varchar(512)
);

create table vac_token (
  chSerial varchar(11) not null primary key,
  chAppName varchar(13), chDPFlags varchar(3), chBlob varchar(255), chAuthMode varchar(3), chReserved varchar(10)
);

create table token_stat (
  iEngineID int not null,
  chTokenSN varchar(12) not null,
  iTokenType int, iBindCount int,
  cDestroyed char(1), chDestroyedTime varchar(20), cDisabled char(1), chDisabledTime varchar(20),
  cLost char(1), chLostTime varchar(20), cLock char(1), chLockTime varchar(20),
  chStaticPwd varchar(100), cTempEnabled char(1), chTempPwd varchar(100), iErrorCounts int,
  chServiceCode varchar(100), chBirthTime varchar(20), chDeathTime varchar(20), chImportTime varchar(20),
  chReserved varchar(10),
  primary key (iEngineID, chTokenSN)
);

create table token_distribute (
  iEngineID int not null,
  chTokenSN varchar(20) not null,
  iBranchID int not null,
  iBindFlag int, chDistributeTime varchar(20), iTokenType int, chStateFlag varchar(20), chReserved varchar(256),
  primary key (iEngineID, chTokenSN, iBranchID)
);

create table branch_info (
  iBranchID int not null auto_increment primary key,
  chBranchName varchar(50)
);

create table server_config (
  chProcName varchar(50), iLogRate int, iLogFileSize int, iTcpPort int, iMaxProc int,
  iSMCodeTime int, iSMSPort int, chSMSAddress varchar(20),
  cMonEnable char(1), iMonPort int, chMonAddress varchar(20),
  iMaxErrorCounts int, iNextTokencodeMode int, iChallengeLen int, chCheckRule varchar(50),
  cConfigModified char(1), chReserved varchar(50)
);

-- The one row the code reads and updates.
insert into server_config values ('RALNEZO', 1, 10, 8000, 10, 60, 9000, 'localhost', '0', 9001, 'localhost', 5, 5, 6, '', '0', '');
