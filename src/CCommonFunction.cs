/*
 * Allocates rolling task indexes from counter tables and reads or updates monitor-task,
 * manage-task and device rows for the dispatcher, all through DbHelperSQL. GetMonitorIndex and
 * GetTempManageIdx each read their counter and step it with wraparound. Each skips values already
 * held by existing tasks by recording them and recursing, then writes the chosen value back so the
 * next call starts after it. SendOrderSuccess is the main state change: after a command goes out
 * it marks the monitor task running, locks devices, and stores lane, stacker and reservation data
 * on the manage task. The lookups return -1, null, "0" or an empty string when no row matches, and
 * several methods fill DisassembleTaskError before rethrowing.
 */
using System;
using System.Data;
using GARVOZA.DataService;
using GARVOZA.DBUtility;
using GARVOZA.Model;

namespace GARVOZA.WCS
{
   public class CCommonFunction
    {
       /// <summary>
       /// Device record fetched by GetSendOutDetect; each call overwrites it, so it holds only the
       /// most recently queried device for this instance.
       /// </summary>
       private MDevice devinfo; 

       #region 属性
       #region 错误信息
       /// <summary>
       /// Message of the last failure caught in GetMonitorIndex, GetTempManageIdx,
       /// RecordMaxTempManageTaskFID or GetMonitorChildIndex. It is set just before the exception
       /// is rethrown and nothing here clears it on success.
       /// </summary>
       public string DisassembleTaskError
       {
           get { return _DisassembleTaskError; }
           set { _DisassembleTaskError = value; }
       }
       /// <summary>
       /// 错误信息
       /// </summary>
       private string _DisassembleTaskError =""; 
       #endregion
       #endregion

       /// <summary>
       /// 获得指定调度任务的监测索引号
       /// </summary>
       /// <param name="managerTaskIndex"></param>
       /// <param name="manageTaskKindIdx"></param>
       /// <returns></returns>
       public int GetMonitorIndex(int managerTaskIndex, int managerTaskKindIndex)
       {
           DataView myDataView;
           try
           {
               // Monitor indexes run from 1 to 31999: the stored counter plus one is used, and a
               // missing row or NULL starts at 1. Reaching 32000 wraps to 1, so a stored 31998
               // yields 31999 while a stored 31999 yields 1.
               int myTaskIndex = 0;
               string tsql = "SELECT F_MonitorIndex FROM T_Base_Monitor_Task_Index";
               myDataView = DbHelperSQL.Query(tsql).Tables[0].DefaultView;
               if ((myDataView.Count > 0) && (myDataView[0]["F_MonitorIndex"] != System.DBNull.Value))
               {
                   myTaskIndex = Convert.ToInt32(myDataView[0]["F_MonitorIndex"]) + 1;
                   if (myTaskIndex >= 32000)
                   {
                       myTaskIndex = 1;
                   }
               }
               else
               {
                   myTaskIndex = 1;
               }
               // An index already used in T_Monitor_Task is written to the counter and the method
               // recurses one past it. For example, with counter 4 and tasks 5 and 6 present, the
               // calls try 5 and 6 and return 7.
               if (IFExitMonitorIndex(myTaskIndex))
               {
                   UpdateMonitorIndex(myTaskIndex);
                   myTaskIndex = GetMonitorIndex(managerTaskIndex, managerTaskKindIndex);
               }
               // UpdateMonitorIndex updates without a WHERE clause, so the table is meant to hold
               // one row. If it is empty the row is created.
               UpdateMonitorIndex(myTaskIndex);
               return myTaskIndex;
           }
           catch (Exception e)
           {
               DisassembleTaskError = "获得指定调度任务的设备指令索引失败！" + e.Message;
               throw e;
           }
           finally
           {
               myDataView = null;
           }
       }

       /// <summary>
       /// 判断是否存在此监测索引
       /// </summary>
       /// <param name="Monitorindex"></param>
       /// <returns></returns>
       private bool IFExitMonitorIndex(int Monitorindex)
       {
           DataView myDataView;
           try
           {
               // True when a monitor task row already uses this index; GetMonitorIndex relies on
               // it to skip occupied values.
               myDataView = DbHelperSQL.Query("SELECT F_MonitorIndex FROM T_Monitor_Task WHERE (F_MonitorIndex = " + Monitorindex + ")").Tables[0].DefaultView;
               if (myDataView.Count > 0)
               {
                   return true;
               }
               else
               {
                   return false;
               }
           }
           catch (Exception e)
           {
               throw e;
           }
           finally
           {
               myDataView = null;
           }
       }
       
       /// <summary>
       /// 更新监测索引
       /// </summary>
       /// <param name="MonitorIndex"></param>
       public void UpdateMonitorIndex(int MonitorIndex) // 改记录指定调度任务的监测任务索引
       {
           #region 更新监测索引
           //由于宏变量对于不同的线程来说使用的是同一变量，由于更新资料库不是同步的，
           //每次读资料库均有可能读到的是一样的索引，这样资料就会存在错误
           //先从资料库读资料，然后再将更新后的值写入资料库，这样每次从资料库读取的索引均不同。
           if (DbHelperSQL.ExecuteSql("update T_Base_Monitor_Task_Index set F_MonitorIndex=" + MonitorIndex) == 0)
           {
               // Reached only when the unfiltered update affected no rows; once this row exists,
               // later calls take the update path.
               DbHelperSQL.ExecuteSql("insert into T_Base_Monitor_Task_Index (F_MonitorIndex) values (@F_MonitorIndex)", new System.Data.SqlClient.SqlParameter("@F_MonitorIndex", MonitorIndex));
           }
           #endregion
       }
       
       /// <summary>
       /// 获取临时任务的索引
       /// </summary>
       /// <returns></returns>
       public int GetTempManageIdx()
       {
           DataSet MyDateSet;
           try
           {
               // Temporary manage-task indexes run from 10001 to 19997. The stored value plus one
               // is used unless it reaches 19998, so stored 19996 gives 19997 and stored 19997
               // wraps to 10001; an empty table also starts at 10001.
               int myidx = 10001;
               MyDateSet = DbHelperSQL.Query("SELECT F_ManageTaskIndex FROM T_Base_Manage_Task_Index_Temp_Task");
           
               if (MyDateSet.Tables[0].DefaultView.Count > 0)
               {
                   if (Convert.ToInt32(MyDateSet.Tables[0].DefaultView[0]["F_ManageTaskIndex"]) + 1 >= 19998)
                   {
                       myidx = 10001;
                   }
                   else
                   {
                       myidx = Convert.ToInt32(MyDateSet.Tables[0].DefaultView[0]["F_ManageTaskIndex"]) + 1;
                   }
               }
               else
               {
                   myidx = 10001;
               }
               // An index already held by a kind-2 manage task is recorded and the method recurses
               // from it, so occupied values are stepped over. A free value is recorded before it
               // is returned, so the next call begins after it.
               if (IFExitTempManageIndex(myidx))
               {
                   RecordMaxTempManageTaskFID(myidx);
                   myidx = GetTempManageIdx();
                   return myidx;
               }
               else
               {
                   RecordMaxTempManageTaskFID(myidx);
                   return myidx;
               }
           }
           catch (Exception e)
           {
               DisassembleTaskError = "获得指定调度任务的临时任务索引失败，" + e.Message;
               throw e;
           }
           finally
           {
               MyDateSet = null;
           }
       }
       
       /// <summary>
       /// 判断是否存在此临时任务索引
       /// </summary>
       /// <param name="fid"></param>
       /// <returns></returns>
       private bool IFExitTempManageIndex(int fid)
       {
           DataView myDataView;
           try
           {
               // Occupancy is checked only among manage tasks with F_ManageTaskKindIndex 2,
               // matched on fid.
               myDataView = DbHelperSQL.Query("SELECT fid FROM T_Manage_Task WHERE (F_ManageTaskKindIndex=2 and fid = " + fid + ")").Tables[0].DefaultView;
               if (myDataView.Count > 0)
               {
                   return true;
               }
               else
               {
                   return false;
               }
           }
           catch (Exception e)
           {
               throw e;
           }
           finally
           {
               myDataView = null;
           }
       }
       
       /// <summary>
       /// 记录临时任务最大的FID
       /// </summary>
       /// <param name="fid"></param>
       private void RecordMaxTempManageTaskFID(int fid) // 记录指定调度任务的临时任务最大索引并返回它
       {
           DataView MyDataView;
           try
           {
               MyDataView = DbHelperSQL.Query("select F_ManageTaskIndex from T_Base_Manage_Task_Index_Temp_Task").Tables[0].DefaultView;
               // Updates the counter row when present and creates it on first use.
               if (MyDataView.Count > 0)
               {
                   DbHelperSQL.ExecuteSql("UPDATE T_Base_Manage_Task_Index_Temp_Task SET F_ManageTaskIndex =" + fid);
               }
               else
               {
                   DbHelperSQL.ExecuteSql("INSERT INTO T_Base_Manage_Task_Index_Temp_Task (F_ManageTaskIndex)VALUES (" + fid + ")");
               }
           }
           catch (Exception e)
           {
               // When this exception passes back through GetTempManageIdx, its own catch
               // overwrites this message with its own text.
               DisassembleTaskError = "获得记录调度任务最大任务索引失败，" + e.Message;
               throw e;
           }
           finally
           {
               MyDataView = null;
           }
       }
       
       /// <summary>
       /// 
       /// </summary>
       /// <param name="taskKindIndex"></param>
       /// <param name="Managefid"></param>
       /// <param name="MonitorIdx"></param>
       /// <param name="deviceidx"></param>
       /// <param name="detailidx"></param>
       public void SendOrderSuccess(int taskKindIndex, int Managefid, int MonitorIdx, int deviceidx, int detailidx)
       {
           // Records that the command of monitor task MonitorIdx has been sent to device
           // deviceidx. It stamps the monitor task, locks the device and any devices listed in
           // F_RunningLock, stores lane and reservation data, and sets FSTATUS to 1 on the manage
           // task.
           string Sensor = "";
           string lock_dev = "";
           char[] pp = new char[1];
           string[] arry;
           DataView MyDateView;
           try
           {
               int devkindidx = BaseDeviceService.GetDeviceKindIdx(deviceidx);
               int OrderIdx = GetDeviceOrderFromMonitor(MonitorIdx);
               string time = DateTime.Now.ToString("u");
               // Format "u" gives yyyy-MM-dd HH:mm:ssZ without converting the local time; dropping
               // the last character leaves a plain timestamp string for the SQL text.
               time = time.Substring(0, time.Length - 1);//去掉Z
               // The F_Status=0 filter means only a waiting task is moved to status 1, timestamped
               // and counted; repeating the call for a task already running leaves this row
               // unchanged.
               DbHelperSQL.ExecuteSql("update T_Monitor_Task set F_StartTime='" + time + "',F_Status=1,F_SendCount=F_SendCount+1 where F_Status=0 and F_MonitorIndex=" + MonitorIdx);
               if (taskKindIndex != 4)
               {
                   // Outside task kind 4, the sending device is locked with the monitor index,
                   // except for device kinds 5, 6 and 2 and for command 6. A missing command reads
                   // as -1 and does not match 6.
                   if (devkindidx != 5 && devkindidx != 6 && devkindidx != 2 && OrderIdx != 6)
                   {
                       DbHelperSQL.ExecuteSql("update T_Base_device set F_LockedState=" + MonitorIdx + " where   F_DeviceIndex=" + deviceidx);
                   }
               }   
               if (devkindidx == 1)
               {
                   // For device kind 1 the lane is looked up by stacker index. If none is
                   // configured, FLANEWAY is written as 0, and FSTACK always receives the sending
                   // device.
                   MyDateView = DbHelperSQL.Query("SELECT F_LaneDeviceIndex,F_StackIndex  FROM T_Base_LaneInfo where F_StackIndex=" + deviceidx).Tables[0].DefaultView;                    
                   int indlane = 0;
                   if (MyDateView.Count > 0)
                   {
                       indlane = Convert.ToInt32(MyDateView[0]["F_LaneDeviceIndex"]);
                   }
                   DbHelperSQL.ExecuteSql("update T_Manage_Task set FLANEWAY=" + indlane
                       + ",FSTACK=" + deviceidx
                       + " where F_ManageTaskKindIndex=" + taskKindIndex + " and FID=" + Managefid
                      );
               }
               if (taskKindIndex != 4)
               {
                   if (devkindidx == 4
                       || devkindidx == 1)
                   {
                       // taskKindIndex and Managefid are appended as text rather than added, so
                       // kind 1 with fid 123 stores 1123.
                       DbHelperSQL.ExecuteSql("UPDATE T_Base_Device SET F_ManTaskReserve = " + taskKindIndex + Managefid + " WHERE (F_DeviceIndex = " + deviceidx + ")");
                   }
               }
               // Runs for every task kind and device, after the device-specific steps above.
               DbHelperSQL.ExecuteSql("update T_Manage_Task set FSTATUS='1' where F_ManageTaskKindIndex=" + taskKindIndex + " and FID=" + Managefid);

               Sensor = GetAssociateDevice(MonitorIdx);
               if (Sensor == "")
                   Sensor = null;
               if (Sensor != null)
               {
                   pp[0] = '-';
                   // GetAssociateDevice returns "device-command" or null; only the part before '-'
                   // is kept, so "7-3" becomes "7".
                   arry = Sensor.Split(pp);
                   Sensor = arry[0];
               }
               pp[0] = ';';
               // F_RunningLock holds device indexes separated by ';'. A NULL column reads as an
               // empty string, and then no extra device is locked.
               lock_dev = GetLockedDeviceIndex(MonitorIdx);
               if (lock_dev != "")
               {                   
                   arry = lock_dev.Split(pp);
                   for (int i = arry.GetLowerBound(0); i <= arry.GetUpperBound(0); i++)
                   {
                       
                       // Every listed device gets this monitor index as its lock, except the
                       // associated device. When there is no associated device, Sensor is null and
                       // Convert.ToInt32 gives 0.
                       DbHelperSQL.ExecuteSql("update T_Base_device set F_LockedState=" + MonitorIdx + " where F_DeviceIndex=" + Convert.ToInt32(arry[i]) + "and F_DeviceIndex<>" + Convert.ToInt32(Sensor));
                    }
               }
           }
           catch (Exception e)
           {
               throw e;
           }
           finally
           {
               pp = null;
               arry = null;
               MyDateView = null;
           }
       }
       
       /// <summary>
       /// 获取监测任务封锁的设备
       /// </summary>
       /// <param name="MonitorIndex"></param>
       /// <returns></returns>
       private string GetLockedDeviceIndex(int MonitorIndex)
       {
           DataSet MyDateSet;
           try
           {
               // Returns the raw F_RunningLock text, or an empty string when no monitor task has
               // this index.
               string tsql = "select F_RunningLock from T_Monitor_Task where F_MonitorIndex=" + MonitorIndex;
               MyDateSet = DbHelperSQL.Query(tsql);
               if (MyDateSet.Tables[0].DefaultView.Count > 0)
               {
                   return MyDateSet.Tables[0].DefaultView[0]["F_RunningLock"].ToString();
               }
               else
               {
                   return "";
               }
           }
           catch (Exception e)
           {
               throw e;
           }
           finally
           {
               MyDateSet = null;
           }
       }
       
       /// <summary>
       /// 
       /// </summary>
       /// <param name="MonitorIndex"></param>
       /// <returns></returns>
       private string GetAssociateDevice(int MonitorIndex)
       {
           DataView MyDateView;
           DataView MyDateView_associate;
           try
           {
               // Follows F_Associate to another monitor task and returns that task's device index
               // and command index joined by '-'. The result is null when the column is NULL or
               // the referenced task row does not exist.
               string tsql = "select F_Associate from T_Monitor_Task where (F_Associate IS NOT NULL) and F_MonitorIndex=" + MonitorIndex;
               MyDateView = DbHelperSQL.Query(tsql).Tables[0].DefaultView;
               if (MyDateView.Count > 0)
               {
                   tsql = "select F_DeviceIndex,F_DeviceCommandIndex from T_Monitor_Task where F_MonitorIndex=" + MyDateView[0]["F_Associate"];
                   MyDateView_associate = DbHelperSQL.Query(tsql).Tables[0].DefaultView;
                   if (MyDateView_associate.Count > 0)
                   {
                       return MyDateView_associate[0]["F_DeviceIndex"].ToString() + "-" + MyDateView_associate[0]["F_DeviceCommandIndex"].ToString();
                   }
                   else
                   {
                       return null;
                   }
               }
               else
               {
                   return null;
               }
           }
           catch (Exception e)
           {
               throw e;
           }
           finally
           {
               MyDateView = null;
               MyDateView_associate = null;
           }
       }
       /// <summary>
       /// 获取堆垛机坐标值
       /// </summary>
       /// <param name="TaskIdx">监测任务号</param>
       /// <returns></returns>
       public int[] GetCoordinatesFromMonitorTask(int TaskIdx) // 从监测任务里获取相应的货位坐标
       {
           DataView MyDateView;
           int[] coordinates;
           try
           {
               // Returns F_NumParam1 to F_NumParam6 in order as a six-element array, or null when
               // the monitor task does not exist.
               MyDateView = DbHelperSQL.Query("select * from T_Monitor_Task where F_MonitorIndex=" + TaskIdx).Tables[0].DefaultView;
               coordinates = new int[6];
               if (MyDateView.Count > 0)
               {
                   coordinates[0] = Convert.ToInt32(MyDateView[0]["F_NumParam1"]);
                   coordinates[1] = Convert.ToInt32(MyDateView[0]["F_NumParam2"]);
                   coordinates[2] = Convert.ToInt32(MyDateView[0]["F_NumParam3"]);
                   coordinates[3] = Convert.ToInt32(MyDateView[0]["F_NumParam4"]);
                   coordinates[4] = Convert.ToInt32(MyDateView[0]["F_NumParam5"]);
                   coordinates[5] = Convert.ToInt32(MyDateView[0]["F_NumParam6"]);
                   return coordinates;
               }
               else
               {
                   return null;
               }
           }
           catch (Exception e)
           {
               throw e;
           }
           finally
           {
               MyDateView = null;
               coordinates = null;
           }
       }

       /// <summary>
       /// //获得监测任务的指令索引
       /// </summary>
       /// <param name="MonitorIndex"></param>
       /// <returns></returns>
       public int GetDeviceOrderFromMonitor(int MonitorIndex) // 获得监测任务的指令索引
       {
           DataView MyDateView;
           try
           {
               // -1 covers both a missing task and a NULL command index.
               string tsql = "select F_DeviceCommandIndex from T_Monitor_Task where (F_DeviceCommandIndex IS NOT NULL) and F_MonitorIndex=" + MonitorIndex;
               MyDateView = DbHelperSQL.Query(tsql).Tables[0].DefaultView;
               if (MyDateView.Count > 0)
               {
                   return Convert.ToInt32(MyDateView[0]["F_DeviceCommandIndex"]);
               }
               else
               {
                   return -1;
               }
           }
           catch (Exception e)
           {
               throw e;
           }
           finally
           {
               MyDateView = null;
           }
       }
       /// <summary>
       /// //获得监测任务的总任务索引
       /// </summary>
       /// <param name="monitorIdx"></param>
       /// <returns></returns>
       public int GetManageTaskIndexfromMonitor(int monitorIdx)
       {
           DataView MyDateView;
           try
           {
               // -1 when no monitor task has this index.
               MyDateView = DbHelperSQL.Query("SELECT F_ManageTaskIndex FROM T_Monitor_Task WHERE (F_MonitorIndex = " + monitorIdx + ")").Tables[0].DefaultView;
               if (MyDateView.Count > 0)
               {
                   return Convert.ToInt32(MyDateView[0]["F_ManageTaskIndex"]);
               }
               else
               {
                   return -1;
               }
           }
           catch (Exception e)
           {
               throw e;
           }
           finally
           {
               MyDateView = null;
           }
       }
       /// <summary>
       /// 获得监测任务的调度任务种类
       /// </summary>
       /// <param name="monitorIdx"></param>
       /// <returns></returns>
       public int GetManageTaskKindIndexFromMonitor(int monitorIdx)
       {
           DataView MyDateView;
           try
           {
               // -1 when no monitor task has this index, the same convention as
               // GetManageTaskIndexfromMonitor.
               MyDateView = DbHelperSQL.Query("SELECT F_ManageTaskKindIndex FROM T_Monitor_Task WHERE (F_MonitorIndex = " + monitorIdx + ")").Tables[0].DefaultView;
               if (MyDateView.Count > 0)
               {
                   return Convert.ToInt32(MyDateView[0]["F_ManageTaskKindIndex"]);
               }
               else
               {
                   return -1;
               }
           }
           catch (Exception e)
           {
               throw e;
           }
           finally
           {
               MyDateView = null;
           }
       }
       /// <summary>
       /// 获得调度任务的控制任务类型
       /// </summary>
       /// <param name="taskKindIndex"></param>
       /// <param name="Managefid"></param>
       /// <returns></returns>
       public int GetFCONTROLTASKTYPEFromManageTask(int taskKindIndex, int Managefid)
       {
           DataView MyDateView;
           try
           {
               // Matches on FID and task kind together; -1 covers both a missing row and a NULL
               // FCONTROLTASKTYPE.
               MyDateView = DbHelperSQL.Query("SELECT FCONTROLTASKTYPE FROM T_Manage_Task WHERE (FID = " + Managefid + ") AND (F_ManageTaskKindIndex = " + taskKindIndex + ")").Tables[0].DefaultView;
               if (MyDateView.Count > 0)
               {
                   if (MyDateView[0]["FCONTROLTASKTYPE"] == System.DBNull.Value) return -1;
                   return Convert.ToInt32(MyDateView[0]["FCONTROLTASKTYPE"]);
               }
               else
               {
                   return -1;
               }
           }
           catch (Exception e)
           {
               throw e;
           }
           finally
           {
               MyDateView = null;
           }
       }

       /// <summary>
       /// 优化堆垛机
       /// </summary>
       /// <param name="DeviceIdx">堆垛机编号</param>
       /// <returns></returns>
       public bool NeedOptimize(int DeviceIdx)
       {
           DataView MyDateView;
           try
           {
               // True only when the device row exists and F_NeedOptimize equals the text '1'.
               MyDateView = DbHelperSQL.Query("SELECT F_DeviceIndex, F_NeedOptimize FROM T_Base_Device where F_DeviceIndex=" + DeviceIdx + " and  F_NeedOptimize='1'").Tables[0].DefaultView;
               if (MyDateView.Count > 0)
               {
                   return true;
               }
               else
               {
                   return false;
               }
           }
           catch (Exception e)
           {
               throw e;
           }
           finally
           {
               MyDateView = null;
           }
       }

       /// <summary>
       /// T_Monitor_Task_Child 插入堆垛机优化流程任务
       /// </summary>
       /// <param name="MonitorIndex">监测任务索引</param>
       public void InsertMonitorOptimizeChildTask(int MonitorIndex)
       {
           int[] MonitorChildpara;
           string insertSql;
           try
           {
               // Column mapping from the GetMonitorChildIndex array: target X, Y and Z take slots
               // 2, 3 and 1, and origin X, Y and Z take slots 5, 6 and 4. Slot 0 is the new child
               // index, 7 the command, 8 the device kind and 9 the device; F_Status starts at 0.
               MonitorChildpara = GetMonitorChildIndex(MonitorIndex);//获得monitorChildIndex
               insertSql = "INSERT INTO T_Monitor_Task_Child"
                         + "(F_Child_Index, F_TargetX, F_TargetY, F_TargetZ, F_OriginX, F_OriginY, F_OriginZ, F_Order,"
                         + "F_DeviceKindIndex,F_DummyDeviceIndex,F_MonitorIndex, F_Status)VALUES "
                         + "(" + MonitorChildpara[0] + "," + MonitorChildpara[2] + "," + MonitorChildpara[3] + "," + MonitorChildpara[1] + "," + MonitorChildpara[5] + ","
                         + MonitorChildpara[6] + "," + MonitorChildpara[4] + "," + MonitorChildpara[7] + "," +
                         MonitorChildpara[8] + "," + MonitorChildpara[9] + "," + MonitorIndex + ",0)";
               DbHelperSQL.ExecuteSql(insertSql);
           }
           catch (Exception e)
           {
               throw e;
           }
       }

       /// <summary>
       /// 从监测任务里获取监测任务子任务索引、以及其它参数(目标/初始坐标等)
       /// </summary>
       /// <param name="monitorTaskIndex"></param>
       /// <returns></returns>
       private int[] GetMonitorChildIndex(int monitorTaskIndex)
       {
           // Slot layout: 0 child index, 1 to 6 F_NumParam1 to F_NumParam6, 7 command index, 8
           // device kind, 9 device index.
           int[] myMonitorChildIndex = new int[10];
           DataView MyDateView;
           DataView MyDateSet;
           try
           {
               // The device kind comes from joining the monitor task to T_Base_Device on device
               // index. With no match, null is returned before any child index is consumed.
               MyDateView = DbHelperSQL.Query("SELECT T_Base_Device.F_DeviceIndex,T_Base_Device.F_DeviceKindIndex,T_Monitor_Task.F_DeviceCommandIndex,F_NumParam1,F_NumParam2,F_NumParam3,F_NumParam4,F_NumParam5,F_NumParam6 FROM T_Monitor_Task,T_Base_Device " +
                   "WHERE (T_Monitor_Task.F_MonitorIndex = " + monitorTaskIndex + ") and  (T_Monitor_Task.F_DeviceIndex = T_Base_Device.F_DeviceIndex)").Tables[0].DefaultView;
               int deviceKindIndex;
               if (MyDateView.Count > 0)
               {
                   deviceKindIndex = Convert.ToInt32(MyDateView[0]["F_DeviceKindIndex"]);
                   myMonitorChildIndex[9] = Convert.ToInt32(MyDateView[0]["F_DeviceIndex"]);
                   myMonitorChildIndex[8] = deviceKindIndex;
                   myMonitorChildIndex[7] = Convert.ToInt32(MyDateView[0]["F_DeviceCommandIndex"]);
                   myMonitorChildIndex[1] = Convert.ToInt32(MyDateView[0]["F_NumParam1"]);
                   myMonitorChildIndex[2] = Convert.ToInt32(MyDateView[0]["F_NumParam2"]);
                   myMonitorChildIndex[3] = Convert.ToInt32(MyDateView[0]["F_NumParam3"]);
                   myMonitorChildIndex[4] = Convert.ToInt32(MyDateView[0]["F_NumParam4"]);
                   myMonitorChildIndex[5] = Convert.ToInt32(MyDateView[0]["F_NumParam5"]);
                   myMonitorChildIndex[6] = Convert.ToInt32(MyDateView[0]["F_NumParam6"]);
               }
               else
               {
                   return null;
               }
               string tsql = "SELECT F_Child_Index FROM T_Monitor_Task_Child_Index";
               MyDateSet = DbHelperSQL.Query(tsql).Tables[0].DefaultView;
               // The child counter steps by one until it reaches 64000. Then, or when the counter
               // is empty or NULL, it restarts at the device kind followed by "01", so kind 1
               // gives 101 and kind 12 gives 1201. UpdateMonitorChildIndex only updates, so the
               // value persists only if the counter table already has a row.
               if ((MyDateSet.Count > 0) && (MyDateSet[0]["F_Child_Index"] != System.DBNull.Value))
               {
                   int myTaskIndex = Convert.ToInt32(MyDateSet[0]["F_Child_Index"]) + 1;
                   if (myTaskIndex >= 64000)
                   {
                       UpdateMonitorChildIndex(Convert.ToInt32(deviceKindIndex.ToString() + "01"));
                       myMonitorChildIndex[0] = Convert.ToInt32(deviceKindIndex.ToString() + "01");
                       return myMonitorChildIndex;
                   }
                   else
                   {
                       UpdateMonitorChildIndex(myTaskIndex);
                       myMonitorChildIndex[0] = myTaskIndex;
                       return myMonitorChildIndex;
                   }
               }
               else
               {
                   UpdateMonitorChildIndex(Convert.ToInt32(deviceKindIndex.ToString() + "01"));
                   myMonitorChildIndex[0] = Convert.ToInt32(deviceKindIndex.ToString() + "01");
                   return myMonitorChildIndex;
               }
           }
           catch (Exception e)
           {
               DisassembleTaskError = "获得指定调度任务的设备指令索引失败！" + e.Message;
               throw e;
           }
           finally
           {
               MyDateView = null;
               MyDateSet = null;
               myMonitorChildIndex = null;
           }
       }

       /// <summary>
       /// 更新优化流程子任务监测索引
       /// </summary>
       /// <param name="MonitorChildIndex"></param>
       private void UpdateMonitorChildIndex(int MonitorChildIndex)
       {
           #region 更新监测索引
           //由于宏变量对于不同的线程来说使用的是同一变量，由于更新资料库不是同步的，
           //每次读资料库均有可能读到的是一样的索引，这样资料就会存在错误
           //先从资料库读资料，然后再将更新后的值写入资料库，这样每次从资料库读取的索引均不同。
           DbHelperSQL.ExecuteSql("update T_Monitor_Task_Child_Index set F_Child_Index=" + MonitorChildIndex);
           #endregion
       }
    
       /// <summary>
       /// 获取相关逻辑的设备状态
       /// </summary>
       /// <returns></returns>
       public string[] GetCorrel_DeviceInfo(int DeviceIndex,bool ownCorrel)
       {
           // Returns the gate's having, high and low detection values and its gate device index as
           // strings, in that order. The result is null when DeviceIndex has no row in
           // T_Base_Lane_Gate.
           string[] info = new string[4];
           DataView MyDateView = DbHelperSQL.Query("SELECT * FROM T_Base_Lane_Gate  where  F_LaneGateDeviceIndex = " + DeviceIndex).Tables[0].DefaultView;
           if (MyDateView.Count > 0)
           {
               info[0] = MyDateView[0]["F_HavingDetect"].ToString();
               info[1] = MyDateView[0]["F_HighDetect"].ToString();
               info[2] = MyDateView[0]["F_LowDetect"].ToString();
               info[3] = MyDateView[0]["F_LaneGateDeviceIndex"].ToString();
               if (ownCorrel)
               {
                   // With ownCorrel set, the row's gate index is also compared as text with
                   // DeviceIndex before the info is returned.
                   if (MyDateView[0]["F_LaneGateDeviceIndex"].ToString() == DeviceIndex.ToString())//如果是自身相关逻辑，则直接获取相关逻辑信息
                   {
                           return info;
                   }
                   else
                   {
                       return null;
                   }
               }
               else
               {
                       return info;
               }
           }
           else
               return null;
       }
       /// <param name="devinx"></param>
       /// <returns></returns>
       public string GetSendOutDetect(int devinx)
       {
           devinfo = BaseDeviceService.GetDeviceInfo(devinx);
           // A null SendOutDetect is returned as an empty string, so callers test for "" rather
           // than null.
           if (devinfo.SendOutDetect == null)
               return "";
           else
               return devinfo.SendOutDetect;
       }
       /// <summary>
       /// 获得监测任务的条码
       /// </summary>
       /// <param name="Monitorindex"></param>
       /// <returns></returns>
       public string GetBarCodeFromMonitor(int Monitorindex)
       {
           object obj;
           obj = DbHelperSQL.GetSingle("SELECT  F_TxtParam  FROM T_Monitor_Task WHERE (F_MonitorIndex = " + Monitorindex + ")");
           // Returns F_TxtParam as text, or "0" when GetSingle gives null.
           if (obj != null)
           {
               return obj.ToString();
           }
           else
           {
               return "0";
           }
       }
    }
}
