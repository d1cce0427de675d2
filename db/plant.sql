-- A small plant for the tests and the demo; load it after db/WELVETRA_WCS.sql:
--   mysql WELVETRA_WCS < tests/GARVOZA.WCS.Tests/plant.sql
-- Re-runnable: it empties the program-owned tables and puts the configuration back to this state.
--
--   9999 叠盘机 (stacking machine) -> 12004 机器人取放点 -> 11001 机器人 (kind 1, the stacker of lane 18001) -> cells
--   cells -> 11001 -> 12004 -> 12002 RFID站 -> 9999        12003 = the stacking machine's ask signal (T_Base_PLC_Ask)
--   9999 -> 12001 人工处理口 (manual handling)             12 cells 01-01-01 .. 02-03-02 (row-column-layer) on lane 18001
-- Key devices (F_KeyDevice): 11001, 12001. Routes: 1 inbound 9999 -> 18001, 2 outbound 18001 -> 9999, 3 move 9999 -> 12001.
-- PLC addresses (bytes): DB1 command areas 18 bytes each; DB2 status 12 bytes (robot) or 4 bytes (conveyors),
-- photo-eye bytes (F_SplitByte) 40-44; the signal block 65534 reads DB2 0-63 (bytes 48-63 are free).
SET NAMES utf8mb4;

DELETE FROM T_Monitor_Task;
DELETE FROM T_Monitor_Task_Child;
DELETE FROM T_Manage_Task;
DELETE FROM T_Base_Device_Error_Log;
DELETE FROM DEVICE_MONITOR;
DELETE FROM T_Task_List;
UPDATE T_InTask_QTY SET `count` = 0;
UPDATE T_Warehouse SET F_TASK_NO = '', F_TASK_TYPE = '', F_TASK_STATUS = 'FREE', F_EQUIP_TYPE = '', F_IO_WH_SORT_CODE = '', F_LASTBOX_REACH_FLAG = 0;

DELETE FROM T_Base_Device_Kind;
INSERT INTO T_Base_Device_Kind (F_DeviceKindIndex, F_DeviceKindName, F_GoodsMoveKindIndex) VALUES
    (1, '机器人', 1),
    (2, '输送机', 1),
    (10, '巷道', 0),
    (28, 'PLC信号块', 0);

-- Every kind on a route needs a row here (the route queries join it); -1 = no command
DELETE FROM T_Base_Device_Command;
INSERT INTO T_Base_Device_Command (F_DeviceKindIndex, F_DeviceCommandIndex, F_DeviceCommandName) VALUES
    (1, 4, '取货'),
    (1, 5, '送货'),
    (2, 6, '输送'),
    (10, -1, '-');

-- F_BeDetected '' (not NULL): CDisassembleTask appends it with .ToString()
DELETE FROM T_Base_Device WHERE F_DeviceIndex <> 65534;
UPDATE T_Base_Device SET F_DBW2Address = 0, F_DBWGetLength = 64, F_LockedState = 0, F_ErrorCode = 0 WHERE F_DeviceIndex = 65534;
INSERT INTO T_Base_Device (F_DeviceIndex, F_DeviceKindIndex, F_DeviceName, F_CommType, F_DBW1Address, F_DBW2Address, F_DBWGetLength, F_SplitByte, F_SendOutDetect, F_BeDetected, F_KeyDevice) VALUES
    (11001, 1, '机器人', 'OPCClient', 0, 0, 12, NULL, NULL, '', '1'),
    (12001, 2, '人工处理口', 'OPCClient', 18, 16, 4, 40, NULL, '', '1'),
    (12002, 2, 'RFID站', 'OPCClient', 36, 20, 4, 41, NULL, '', '0'),
    (12003, 2, '叠盘机请求', 'OPCClient', 54, 24, 4, 42, NULL, '', '0'),
    (12004, 2, '机器人取放点', 'OPCClient', 72, 28, 4, 43, NULL, '', '0'),
    (9999, 2, '叠盘机', 'OPCClient', 90, 32, 4, 44, '9999.0', '', '0'),
    (18001, 10, '1号巷道', 'OPCClient', NULL, NULL, NULL, NULL, NULL, '', '0');

DELETE FROM T_Base_StackInfo;
INSERT INTO T_Base_StackInfo (F_StackIndex) VALUES (11001);
DELETE FROM T_Base_LaneInfo;
INSERT INTO T_Base_LaneInfo (F_LaneDeviceIndex, F_StackIndex) VALUES (18001, 11001);
-- The robot's pick/drop point in front of the rack (row 1, column 0, layer 1)
DELETE FROM T_Base_Lane_Gate;
INSERT INTO T_Base_Lane_Gate (F_LaneGateDeviceIndex, F_LaneIndex, F_ZXY) VALUES (12004, 18001, '01-00-01');
DELETE FROM T_Base_AGV_Gate;
DELETE FROM T_Base_RGV_Gate;

DELETE FROM T_Base_Route;
INSERT INTO T_Base_Route (F_RouteID, F_StartDevice, F_EndDevice, F_RouteKind, F_Status, F_AutoUpdate, F_UseAwayFork) VALUES
    (1, 9999, 18001, 1, 1, 1, '-'),
    (2, 18001, 9999, 2, 1, 1, '-'),
    (3, 9999, 12001, 1, 1, 1, '-');
-- One sub-route per route (F_RouteIDSub = F_RouteID); F_DeviceOrder: 6 convey, 4 pick, -1 none
DELETE FROM T_Base_Route_Device;
INSERT INTO T_Base_Route_Device (F_RouteIDSub, F_RouteID, F_DeviceIndex, F_SerialNumber, F_DeviceOrder) VALUES
    (1, 1, 9999, 1, 6),
    (1, 1, 12004, 2, 6),
    (1, 1, 11001, 3, 4),
    (1, 1, 18001, 4, -1),
    (2, 2, 18001, 1, -1),
    (2, 2, 11001, 2, 4),
    (2, 2, 12004, 3, 6),
    (2, 2, 12002, 4, 6),
    (2, 2, 9999, 5, 6),
    (3, 3, 9999, 1, 6),
    (3, 3, 12001, 2, 6);

-- 12002 reads RFID tags (ask kind 6); 12003 signals a full stack on the stacking machine 9999 (ask kind 2)
DELETE FROM T_Base_PLC_Ask;
INSERT INTO T_Base_PLC_Ask (F_DeviceIndex, F_BindingDevice, F_Askkind, F_BarCode, F_FirstProject, F_BOX_LABLE) VALUES
    (12002, 12002, 6, '', NULL, ''),
    (12003, 9999, 2, '', NULL, '');
DELETE FROM IO_RFID;
INSERT INTO IO_RFID (STATION_CODE, split_flag, SOURCE_CELL_CODE, box_barcode, READ_FLAG, HAVE_GOODS, BEGIN_TIME) VALUES
    ('12002', 0, NULL, NULL, '0', 0, NULL);

-- The same 12 locations as the WMS stand-in, all empty
DELETE FROM ST_CELL;
INSERT INTO ST_CELL (FID, FCELLCODE, FLaneWay, FStack, F_Z, F_X, F_Y) VALUES
    (1, '01-01-01', 18001, 11001, 1, 1, 1),
    (2, '01-01-02', 18001, 11001, 1, 1, 2),
    (3, '01-02-01', 18001, 11001, 1, 2, 1),
    (4, '01-02-02', 18001, 11001, 1, 2, 2),
    (5, '01-03-01', 18001, 11001, 1, 3, 1),
    (6, '01-03-02', 18001, 11001, 1, 3, 2),
    (7, '02-01-01', 18001, 11001, 2, 1, 1),
    (8, '02-01-02', 18001, 11001, 2, 1, 2),
    (9, '02-02-01', 18001, 11001, 2, 2, 1),
    (10, '02-02-02', 18001, 11001, 2, 2, 2),
    (11, '02-03-01', 18001, 11001, 2, 3, 1),
    (12, '02-03-02', 18001, 11001, 2, 3, 2);
