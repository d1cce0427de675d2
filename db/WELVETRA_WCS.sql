-- Database WELVETRA_WCS of GARVOZA.WCS on MariaDB 10.11 (lower_case_table_names=1, utf8mb4, sql_mode NO_ENGINE_SUBSTITUTION).
-- Schema and the seed rows that starting needs; no plant layout. Re-runnable: drops and recreates the database.
SET NAMES utf8mb4;
DROP DATABASE IF EXISTS WELVETRA_WCS;
CREATE DATABASE WELVETRA_WCS CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE USER IF NOT EXISTS 'wcs'@'localhost' IDENTIFIED BY 'wcs';
CREATE USER IF NOT EXISTS 'wcs'@'127.0.0.1' IDENTIFIED BY 'wcs';
ALTER USER 'wcs'@'localhost' IDENTIFIED BY 'wcs';
ALTER USER 'wcs'@'127.0.0.1' IDENTIFIED BY 'wcs';
GRANT ALL PRIVILEGES ON WELVETRA_WCS.* TO 'wcs'@'localhost';
GRANT ALL PRIVILEGES ON WELVETRA_WCS.* TO 'wcs'@'127.0.0.1';
USE WELVETRA_WCS;

-- Tasks ------------------------------------------------------------------------------------------

CREATE TABLE T_Manage_Task (
    FID int NOT NULL,
    F_ManageTaskKindIndex int NOT NULL,
    FCONTROLTASKTYPE int NULL,
    FIntoStepOK char(1) NOT NULL DEFAULT '0',
    FSTATUS int NOT NULL DEFAULT 0,
    FSTARTWAREHOUSE varchar(20) NULL,
    FSTARTDEVICE int NULL,
    FSTARTCELL varchar(20) NOT NULL DEFAULT '-',
    FENDWAREHOUSE varchar(20) NULL,
    FENDDEVICE int NULL,
    FENDCELL varchar(20) NOT NULL DEFAULT '-',
    FPALLETBARCODE varchar(100) NOT NULL DEFAULT '',
    FUseAwayFork varchar(10) NOT NULL DEFAULT '-',
    FTASKLEVEL int NOT NULL DEFAULT 0,
    FBEGTIME datetime NULL,
    FENDTIME datetime NULL,
    FSTACK int NOT NULL DEFAULT -1,
    FLANEWAY int NOT NULL DEFAULT -1,
    FMANAGEID varchar(50) NOT NULL DEFAULT '',
    FERRORCODE varchar(1000) NOT NULL DEFAULT '',
    FCurrentLocation int NOT NULL DEFAULT 0,
    FExceptionNO int NULL,
    F_RELATIVECONTORLID int NOT NULL DEFAULT -1,
    FStartCol int NOT NULL DEFAULT 0,
    FStartLayer int NOT NULL DEFAULT 0,
    FLOGIC_AREA varchar(50) NOT NULL DEFAULT '',
    FCONTORL_BATCH varchar(50) NOT NULL DEFAULT '',
    FREMARK varchar(200) NULL,
    BOX_LABLE varchar(200) NOT NULL DEFAULT '',
    BOX_QUANTITY int NOT NULL DEFAULT 0,
    UNPACK_QUANTITY int NOT NULL DEFAULT 0,
    IS_PICKUP tinyint(1) NOT NULL DEFAULT 0,
    PICKUP_TYPE int NOT NULL DEFAULT 0,
    PICKUP_LOCATION int NOT NULL DEFAULT 0,
    LAST_BOX_REMARK varchar(10) NOT NULL DEFAULT '',
    PRIMARY KEY (FID, F_ManageTaskKindIndex)
);

CREATE TABLE T_Monitor_Task (
    F_MonitorIndex int NOT NULL,
    F_ManageTaskIndex int NOT NULL DEFAULT 0,
    F_ManageTaskKindIndex int NOT NULL DEFAULT 0,
    F_MonitorTaskLevel int NOT NULL DEFAULT 0,
    F_DeviceIndex int NOT NULL DEFAULT 0,
    F_DeviceCommandIndex int NOT NULL DEFAULT 0,
    F_RouteID int NOT NULL DEFAULT 0,
    F_Status int NOT NULL DEFAULT 0,
    F_NumParam1 int NOT NULL DEFAULT 0,
    F_NumParam2 int NOT NULL DEFAULT 0,
    F_NumParam3 int NOT NULL DEFAULT 0,
    F_NumParam4 int NOT NULL DEFAULT 0,
    F_NumParam5 int NOT NULL DEFAULT 0,
    F_NumParam6 int NOT NULL DEFAULT 0,
    F_TxtParam varchar(100) NULL,
    F_AheadDetect varchar(1000) NULL,
    F_RunningLock varchar(200) NULL,
    F_UseAwayFork varchar(10) NOT NULL DEFAULT '-',
    F_CreateTime varchar(20) NULL,
    F_StartTime varchar(20) NULL,
    F_SendCount int NOT NULL DEFAULT 0,
    F_SendFlag char(1) NOT NULL DEFAULT '0',
    F_ErrorCode varchar(1000) NOT NULL DEFAULT '',
    F_Associate int NULL,
    F_AheadTrigger varchar(50) NOT NULL DEFAULT '',
    F_CurrentLocation int NOT NULL DEFAULT 0,
    F_AgvNo int NULL,
    F_PickUpLocation int NULL,
    PRIMARY KEY (F_MonitorIndex)
);

CREATE TABLE T_Monitor_Task_Child (
    F_Child_Index int NOT NULL,
    F_TargetX int NULL,
    F_TargetY int NULL,
    F_TargetZ int NULL,
    F_OriginX int NULL,
    F_OriginY int NULL,
    F_OriginZ int NULL,
    F_Order int NULL,
    F_DeviceKindIndex int NULL,
    F_DummyDeviceIndex int NULL,
    F_MonitorIndex int NULL,
    F_Status int NOT NULL DEFAULT 0
);

-- Counters: one row each
CREATE TABLE T_Base_Monitor_Task_Index (F_MonitorIndex int NOT NULL);
CREATE TABLE T_Monitor_Task_Child_Index (F_Child_Index int NOT NULL);
CREATE TABLE T_Base_Manage_Task_Index_Temp_Task (F_ManageTaskIndex int NOT NULL);
CREATE TABLE T_Base_Manage_Task_Index_Auto_Task (F_ManageTaskIndex int NOT NULL);
CREATE TABLE T_Base_Manage_Task_Index_Hand_Task (F_ManageTaskIndex int NOT NULL);

-- Devices and routes -----------------------------------------------------------------------------

CREATE TABLE T_Base_Device (
    F_DeviceIndex int NOT NULL,
    F_DeviceKindIndex int NOT NULL,
    F_DeviceName varchar(50) NOT NULL DEFAULT '',
    F_CommType varchar(20) NOT NULL DEFAULT 'OPCClient',
    F_DBW1Address int NULL,
    F_DBW2Address int NULL,
    F_DBWGetLength decimal(6,2) NULL,
    F_SplitByte int NULL,
    F_BindingDevice varchar(20) NULL,
    F_BindingDeviceOut varchar(20) NULL,
    F_BeDetected varchar(200) NOT NULL DEFAULT '',
    F_SendOutDetect varchar(20) NULL,
    F_DoubleFork varchar(2) NOT NULL DEFAULT '0',
    F_IfCorrelDoubleFork varchar(2) NOT NULL DEFAULT '0',
    F_UseCommonDB varchar(2) NOT NULL DEFAULT '0',
    F_OnlyDetectIO varchar(2) NOT NULL DEFAULT '0',
    F_LockedState int NOT NULL DEFAULT 0,
    F_ManTaskReserve int NOT NULL DEFAULT 0,
    F_ErrorTaskNo int NOT NULL DEFAULT 0,
    F_HaveGoods int NOT NULL DEFAULT 0,
    F_HaveGoodsDetect int NOT NULL DEFAULT 0,
    F_ErrorCode int NOT NULL DEFAULT 0,
    F_ErrorCount int NOT NULL DEFAULT 0,
    F_RunState varchar(500) NULL,
    F_CreateLock char(1) NOT NULL DEFAULT '0',
    F_CurrentLocation varchar(30) NULL,
    F_PALLETBARCODE varchar(100) NULL,
    F_NeedOptimize char(1) NOT NULL DEFAULT '0',
    F_KeyDevice char(1) NOT NULL DEFAULT '0',
    F_UnControl char(1) NOT NULL DEFAULT '0',
    F_MaxSendCount int NOT NULL DEFAULT 3,
    F_SendInterval int NOT NULL DEFAULT 0,
    PRIMARY KEY (F_DeviceIndex)
);

CREATE TABLE T_Base_Device_Kind (
    F_DeviceKindIndex int NOT NULL,
    F_DeviceKindName varchar(50) NOT NULL DEFAULT '',
    F_GoodsMoveKindIndex int NOT NULL DEFAULT 0,
    PRIMARY KEY (F_DeviceKindIndex)
);

CREATE TABLE T_Base_Device_Command (
    F_DeviceKindIndex int NOT NULL,
    F_DeviceCommandIndex int NOT NULL,
    F_DeviceCommandName varchar(50) NOT NULL DEFAULT '',
    PRIMARY KEY (F_DeviceKindIndex, F_DeviceCommandIndex)
);

-- The device error catalogue (BaseDeviceService.GetErrorInfo)
CREATE TABLE T_Base_Device_Error (
    F_ErrorIndex int NOT NULL,
    F_DeviceKindIndex int NOT NULL,
    F_ErrorCode int NOT NULL,
    F_ErrorName varchar(100) NOT NULL DEFAULT '',
    PRIMARY KEY (F_ErrorIndex),
    UNIQUE KEY (F_DeviceKindIndex, F_ErrorCode)
);

CREATE TABLE T_Base_Device_Error_Log (
    F_ManageTaskNo int NOT NULL,
    F_DeviceIndex int NOT NULL,
    F_ErrorIndex int NOT NULL,
    F_DateTime datetime NULL
);

CREATE TABLE T_Base_Route (
    F_RouteID int NOT NULL,
    F_StartDevice int NOT NULL,
    F_EndDevice int NOT NULL,
    F_RouteKind int NOT NULL DEFAULT 1,
    F_Status int NOT NULL DEFAULT 1,
    F_AutoUpdate int NOT NULL DEFAULT 1,
    F_UseAwayFork varchar(10) NOT NULL DEFAULT '-',
    PRIMARY KEY (F_RouteID)
);

-- F_RouteIDSub is the sub-route: T_Monitor_Task.F_RouteID holds it
CREATE TABLE T_Base_Route_Device (
    F_RouteIDSub int NOT NULL,
    F_RouteID int NOT NULL,
    F_DeviceIndex int NOT NULL,
    F_SerialNumber int NOT NULL,
    F_DeviceOrder int NOT NULL DEFAULT 0,
    F_OutsideAltDevice int NULL,
    F_InsideAltDevice int NULL,
    F_CorrelDoubleFork int NULL,
    PRIMARY KEY (F_RouteIDSub, F_SerialNumber)
);

CREATE TABLE T_Base_StackInfo (
    F_StackIndex int NOT NULL,
    PRIMARY KEY (F_StackIndex)
);

CREATE TABLE T_Base_LaneInfo (
    F_LaneDeviceIndex int NOT NULL,
    F_StackIndex int NOT NULL,
    F_MoveCellCode varchar(20) NULL,
    F_ForwardLimitX int NOT NULL DEFAULT 0,
    F_BackLimitX int NOT NULL DEFAULT 0,
    PRIMARY KEY (F_LaneDeviceIndex)
);

CREATE TABLE T_Base_Lane_Gate (
    F_LaneGateDeviceIndex int NOT NULL,
    F_LaneIndex int NOT NULL,
    F_ZXY varchar(20) NOT NULL DEFAULT '',
    F_HavingDetect varchar(20) NULL,
    F_HighDetect varchar(20) NULL,
    F_LowDetect varchar(20) NULL,
    F_RunLock char(1) NOT NULL DEFAULT '0',
    F_LogicHave int NOT NULL DEFAULT 0,
    PRIMARY KEY (F_LaneGateDeviceIndex)
);

CREATE TABLE T_Base_AGV_Gate (
    F_AGVGateDeviceIndex int NOT NULL,
    F_ChannelsIndex int NOT NULL DEFAULT 0,
    F_UseAwayFork varchar(10) NOT NULL DEFAULT '-',
    F_ADDRESS int NULL,
    PRIMARY KEY (F_AGVGateDeviceIndex)
);

CREATE TABLE T_Base_RGV_Gate (
    F_RGVGateDeviceIndex int NOT NULL,
    F_ChannelsIndex int NOT NULL DEFAULT 0,
    F_IFChannelLeft char(1) NOT NULL DEFAULT '0',
    PRIMARY KEY (F_RGVGateDeviceIndex)
);

CREATE TABLE T_Base_PLC_Ask (
    F_DeviceIndex int NOT NULL,
    F_BindingDevice int NOT NULL,
    F_Askkind int NOT NULL DEFAULT 0,
    F_TaskIndex int NULL,
    F_BarCode varchar(2000) NOT NULL DEFAULT '',
    F_Remark varchar(200) NULL,
    F_FirstProject varchar(20) NULL,
    F_BoxBarcode varchar(100) NULL,
    F_AskNo int NULL,
    F_BOX_LABLE varchar(200) NOT NULL DEFAULT '',
    PRIMARY KEY (F_DeviceIndex)
);

CREATE TABLE DEVICE_MONITOR (
    DEVICE_CODE int NOT NULL,
    DEVICE_CUR_STATUS int NOT NULL DEFAULT 0,
    HAVE_GOODS int NOT NULL DEFAULT 0,
    UPDATE_TIME varchar(19) NULL,
    PRIMARY KEY (DEVICE_CODE)
);

-- Warehouse, cells, WMS side ---------------------------------------------------------------------

CREATE TABLE T_Warehouse (
    F_WarehouseIndex varchar(20) NOT NULL,
    F_Description varchar(100) NOT NULL DEFAULT '',
    F_TASK_NO varchar(50) NOT NULL DEFAULT '',
    F_TASK_TYPE varchar(20) NOT NULL DEFAULT '',
    F_TASK_STATUS varchar(20) NOT NULL DEFAULT 'FREE',
    F_EQUIP_TYPE varchar(20) NOT NULL DEFAULT '',
    F_IO_WH_SORT_CODE varchar(50) NOT NULL DEFAULT '',
    F_LASTBOX_REACH_FLAG tinyint(1) NOT NULL DEFAULT 0,
    PRIMARY KEY (F_WarehouseIndex)
);

CREATE TABLE ST_CELL (
    FID int NOT NULL,
    FCELLCODE varchar(20) NOT NULL,
    FLaneWay int NOT NULL DEFAULT 0,
    FStack int NOT NULL DEFAULT 0,
    F_Z int NOT NULL DEFAULT 0,
    F_X int NOT NULL DEFAULT 0,
    F_Y int NOT NULL DEFAULT 0,
    FCELLSTATUS int NOT NULL DEFAULT 0,
    FRUNSTATUS int NOT NULL DEFAULT 0,
    FPALLETBARCODE varchar(100) NOT NULL DEFAULT '-',
    FBIAOZHI int NOT NULL DEFAULT 0,
    PRIMARY KEY (FID)
);

CREATE TABLE IO_RFID (
    STATION_CODE varchar(20) NOT NULL,
    split_flag int NOT NULL DEFAULT 0,
    SOURCE_CELL_CODE varchar(50) NULL,
    box_barcode varchar(100) NULL,
    READ_FLAG char(1) NOT NULL DEFAULT '0',
    HAVE_GOODS tinyint(1) NOT NULL DEFAULT 0,
    BEGIN_TIME varchar(32) NULL,
    PRIMARY KEY (STATION_CODE)
);

CREATE TABLE T_InTask_QTY (
    `count` int NOT NULL DEFAULT 0
);

CREATE TABLE T_Task_List (
    F_ID int NOT NULL AUTO_INCREMENT,
    METHOD_NAME varchar(100) NOT NULL DEFAULT '',
    XMLIN longtext NULL,
    task_status varchar(20) NOT NULL DEFAULT 'Waiting',
    PRIMARY KEY (F_ID)
);

CREATE TABLE T_ITEMTASKTYPE (
    FCODE varchar(10) NOT NULL,
    FNAME varchar(50) NOT NULL DEFAULT '',
    F_IOType int NOT NULL DEFAULT 0,
    PRIMARY KEY (FCODE)
);

CREATE TABLE T_Base_Users (
    F_UserID varchar(20) NOT NULL,
    F_UserName varchar(50) NOT NULL DEFAULT '',
    F_Password varchar(50) NOT NULL DEFAULT '',
    PRIMARY KEY (F_UserID)
);

-- Views ------------------------------------------------------------------------------------------

-- Read by position: [0] manage task index, [1] task kind, [2] monitor index
CREATE VIEW V_Monitor_Task AS
SELECT m.F_ManageTaskIndex AS 调度任务索引,
       CASE m.F_ManageTaskKindIndex WHEN 1 THEN '调度任务' WHEN 2 THEN '自动任务' WHEN 3 THEN '临时任务' WHEN 4 THEN '手工任务' ELSE '' END AS 任务类型,
       m.F_MonitorIndex AS 设备指令索引,
       m.F_TxtParam AS 表箱条码,
       d.F_DeviceName AS 设备名称,
       c.F_DeviceCommandName AS 设备命令名称,
       m.F_Status AS F_Status
FROM T_Monitor_Task m
LEFT JOIN T_Base_Device d ON d.F_DeviceIndex = m.F_DeviceIndex
LEFT JOIN T_Base_Device_Command c ON c.F_DeviceKindIndex = d.F_DeviceKindIndex AND c.F_DeviceCommandIndex = m.F_DeviceCommandIndex;

CREATE VIEW V_Manage_Task AS
SELECT FID AS 调度任务索引,
       CASE F_ManageTaskKindIndex WHEN 1 THEN '调度任务' WHEN 2 THEN '自动任务' WHEN 3 THEN '临时任务' WHEN 4 THEN '手工任务' ELSE '' END AS 任务类型,
       FPALLETBARCODE AS 表箱条码,
       FSTARTDEVICE AS 起点,
       FSTARTCELL AS 起点货位,
       FENDDEVICE AS 终点,
       FENDCELL AS 终点货位,
       FSTATUS AS F_Status
FROM T_Manage_Task;

-- One row per monitor task whose device is on its sub-route (CControl.GetSendInfo)
CREATE VIEW V_Monitor_Route_Device AS
SELECT m.F_MonitorIndex, m.F_ManageTaskIndex, m.F_ManageTaskKindIndex, m.F_DeviceIndex, m.F_DeviceCommandIndex, m.F_RouteID,
       m.F_NumParam1, m.F_NumParam2, m.F_NumParam3, m.F_NumParam4, m.F_NumParam5, m.F_NumParam6,
       m.F_TxtParam, m.F_AheadDetect, m.F_Associate, m.F_UseAwayFork, m.F_AgvNo, m.F_PickUpLocation,
       d.F_DeviceKindIndex, d.F_ManTaskReserve, d.F_LockedState,
       rd.F_SerialNumber, rd.F_OutsideAltDevice, rd.F_InsideAltDevice, rd.F_CorrelDoubleFork,
       r.F_StartDevice, r.F_EndDevice, r.F_RouteKind
FROM T_Monitor_Task m
JOIN T_Base_Device d ON d.F_DeviceIndex = m.F_DeviceIndex
JOIN T_Base_Route_Device rd ON rd.F_RouteIDSub = m.F_RouteID AND rd.F_DeviceIndex = m.F_DeviceIndex
JOIN T_Base_Route r ON r.F_RouteID = rd.F_RouteID;

-- Seed rows --------------------------------------------------------------------------------------

-- The PLC signal block: the whole DB2 block from byte 0
INSERT INTO T_Base_Device (F_DeviceIndex, F_DeviceKindIndex, F_DeviceName, F_CommType, F_DBW2Address, F_DBWGetLength)
VALUES (65534, 28, 'PLC信号块', 'OPCClient', 0, 64);

INSERT INTO T_Warehouse (F_WarehouseIndex, F_Description, F_TASK_NO, F_TASK_TYPE, F_TASK_STATUS, F_LASTBOX_REACH_FLAG)
VALUES ('1', '立体库', '', '', 'FREE', 0);

INSERT INTO T_Base_Monitor_Task_Index (F_MonitorIndex) VALUES (0);
INSERT INTO T_Monitor_Task_Child_Index (F_Child_Index) VALUES (0);
INSERT INTO T_Base_Manage_Task_Index_Temp_Task (F_ManageTaskIndex) VALUES (10000);
INSERT INTO T_Base_Manage_Task_Index_Auto_Task (F_ManageTaskIndex) VALUES (0);
INSERT INTO T_Base_Manage_Task_Index_Hand_Task (F_ManageTaskIndex) VALUES (20000);

-- CGetState reads `count` without a row check; 0 = no inbound task announced by the WMS
INSERT INTO T_InTask_QTY (`count`) VALUES (0);

INSERT INTO T_Base_Users (F_UserID, F_UserName, F_Password) VALUES ('admin', 'admin', '123');

INSERT INTO T_ITEMTASKTYPE (FCODE, FNAME, F_IOType) VALUES
    ('1', '入库', 1),
    ('2', '出库', 2),
    ('3', '移库', 1),
    ('-', '-', 0);

-- Kind 1 stacker, kind 2 conveyor
INSERT INTO T_Base_Device_Error (F_ErrorIndex, F_DeviceKindIndex, F_ErrorCode, F_ErrorName) VALUES
    (1, 1, 30, '急停'),
    (2, 1, 31, '货叉故障'),
    (3, 1, 32, '行走电机过载'),
    (4, 1, 33, '升降电机过载'),
    (5, 1, 34, '光电故障'),
    (6, 1, 35, '取货时货位无货'),
    (7, 1, 36, '送货时货位有货'),
    (8, 1, 37, '认址故障'),
    (9, 2, 30, '急停'),
    (10, 2, 31, '电机过载'),
    (11, 2, 32, '光电故障'),
    (12, 2, 33, '变频器故障'),
    (13, 2, 34, '输送超时'),
    (14, 2, 40, '外形检测超限');
