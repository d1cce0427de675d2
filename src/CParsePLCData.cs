/*
 * Polls the PLC return buffer CStaticClass.AllReturns on a background thread and turns it into
 * per-device state: status, error code, task number, coordinates, photo-eye bits and goods
 * presence. StartListen starts a loop that calls SetDeviceState again and again until EndListen;
 * each pass walks BaseDeviceService.DeviceInfo, reads each device's bytes through GetDeviceState
 * and the GetDevicePhotoelectric overloads, and saves the result with
 * BaseDeviceService.SetDeviceInfo. Every read finds a device's bytes by subtracting the
 * Dbw2Address of devinfo28 from the device's own address in T_Base_Device. UpdateErrorCode writes
 * error-code changes to T_Base_Device before AlterRoute re-reads those codes to close or reopen
 * routes in t_base_route. Every 3 seconds a pass also upserts the state of kinds 1, 2, 3 and 5
 * into DEVICE_MONITOR, and failures during a pass are stored as text in CParsePLCError rather than
 * thrown out of the thread.
 */
using System;
using System.Data;
using GARVOZA.Model;
using GARVOZA.DBUtility;
using GARVOZA.DataService;

namespace GARVOZA.WCS
{
	/// <summary>
	/// 对ＰＬＣ返回的数据的解析
	/// </summary>
	public static class CParsePLCData
	{
		#region 私有变量
		/// <summary>
		/// Holds the message of the latest caught error; the catches in the listen loop,
		/// SetDeviceState and AlterRoute overwrite it and nothing here clears it, so an old message
		/// stays until the next failure or an outside set.
		/// </summary>
		private static string _CParsePLCError = "";
		//设备类型变量
		private static MDevice devinfo28 = BaseDeviceService.GetDeviceInfo(65534);
		#endregion

		#region 本类的方法
		/// <summary>
		/// 输出类执行过程中是否出现错误
		/// </summary>
		public static string CParsePLCError
		{
			get{return _CParsePLCError;}
			set{_CParsePLCError=value;}
		}

		/// <summary>
		/// StartListen sets it false and EndListen sets it true; the loop checks it once per pass,
		/// so the flag alone does not cut short a pass that is already running.
		/// </summary>
		private static bool exitThread = false;
		private static System.Threading.Thread mythread;
		public static void StartListen()
		{
			exitThread=false;
			// Each call creates a new thread and overwrites mythread; as a background thread it
			// does not keep the process alive once the foreground threads end.
			mythread = new System.Threading.Thread(new System.Threading.ThreadStart(BeginListen));
			mythread.IsBackground=true;
			mythread.Start();
		}

		private static void BeginListen()
		{
			// Passes follow back to back with no wait in this loop; an exception escaping a pass
			// is recorded and the next pass starts.
			while(!exitThread)
			{
				try
				{
					SetDeviceState();
				}
				catch(System.Exception error)
				{
					_CParsePLCError = error.Message;
				}
			}
		}

		public static void EndListen()
		{
			// The flag is set before the abort, and mythread is cleared so that a second EndListen
			// only sets the flag.
			exitThread=true;
			if(mythread!=null)
			{
				mythread.Abort();
				mythread=null;
			}
		}

		/// <summary>
		/// 设置设备当前状态
		/// 2008-01-09修改：设备状态标识中将原来的6改为5表示维修状态
		/// </summary>
		public static void SetDeviceState()
		{
			try
			{
                // UpdateErrorCodeFlag forces the error-code and route writes on every device once
                // per 30 s even when the code has not changed; between those passes they are
                // written only when the PLC code differs from the cached ErrorCode.
                bool UpdateErrorCodeFlag = false;
			    bool ReportDeviceState = false;
				if(CStaticClass.routetime.AddSeconds(30)<=System.DateTime.Now)//路径变更的更新频率为每30s一次
				{
					UpdateErrorCodeFlag = true;
					CStaticClass.routetime = System.DateTime.Now;
				}
				if(CStaticClass.reporttime.AddSeconds(3)<=System.DateTime.Now)//每3秒才上报一次设备状态
				{
					// reporttime is moved before any report is sent, so if a pass fails partway
					// the devices not yet reached wait another 3 s for their report.
					ReportDeviceState = true;
					CStaticClass.reporttime = System.DateTime.Now;
				}
				else
				{
					ReportDeviceState = false;
				}                

				// Reused by each device-kind block; a null from GetDeviceState sends the loop to
				// the next device through continue, which also skips SetDeviceInfo and the state
				// report for that device.
				int[] devicestate;

				//根据禁用功能升级1 2013-9-29
				DataTable dt_DisabledDevice=DbHelperSQL.Query("SELECT F_DeviceIndex,F_LockedState FROM T_Base_Device").Tables[0];

				//遍历每个设备
				foreach(MDevice deviceinfo in BaseDeviceService.DeviceInfo.Values)
				{
					//根据禁用功能升级2 2013-9-29
					DataRow[] drs_DisabledDevice=dt_DisabledDevice.Select("F_LockedState=-1 and F_DeviceIndex="+deviceinfo.DeviceIndex.ToString());
					// Locked devices (F_LockedState = -1 in the table read once per pass) take
					// only this branch: their error code is pinned to 98 and no PLC bits, bindings
					// or task data are read for them, but they still reach SetDeviceInfo and, for
					// reported kinds, the report below.
					if(drs_DisabledDevice.Length>0)//被禁用设备
					{
						if(UpdateErrorCodeFlag)
						{
							UpdateErrorCode(deviceinfo.DeviceIndex,98);
							AlterRoute(deviceinfo.DeviceIndex,98);
						}
						if(deviceinfo.ErrorCode != 98)
						{
							UpdateErrorCode(deviceinfo.DeviceIndex,98);
							AlterRoute(deviceinfo.DeviceIndex,98);
							deviceinfo.RunState=4;
						}
						deviceinfo.ErrorCode=98;//不需要改运行状态
					}
					//输送带(RFID)
					else if(deviceinfo.DeviceKind==14 || deviceinfo.DeviceKind==18)
					{
						// Kinds 14 and 18 only refresh DeviceVisual from their own photo-eye bit;
						// continue skips the SetDeviceInfo call and the report for these kinds.
						deviceinfo.DeviceVisual = GetDevicePhotoelectric(deviceinfo.DeviceIndex);
						continue;
					}
					else
					{
						//普通输送带(2005-09-03)
						if(deviceinfo.DeviceKind==2 || deviceinfo.DeviceKind==3
							|| deviceinfo.DeviceKind==5 || deviceinfo.DeviceKind==7 || deviceinfo.DeviceKind==32 || deviceinfo.DeviceKind==34)
						{
							if(deviceinfo.OnlyDetectIO=="1")
							{
								// With OnlyDetectIO = "1" no status word is read; the run and
								// alarm bits come from pseudo-devices whose index is the device
								// index with a digit appended, e.g. device 1203 reads 12037 for
								// run and 12036 for alarm. Each must exist as a kind 14 or 18 row,
								// or GetDevicePhotoelectric returns -1 and RunState becomes -1.
								int x = GetDevicePhotoelectric(Convert.ToInt32(deviceinfo.DeviceIndex.ToString()+"7"));	//1为运行状态，0为停止状态
								deviceinfo.RunState = x;
								// Error 0 and open routes are written here only while the alarm bit
								// is clear, so an alarmed device keeps error 97 and closed routes.
								bool alarm = GetDevicePhotoelectric(Convert.ToInt32(deviceinfo.DeviceIndex.ToString()+"6")) == 1;
								if(UpdateErrorCodeFlag && !alarm)
								{
									UpdateErrorCode(deviceinfo.DeviceIndex,0);
									AlterRoute(deviceinfo.DeviceIndex,0);
								}
								if(deviceinfo.ErrorCode!=0 && !alarm)
									AlterRoute(deviceinfo.DeviceIndex,0);
								// errCodeTemp ends as 97 when the alarm bit is 1 and as 0
								// otherwise; the writes below apply that value, and the cached
								// ErrorCode is set to it at the end of this block.
								int errCodeTemp=0;
								if(alarm)	//如果报警，则设置其运行状态和超时状态为报警
								{
									if(UpdateErrorCodeFlag)
									{
										UpdateErrorCode(deviceinfo.DeviceIndex,97);
										AlterRoute(deviceinfo.DeviceIndex,97);
									}
									// An alarm replaces the run bit read above with RunState 2.
									deviceinfo.RunState = 2;
									if(deviceinfo.ErrorCode!=97)
									{
										UpdateErrorCode(deviceinfo.DeviceIndex,97);
										AlterRoute(deviceinfo.DeviceIndex,97);
									}		
									errCodeTemp=97;
								}
								if(UpdateErrorCodeFlag)
								{
									UpdateErrorCode(deviceinfo.DeviceIndex,errCodeTemp);
									AlterRoute(deviceinfo.DeviceIndex,errCodeTemp);
								}
								if(deviceinfo.ErrorCode!=errCodeTemp)
								{
									UpdateErrorCode(deviceinfo.DeviceIndex,errCodeTemp);
									AlterRoute(deviceinfo.DeviceIndex,errCodeTemp);
								}
								deviceinfo.ErrorCode=errCodeTemp;
							}
							else
							{
								// The layout of the status word depends on F_DeviceKindIndex in
								// GetDeviceState; index 1 is the error code and index 2 the task
								// number.
								devicestate = GetDeviceState(deviceinfo.DeviceIndex);
								
								//devicestate==null说明这个设备的状态字还没有返回
								if(devicestate==null)
									continue;

								// Codes 30 and above are faults and 0, 1 and 2 are normal; a code
								// from 3 to 29 matches neither branch, so ErrorCode and RunState
								// keep their previous values while TaskNo is still updated.
								if(devicestate[1]>=30)//对错误处理的修改20050917
								{	//错误设备
                                    if (UpdateErrorCodeFlag)
								    {
                                        UpdateErrorCode(deviceinfo.DeviceIndex,devicestate[1]);
                                        AlterRoute(deviceinfo.DeviceIndex,devicestate[1]);
			                        }
								    if(devicestate[1]!=deviceinfo.ErrorCode)
								    {
                                        UpdateErrorCode(deviceinfo.DeviceIndex,devicestate[1]);
                                        AlterRoute(deviceinfo.DeviceIndex,devicestate[1]);
								    }
								    deviceinfo.ErrorCode = devicestate[1];
                                    deviceinfo.RunState = 2;//故障停止
                                    
								}
								else if(devicestate[1]==0 || devicestate[1]==1
									|| devicestate[1]==2)
								{	//正常设备
                                    // In the normal branch F_ErrorCode is written as 0 while
                                    // AlterRoute gets the raw code 0, 1 or 2; all are below 30, so
                                    // AlterRoute takes its reopen path.
                                    if (UpdateErrorCodeFlag)
								    {
                                        UpdateErrorCode(deviceinfo.DeviceIndex,0);
                                        AlterRoute(deviceinfo.DeviceIndex,devicestate[1]);
                                    }                        			    
								    if(devicestate[1]!=deviceinfo.ErrorCode)
								    {
                                        UpdateErrorCode(deviceinfo.DeviceIndex,0);
                                        AlterRoute(deviceinfo.DeviceIndex,devicestate[1]);
								    }
								    if(devicestate[1] == 2)//维修状态默认改成5
										deviceinfo.RunState = 5;
									else
										deviceinfo.RunState = devicestate[1];
								    // ErrorCode caches the raw 0, 1 or 2 rather than the 0 written
								    // to the table, so a change among these three also triggers
								    // the writes above on the next pass.
								    deviceinfo.ErrorCode = devicestate[1];
                                }
								deviceinfo.TaskNo = devicestate[2];
							//输送线载重分区状态处理
								if(deviceinfo.SplitByte!=-1)
								{
									// Bits 0 to 7 of the byte at F_SplitByte are read through the
									// index overload; SplitByte_0 is then written to
									// F_HaveGoodsDetect, and when SplitByte is -1 the model's
									// previous SplitByte_0 is written unchanged.
									deviceinfo.SplitByte_0 = GetDevicePhotoelectric(deviceinfo.DeviceIndex,0);
									deviceinfo.SplitByte_1 = GetDevicePhotoelectric(deviceinfo.DeviceIndex,1);
									deviceinfo.SplitByte_2 = GetDevicePhotoelectric(deviceinfo.DeviceIndex,2);
									deviceinfo.SplitByte_3 = GetDevicePhotoelectric(deviceinfo.DeviceIndex,3);
									deviceinfo.SplitByte_4 = GetDevicePhotoelectric(deviceinfo.DeviceIndex,4);
									deviceinfo.SplitByte_5 = GetDevicePhotoelectric(deviceinfo.DeviceIndex,5);
									deviceinfo.SplitByte_6 = GetDevicePhotoelectric(deviceinfo.DeviceIndex,6);
									deviceinfo.SplitByte_7 = GetDevicePhotoelectric(deviceinfo.DeviceIndex,7);
								}

								// 更新有无货状态 
								DbHelperSQL.ExecuteSql("UPDATE T_Base_Device SET F_HaveGoodsDetect = " + deviceinfo.SplitByte_0.ToString() + " WHERE F_DeviceIndex = " + deviceinfo.DeviceIndex.ToString());
							}
						}
						//输送带载重分区定性(2005-09-03)
						if(deviceinfo.DeviceKind==33)
						{
							// Kind 33 is not in the conveyor list above, so only this block reads
							// it; besides the common fields it copies index 3 (byte 5) and index 4
							// (bytes 6 and 7) of the status word.
							devicestate = GetDeviceState(deviceinfo.DeviceIndex);
							
							//devicestate==null说明这个设备的状态字还没有返回
							if(devicestate==null)
								continue;
							
							if(devicestate[1]>=30)//对错误处理的修改20050917
							{	//错误设备
                                if (UpdateErrorCodeFlag)
								{
                                    UpdateErrorCode(deviceinfo.DeviceIndex,devicestate[1]);
                                    AlterRoute(deviceinfo.DeviceIndex,devicestate[1]);
			                    }
								if(devicestate[1]!=deviceinfo.ErrorCode)
								{
                                    UpdateErrorCode(deviceinfo.DeviceIndex,devicestate[1]);
                                    AlterRoute(deviceinfo.DeviceIndex,devicestate[1]);
								}
								deviceinfo.ErrorCode = devicestate[1];
                                deviceinfo.RunState = 2;//故障停止
                                
							}
							else if(devicestate[1]==0 || devicestate[1]==1
								|| devicestate[1]==2)
							{	//正常设备
                                if (UpdateErrorCodeFlag)
								{
                                    UpdateErrorCode(deviceinfo.DeviceIndex,0);
                                    AlterRoute(deviceinfo.DeviceIndex,devicestate[1]);
                                }                        			    
								if(devicestate[1]!=deviceinfo.ErrorCode)
								{
                                    UpdateErrorCode(deviceinfo.DeviceIndex,0);
                                    AlterRoute(deviceinfo.DeviceIndex,devicestate[1]);
								}
								if(devicestate[1] == 2)//维修状态默认改成5
									deviceinfo.RunState = 5;
								else
									deviceinfo.RunState = devicestate[1];
								deviceinfo.ErrorCode = devicestate[1];
							}
							deviceinfo.TaskNo = devicestate[2];
							deviceinfo.CurrentLocation=devicestate[3];		//设备的料台号
							deviceinfo.PLCAskNo=devicestate[4];				//PLC请求码
							//输送线载重分区状态处理
							if(deviceinfo.SplitByte!=-1)
							{
								deviceinfo.SplitByte_0 = GetDevicePhotoelectric(deviceinfo.DeviceIndex,0);
								deviceinfo.SplitByte_1 = GetDevicePhotoelectric(deviceinfo.DeviceIndex,1);
								deviceinfo.SplitByte_2 = GetDevicePhotoelectric(deviceinfo.DeviceIndex,2);
								deviceinfo.SplitByte_3 = GetDevicePhotoelectric(deviceinfo.DeviceIndex,3);
								deviceinfo.SplitByte_4 = GetDevicePhotoelectric(deviceinfo.DeviceIndex,4);
								deviceinfo.SplitByte_5 = GetDevicePhotoelectric(deviceinfo.DeviceIndex,5);
								deviceinfo.SplitByte_6 = GetDevicePhotoelectric(deviceinfo.DeviceIndex,6);
								deviceinfo.SplitByte_7 = GetDevicePhotoelectric(deviceinfo.DeviceIndex,7);
							}
						}
						//顶升机
						if(deviceinfo.DeviceKind==5)
						{
							// Kind 5 also passed the conveyor test above, so its status is read
							// and applied twice in one pass; this second read sets TaskNo and the
							// split bytes again but does not write F_HaveGoodsDetect.
							devicestate = GetDeviceState(deviceinfo.DeviceIndex);
							
							//devicestate==null说明这个设备的状态字还没有返回
							if(devicestate==null)
								continue;
							
							if(devicestate[1]>=30)//对错误处理的修改20050917
							{	//错误设备
                                if (UpdateErrorCodeFlag)
								{
                                    UpdateErrorCode(deviceinfo.DeviceIndex,devicestate[1]);
                                    AlterRoute(deviceinfo.DeviceIndex,devicestate[1]);
			                    }
								if(devicestate[1]!=deviceinfo.ErrorCode)
								{
                                    UpdateErrorCode(deviceinfo.DeviceIndex,devicestate[1]);
                                    AlterRoute(deviceinfo.DeviceIndex,devicestate[1]);
								}
								deviceinfo.ErrorCode = devicestate[1];
                                deviceinfo.RunState = 2;//故障停止
                                
							}
							else if(devicestate[1]==0 || devicestate[1]==1
								|| devicestate[1]==2)
							{	//正常设备
                                if (UpdateErrorCodeFlag)
								{
                                    UpdateErrorCode(deviceinfo.DeviceIndex,0);
                                    AlterRoute(deviceinfo.DeviceIndex,devicestate[1]);
                                }                        			    
								if(devicestate[1]!=deviceinfo.ErrorCode)
								{
                                    UpdateErrorCode(deviceinfo.DeviceIndex,0);
                                    AlterRoute(deviceinfo.DeviceIndex,devicestate[1]);
								}
								if(devicestate[1] == 2)//维修状态默认改成5
									deviceinfo.RunState = 5;
								else
									deviceinfo.RunState = devicestate[1];
								deviceinfo.ErrorCode = devicestate[1];
							}
							deviceinfo.TaskNo = devicestate[2];
							//输送线载重分区状态处理
							if(deviceinfo.SplitByte!=-1)
							{
								deviceinfo.SplitByte_0 = GetDevicePhotoelectric(deviceinfo.DeviceIndex,0);
								deviceinfo.SplitByte_1 = GetDevicePhotoelectric(deviceinfo.DeviceIndex,1);
								deviceinfo.SplitByte_2 = GetDevicePhotoelectric(deviceinfo.DeviceIndex,2);
								deviceinfo.SplitByte_3 = GetDevicePhotoelectric(deviceinfo.DeviceIndex,3);
								deviceinfo.SplitByte_4 = GetDevicePhotoelectric(deviceinfo.DeviceIndex,4);
								deviceinfo.SplitByte_5 = GetDevicePhotoelectric(deviceinfo.DeviceIndex,5);
								deviceinfo.SplitByte_6 = GetDevicePhotoelectric(deviceinfo.DeviceIndex,6);
								deviceinfo.SplitByte_7 = GetDevicePhotoelectric(deviceinfo.DeviceIndex,7);
							}
						}
						//巷道堆垛机
						if(deviceinfo.DeviceKind==1)
						{
							// For kind 1, GetDeviceState fills indexes 3 and 4 from the 32-bit X
							// and Y fields, which are copied to XCoor and YCoor here.
							devicestate = GetDeviceState(deviceinfo.DeviceIndex);
							
							//devicestate==null说明这个设备的状态字还没有返回
							if(devicestate==null)
								continue;
							
							if(devicestate[1]>=30)//对错误处理的修改20050917
							{	//错误设备
                                if (UpdateErrorCodeFlag)
								{
                                    UpdateErrorCode(deviceinfo.DeviceIndex,devicestate[1]);
                                    AlterRoute(deviceinfo.DeviceIndex,devicestate[1]);
			                    }
								if(devicestate[1]!=deviceinfo.ErrorCode)
								{
                                    UpdateErrorCode(deviceinfo.DeviceIndex,devicestate[1]);
                                    AlterRoute(deviceinfo.DeviceIndex,devicestate[1]);
								}
								deviceinfo.ErrorCode = devicestate[1];
                                deviceinfo.RunState = 2;//故障停止
                                
							}
							else if(devicestate[1]==0 || devicestate[1]==1
								|| devicestate[1]==2)
							{	//正常设备
                                if (UpdateErrorCodeFlag)
								{
                                    UpdateErrorCode(deviceinfo.DeviceIndex,0);
                                    AlterRoute(deviceinfo.DeviceIndex,devicestate[1]);
                                }                        			    
								if(devicestate[1]!=deviceinfo.ErrorCode)
								{
                                    UpdateErrorCode(deviceinfo.DeviceIndex,0);
                                    AlterRoute(deviceinfo.DeviceIndex,devicestate[1]);
								}
								if(devicestate[1] == 2)//维修状态默认改成5
									deviceinfo.RunState = 5;
								else
									deviceinfo.RunState = devicestate[1];
								deviceinfo.ErrorCode = devicestate[1];
							}
							deviceinfo.TaskNo = devicestate[2];
							deviceinfo.XCoor = devicestate[3];
							deviceinfo.YCoor = devicestate[4];
						}

						//以下代码用于绑定工位的有无物件标识
						int intBind = 0,intBindOut = 0;
						// Both binding results start at 0, so a device with neither binding gets
						// HaveGoods false.
						char[] charSeparator = new char[] {'.'};
						int setDeviceIndex = 0;
						int setPlace = 0;
						string[] strBind;
						// The binding string has the form "device.bit", for example "1203.2". A
						// string without a dot is read as no binding.
						if(deviceinfo.BindingDevice!=null && deviceinfo.BindingDevice.Contains("."))	//检查工位绑定的输送线有无物件
						{
							strBind = deviceinfo.BindingDevice.Split(charSeparator);
							Int32.TryParse(strBind[0],out setDeviceIndex);
							// TryParse leaves 0 for a part that does not parse; a bit above 7, as
							// in "1203.12", reads bit 4 of the following byte, by the rule in
							// GetDevicePhotoelectric(int,int).
							Int32.TryParse(strBind[1],out setPlace);
							intBind = GetDevicePhotoelectric(setDeviceIndex,setPlace);
						}
						if(deviceinfo.BindingDeviceOut!=null && deviceinfo.BindingDeviceOut.Contains("."))	//检查工位绑定的输落线有无物件
						{
							//其中1个为有，则就有
							strBind = deviceinfo.BindingDeviceOut.Split(charSeparator);
							Int32.TryParse(strBind[0],out setDeviceIndex);
							Int32.TryParse(strBind[1],out setPlace);
							intBindOut = GetDevicePhotoelectric(setDeviceIndex,setPlace);
						}
						// A -1 read error from one binding does not cancel a 1 from the other.
						if(intBind>0 || intBindOut>0)	//如果绑定位有1个是有的，则设备的有物料表示为有
						{
							deviceinfo.HaveGoods = true;
						}
						else//如果绑定位都是" 无 "的，则设备的有物料表示为无
						{
							deviceinfo.HaveGoods = false;
						}

						//获取堆垛机的随行路径指示货位信息 2006-01-02
						DataView view = DbHelperSQL.Query("SELECT F_MonitorIndex,F_NumParam1,F_NumParam2,F_NumParam3,F_NumParam4,F_NumParam5,F_NumParam6, F_TxtParam FROM T_Monitor_Task WHERE (F_MonitorIndex = " + deviceinfo.TaskNo.ToString() + ")").Tables[0].DefaultView;
						// TaskNo is looked up as F_MonitorIndex in T_Monitor_Task; with no
						// matching row, Barcode and ArrowLocation are both cleared.
						if(view.Count>0)
						{
							if(deviceinfo.DeviceKind==1)//堆垛机
							{
								// For kind 1 the target is shown as rows, columns and layers, e.g.
								// NumParam4 3, NumParam5 12 and NumParam6 5 give "3排12列5层".
								deviceinfo.ArrowLocation=view[0]["F_NumParam4"].ToString() + "排"
									+view[0]["F_NumParam5"].ToString()+ "列"
									+view[0]["F_NumParam6"].ToString()+ "层";
							}
							else if(deviceinfo.DeviceKind==2)//输送线
							{
								deviceinfo.ArrowLocation=view[0]["F_NumParam4"].ToString();
							}
							// Barcode is set for every kind that has a task row, while
							// ArrowLocation is set only for kinds 1 and 2 and otherwise keeps its
							// old value.
							deviceinfo.Barcode=view[0]["F_TxtParam"].ToString();
						}
						else
						{
							deviceinfo.Barcode="";
							deviceinfo.ArrowLocation="";
						}                                
						view = null;
					}

					//保存当前设备的更新后的信息
					BaseDeviceService.SetDeviceInfo(deviceinfo);

					//设备状态上报
					if(ReportDeviceState)
					{
						// Only kinds 1, 2, 3 and 5 are reported, and only on passes where
						// ReportDeviceState was set.
						if(deviceinfo.DeviceKind==1 || deviceinfo.DeviceKind==2
							|| deviceinfo.DeviceKind==3 || deviceinfo.DeviceKind==5)
						{
							int dev_status=0;
							// RunState maps to the reported status: 0 and 5 report 0, 4 (set for
							// locked devices) reports 3, and any other value, such as 2 for a
							// fault, is passed through unchanged.
							if(deviceinfo.RunState==0||deviceinfo.RunState==5)
							{
								dev_status=0;
							}
							else if(deviceinfo.RunState==4)
							{
								dev_status=3;
							}
							else
							{
								dev_status=deviceinfo.RunState;
							}
							
							try
							{
								// The "u" format ends in "Z", which is removed, leaving
								// "yyyy-MM-dd HH:mm:ss".
								string dstr=System.DateTime.Now.ToString("u");
								dstr=dstr.Substring(0,dstr.Length-1);

								string exesql="";
								// The Exists check followed by update or insert keeps one row per
								// DEVICE_CODE; the format puts DeviceIndex at {2} and HaveGoods at
								// {3}, which is written as 1 or 0.
								if(DbHelperSQL.Exists(string.Format("select DEVICE_CODE from DEVICE_MONITOR where DEVICE_CODE ={0} ",deviceinfo.DeviceIndex)))
								{
									exesql=string.Format("Update DEVICE_MONITOR set DEVICE_CUR_STATUS={0},UPDATE_TIME='{1}',HAVE_GOODS={3} where DEVICE_CODE ={2}",
										dev_status,dstr,deviceinfo.DeviceIndex,deviceinfo.HaveGoods?1:0);
								}
								else
								{
									exesql=string.Format("insert into DEVICE_MONITOR  (DEVICE_CUR_STATUS,UPDATE_TIME,HAVE_GOODS,DEVICE_CODE) values({0},'{1}',{3},{2})"
										,dev_status,dstr,deviceinfo.DeviceIndex,deviceinfo.HaveGoods?1:0);
								}
								DbHelperSQL.ExecuteSql(exesql);

								// LastRunState stores the reported status rather than RunState,
								// and it is saved only after the SQL has run without an exception.
								deviceinfo.LastRunState=dev_status;
								BaseDeviceService.SetDeviceLastRunState(deviceinfo);
							}
							catch(Exception error)
							{
								// A report failure is recorded per device and the loop goes on
								// with the next device.
								_CParsePLCError=string.Format("上报设备{0}的设备状态时发生错误:{1}",deviceinfo.DeviceIndex,error.Message);
							}
						}
					}

				}
			}
			catch(System.Exception error)
			{
				// Any other exception ends the whole pass, so the devices after the failing one
				// keep their old state until the next pass.
				_CParsePLCError = "解析PLC反馈数据的记录设备状态时发生错误：" + error.Message;
			}
		}

		/// <summary>
		/// 获取设备的光电状态
		/// </summary>
		/// <param name="deviceIdx">设备索引</param>
		/// <returns>值可能为1或0(1为有料，0为无料)</returns>
		public static int GetDevicePhotoelectric(int deviceIdx)
		{
			// Reads one photo-eye bit for a kind 14 or 18 device whose address is in
			// F_DBW2Address; -1 means the base device is not kind 28, there is no buffer, no
			// matching row, a negative offset or any exception.
			try
			{
				//当设备的类型为PLC的时候处理
				if(devinfo28.DeviceKind == 28)
				{
					if(CStaticClass.AllReturns !=null)
					{
						DataView view = DbHelperSQL.Query("SELECT F_DeviceIndex, F_DeviceKindIndex,F_DBWGetLength, F_DBW2Address FROM T_Base_Device WHERE ((F_DeviceKindIndex = 14) OR (F_DeviceKindIndex = 18)) and (F_DBW2Address is not NULL) and F_DeviceIndex=" + deviceIdx.ToString()).Tables[0].DefaultView;
						int bitStart = 0,bitEnd = 0;
						if(view.Count>0)
						{
							// The byte offset is the device address minus the base address of
							// devinfo28, and the bit is F_DBWGetLength*8-1; a bit above 7 moves to
							// the next byte. E.g. length 1 gives bit 7 of the offset byte, and
							// length 2 gives 15, which becomes bit 7 of offset+1.
							int setLength = Convert.ToInt32(view[0]["F_DBW2Address"]) - devinfo28.Dbw2Address;
							
							if(Convert.ToInt32(Convert.ToDecimal(view[0]["F_DBWGetLength"])*8-1) > 7)
							{
								bitStart = Convert.ToInt32(Convert.ToDecimal(view[0]["F_DBWGetLength"])*8-1)-8;
								setLength += 1;
							}
							else
							{
								bitStart = Convert.ToInt32(Convert.ToDecimal(view[0]["F_DBWGetLength"])*8-1);
							}
							if(setLength >= 0)
							{
								bitEnd = GARVOZA.Common.CCarryConvert.GetBitFromInteger(CStaticClass.AllReturns[setLength],bitStart);
								return bitEnd;
							}
							else
							{
								return -1;
							}
						}
						else
						{
							return -1;
						}
					}
					else
					{
						return -1;
					}
				}
				else
				{
					return -1;
				}
			}
			catch
			{
				return -1;
			}
		}

		/// <summary>
		/// 获取设备的光电状态
		/// </summary>
		/// <param name="deviceIdx">设备索引</param>
		/// <returns>值可能为1或0(1为有料，0为无料)</returns>
		public static int GetDevicePhotoelectric(int deviceIdx,int abit)
		{
			// Reads bit abit of the byte at the device's F_SplitByte address; the query excludes
			// F_SplitByte below 0, so those devices give -1.
			try
			{
				//当设备的类型为PLC的时候处理
				if(devinfo28.DeviceKind == 28)
				{
					if(CStaticClass.AllReturns !=null)
					{
						DataView view = new DataView ();
						try
						{
							view = DbHelperSQL.Query("SELECT F_SplitByte  FROM T_Base_Device WHERE  F_DeviceIndex=" + deviceIdx.ToString() + " and F_SplitByte>=0").Tables[0].DefaultView;
						}
						catch(Exception error)
						{
							// A failed query shows its message in the monitor form's status panel
							// and carries on with the empty view, which yields -1.
							FrmControlMonitor.FormInstance.FlashPanit("tsStatus",error.Message + "\r\n",true);
						}
						int bitStart = 0,bitEnd = 0;
						if(view.Count>0)
						{
							int setLength = Convert.ToInt32(view[0]["F_SplitByte"]) - devinfo28.Dbw2Address;
							
							// abit 0 to 7 selects a bit in the byte itself and 8 to 15 a bit in
							// the next byte; e.g. abit 10 reads bit 2 of offset+1.
							if(abit>7)
							{
								bitStart = abit-8;
								setLength += 1;
							}
							else
							{
								bitStart = abit;
							}
							if(setLength >= 0)
							{
								// An offset of exactly 305 is not read; bitEnd stays 0 and 0 is
								// returned.
								if(setLength != 305)
								{
									bitEnd = GARVOZA.Common.CCarryConvert.GetBitFromInteger(CStaticClass.AllReturns[setLength],bitStart);
								}
								return bitEnd;
							}
							else
							{
								return -1;
							}
						}
						else
						{
							return -1;
						}
					}
					else
					{
						return -1;
					}
				}
				else
				{
					return -1;
				}
			}
			catch
			{
				return -1;
			}
		}

		/// <summary>
		/// 获取设备的光电状态
		/// </summary>
		/// <param name="deviceinfo">设备信息</param>
		/// <param name="abit">abit设备组</param>
		/// <returns>值可能为1或0(1为有料，0为无料)</returns>
		public static int GetDevicePhotoelectric(GARVOZA.Model.MDevice deviceinfo,int abit)
		{
			// Uses the same bit rule as the index overload but takes the byte address from the
			// model's SplitByte without a database query; SplitByte must be above 0, so both 0 and
			// -1 give -1.
			try
			{
				//当设备的类型为PLC的时候处理
				if(devinfo28.DeviceKind == 28)
				{
					if(CStaticClass.AllReturns !=null)
					{
						
						int bitStart = 0,bitEnd = 0;
						if(deviceinfo.SplitByte>0)
						{
							int setLength = Convert.ToInt32(deviceinfo.SplitByte) - devinfo28.Dbw2Address;
							
							if(abit>7)
							{
								bitStart = abit-8;
								setLength += 1;
							}
							else
							{
								bitStart = abit;
							}
							if(setLength >= 0)
							{
								bitEnd = GARVOZA.Common.CCarryConvert.GetBitFromInteger(CStaticClass.AllReturns[setLength],bitStart);
								return bitEnd;
							}
							else
							{
								return -1;
							}
						}
						else
						{
							return -1;
						}
					}
					else
					{
						return -1;
					}
				}
				else
				{
					return -1;
				}
			}
			catch
			{
				return -1;
			}
		}

		/// <summary>
		/// 获取设备的当前状态
		/// </summary>
		/// <param name="deviceIdx">设备索引</param>
		/// <returns>一个数组，分别为以下项: 0-设备状态，1-错误码，2-当前作业的任务号，大于0表示正在有任务执行，3-当前设备运行的位置，4-PLC请求码，5-设备索引号</returns>
		public static int[] GetDeviceState(int deviceIdx)
		{
			// Returns six values read from AllReturns starting at the device's offset; null means
			// the base device is not kind 28, there is no buffer, no row with F_DBW2Address, or an
			// exception such as an offset past the end of the buffer.
			try
			{
				//当设备的类型为PLC的时候处理
				if(devinfo28.DeviceKind == 28)
				{
					if(CStaticClass.AllReturns !=null)
					{
						DataView view = DbHelperSQL.Query("SELECT F_DeviceIndex, F_DeviceKindIndex,F_DBWGetLength, F_DBW2Address FROM T_Base_Device WHERE (F_DBW2Address is not NULL) and F_DeviceIndex=" + deviceIdx.ToString()).Tables[0].DefaultView;
						if(view.Count>0)
						{
							int setStart = Convert.ToInt32(view[0]["F_DBW2Address"]) - devinfo28.Dbw2Address;
							decimal setLength = Convert.ToDecimal(view[0]["F_DBWGetLength"]);

							int [] intState = new int[6];
							// A kind not listed in the cases below returns an array of six zeros,
							// index 5 included.
							switch(view[0]["F_DeviceKindIndex"].ToString())
							{
								case "1":
									intState[0] = CStaticClass.AllReturns[setStart];								//状态
									intState[1] = CStaticClass.AllReturns[setStart+1];								//错误码
									// Task numbers are two bytes with the high byte first; e.g.
									// bytes 1 and 44 give (1<<8)+44 = 300.
									intState[2] = (CStaticClass.AllReturns[setStart+2] << 8) + CStaticClass.AllReturns[setStart+3];	//当前任务号
									// The coordinate is assembled from bytes 4..7 with byte 7
									// lowest and byte 4 highest. For example, bytes 4..7 = 0,0,1,2
									// give 2+(1<<8)=258.
									intState[3] = CStaticClass.AllReturns[setStart+7] + (CStaticClass.AllReturns[setStart+6] << 8) + (CStaticClass.AllReturns[setStart+5] << 16) + (CStaticClass.AllReturns[setStart+4] << 24);	//当前X坐标
									// Y uses bytes 8 to 11 in the same high-to-low order as X.
									intState[4] = CStaticClass.AllReturns[setStart+11] + (CStaticClass.AllReturns[setStart+10] << 8) + (CStaticClass.AllReturns[setStart+9] << 16) + (CStaticClass.AllReturns[setStart+8] << 24);	//当前行走方向Y坐标
									intState[5] = deviceIdx;																//设备号
									break;
								case "2":
								case "3":
								case "7":
									intState[0] = CStaticClass.AllReturns[setStart];
									intState[1] = CStaticClass.AllReturns[setStart+1];
									intState[2] = (CStaticClass.AllReturns[setStart+2] << 8) + CStaticClass.AllReturns[setStart+3];
									intState[3] = 0;
									intState[4] = 0;
									intState[5] = deviceIdx;																//设备号
									break;
								case "5":
									intState[0] = CStaticClass.AllReturns[setStart];								//状态
									intState[1] = CStaticClass.AllReturns[setStart+1];								//错误码
									intState[2] = (CStaticClass.AllReturns[setStart+2] << 8) + CStaticClass.AllReturns[setStart+3];	//当前任务号
									// For kind 5, bytes 4 and 5 form a 16-bit value in index 3,
									// which SetDeviceState does not copy to the model.
									intState[3] = (CStaticClass.AllReturns[setStart+4] << 8) + CStaticClass.AllReturns[setStart+5];
									intState[4] = 0;
									intState[5] = deviceIdx;																//设备号
									break;
								case "32":
									intState[0] = CStaticClass.AllReturns[setStart];								//状态
									intState[1] = CStaticClass.AllReturns[setStart+1];								//错误码
									intState[2] = (CStaticClass.AllReturns[setStart+2] << 8) + CStaticClass.AllReturns[setStart+3];	//当前任务号
									intState[3] = 0;
									intState[4] = 0;
									intState[5] = deviceIdx;	
									break;
								case "33":
									intState[0] = CStaticClass.AllReturns[setStart];								//状态
									intState[1] = CStaticClass.AllReturns[setStart+1];								//错误码
									intState[2] = (CStaticClass.AllReturns[setStart+2] << 8) + CStaticClass.AllReturns[setStart+3];	//当前任务号
									intState[3] = CStaticClass.AllReturns[setStart+5];								//当前的料台号
									intState[4] = (CStaticClass.AllReturns[setStart+6] << 8) + CStaticClass.AllReturns[setStart+7];	//扫码反馈
									intState[5] = deviceIdx;																//设备号
									break;
								case "34":
									intState[0] = CStaticClass.AllReturns[setStart];								//状态
									intState[1] = CStaticClass.AllReturns[setStart+1];								//错误码
									intState[2] = (CStaticClass.AllReturns[setStart+2] << 8) + CStaticClass.AllReturns[setStart+3];	//当前任务号
									intState[3] = 0;
									intState[4] = 0;
									intState[5] = deviceIdx;	
									break;
							}
							return intState;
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
				else
				{
					return null;
				}
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// 修改路径状态
		/// </summary>
		/// <param name="devInx">设备索引号</param>
		/// <param name="state">设备状态</param>
		public static bool AlterRoute(int devInx,int state)
		{
			try
			{
				// Every route that contains the device is rechecked; a route changes status only
				// when F_AutoUpdate = 1, and the error codes are read from T_Base_Device, so
				// UpdateErrorCode has to run first for the new code to count.
				DataView viewRoute = DbHelperSQL.Query("select distinct F_RouteID from T_Base_Route_Device where F_DeviceIndex="+devInx.ToString()).Tables[0].DefaultView;
				for(int cRu=0;cRu<viewRoute.Count;cRu++)
				{
					// For a fault code the route is closed (status 1 to 0) only when every
					// sub-route has a positive error sum; e.g. sub-route sums 0 and 45 leave it
					// open because one sub-route is clear.
					if(state>=30)
					{
						string sql=" SELECT T_Base_Route_Device.F_RouteIDSub, SUM(T_Base_Device.F_ErrorCode) AS ErrorCodes "
							+" FROM T_Base_Route_Device,T_Base_Device where T_Base_Route_Device.F_DeviceIndex = T_Base_Device.F_DeviceIndex "
							+" and T_Base_Route_Device.F_RouteID="+viewRoute[cRu]["F_RouteID"]?.ToString()+" GROUP BY T_Base_Route_Device.F_RouteIDSub ";
						DataView view2 = DbHelperSQL.Query(sql).Tables[0].DefaultView;
						bool blnErr=false;
						for(int cR2=0;cR2<view2.Count;cR2++)
						{
							if(Convert.ToInt32(view2[cR2]["ErrorCodes"])<=0)
							{
								blnErr=true;
								break;
							}
						}
						if(!blnErr)
						{
							// 修改为该功能可以有选择性的自动更新 2007-04-19
							int intErr=DbHelperSQL.ExecuteSql("update t_base_route set F_Status=0 where f_routeid="+viewRoute[cRu]["F_RouteID"]?.ToString()+" and F_Status=1 and F_AutoUpdate=1 ");
						}
					}
					else
					{
						// For a normal code the route is reopened (status 0 to 1) only when the
						// summed error codes of all its devices are 0 or less; a sum that is not
						// numeric, such as NULL, counts as 0.
						DataView viewRC=DbHelperSQL.Query("SELECT SUM(T_Base_Device.F_ErrorCode) as errcode FROM T_Base_Device ,T_Base_Route_Device where T_Base_Device.F_DeviceIndex = T_Base_Route_Device.F_DeviceIndex and T_Base_Route_Device.F_RouteID="+viewRoute[cRu]["F_RouteID"]?.ToString()).Tables[0].DefaultView;
						if(viewRC.Count>0)
						{
							int errCode=0;
							if(Microsoft.VisualBasic.Information.IsNumeric(viewRC[0]["errcode"]))
							{
								errCode=Convert.ToInt32(viewRC[0]["errcode"]);
							}

							if(errCode<=0)
							{
								// 修改为该功能可以有选择性的自动更新 2007-04-19
								int intRC=DbHelperSQL.ExecuteSql("update t_base_route set F_Status=1 where f_routeid="+viewRoute[cRu]["F_RouteID"]?.ToString()+" and F_Status=0 and F_AutoUpdate=1 ");
							}
						}
					}
				}
				// true only means that no exception occurred; it does not say whether any route
				// changed.
				return true;
			}
			catch(Exception error)
			{
				_CParsePLCError = "解析PLC反馈数据的修改路径时发生错误：" + error.Message;
				return false;
			}
		}

		/// <summary>
		/// The WHERE clause skips the write when the stored code already matches; exceptions are
		/// not caught here and reach the handler in SetDeviceState.
		/// </summary>
		private static void UpdateErrorCode(int devInx,int errorCode)
		{
			DbHelperSQL.ExecuteSql("UPDATE T_Base_Device SET F_ErrorCode = " + errorCode.ToString() + " WHERE (F_DeviceIndex = " + devInx.ToString() + ")and (F_ErrorCode <> " + errorCode.ToString() + ")");
		}
		#endregion
	}
}
