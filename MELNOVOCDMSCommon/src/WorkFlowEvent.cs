/*
 * Drives the client side of workflow submission and withdrawal. Before and after a state change it
 * loads external DLLs by reflection and calls the methods they name; branch plugins can veto a
 * submission by returning a PlugInRetValue. GotoNextStateAndSelectUser makes sure the next state
 * has reviewers, runs the pass through WorkFlowSetCuWorkStatePass while a progress form runs on a
 * second thread, then asks the host application to refresh. WorkFlowReback undoes a step. It
 * deletes temporary logic projects and unread messages, clears the user's pass flag, and moves the
 * workflow back or deletes it. The static hook delegates and WFPassThreadProgressForm are shared
 * by all these methods.
 */
using MELNOVO.CDMS.Server;
namespace MELNOVO.CDMS.Common
{
	using System;
	using System.Reflection;
	using System.IO;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading;
	using System.Windows.Forms;
	using CDMS = MELNOVO.CDMS.Server.CDMS;
	using Message = MELNOVO.CDMS.Server.Message;
	public class WorkFlowEvent
	{
		
		public static MELNOVO.CDMS.Server.WorkFlow ThreadWorkFlow=null;
		
		/// <summary>
		/// Progress form shared across threads. The thread started in GotoNextStateAndSelectUser
		/// assigns it, WorkFlowSetCuWorkStatePass toggles UnderAnotherForm on it, and the closing
		/// code sets NeedClosedNow and then resets it to null.
		/// </summary>
		public static FmWFStartProgress WFPassThreadProgressForm=null;
		/// <summary>
		/// WorkFlow回退之前
		/// </summary>
		public delegate void Before_WorkFlow_RollBack_Event(MELNOVO.CDMS.Server.WorkFlow workFlow);
		
		/// <summary>
		/// Raised by WorkFlowReback after the withdrawal checks pass, but before any project, file
		/// or message is deleted.
		/// </summary>
		public static Before_WorkFlow_RollBack_Event BeforeWFRollBack = null;
		/// <summary>
		/// WorkFlow回退之后
		/// </summary>
		public delegate void After_WorkFlow_RollBack_Event(MELNOVO.CDMS.Server.WorkFlow workFlow);
		
		/// <summary>
		/// Raised by WorkFlowReback as its last step after a successful withdrawal, once the audit
		/// record is written.
		/// </summary>
		public static After_WorkFlow_RollBack_Event AfterWFRollBack = null;
		public delegate void Before_WorkFlow_SelectUsers_Event(MELNOVO.CDMS.Server.WorkFlow wf, MELNOVO.CDMS.Server.WorkStateBranch wsb);
		
		/// <summary>
		/// Raised by both GotoNextStateAndSelectUser overloads before the SELPRV state jump and
		/// before reviewer selection, with the workflow and the branch being submitted.
		/// </summary>
		public static Before_WorkFlow_SelectUsers_Event BeforeWFSelectUsers = null;

		#region 当设置WorkFlow当前状态之前
		/// <summary>
		/// 当设置WorkFlow当前状态之前
		/// </summary>
		/// <param name="workFlow"></param>
		/// <returns></returns>
		public static bool BeforeSetCurrent(WorkFlow workFlow)
		{
			// Always returns true. The leave hook of the current state cannot veto; errors from
			// loading or invoking are only logged.
			bool bRet = true;
			try
			{
				if (workFlow == null || workFlow.CuWorkState == null || workFlow.CuWorkState.DefWorkState==null)
					return bRet;
				DefWorkState defWF = workFlow.CuWorkState.DefWorkState;
				if (string.IsNullOrEmpty(defWF.O_LeavActiveDLL))
					return bRet;
				// O_LeavActiveDLL must parse into exactly four parts: DLL path, namespace, class
				// and method name (see ParseDllString).
				List<string> list = ParseDllString(defWF.O_LeavActiveDLL);
				if (list == null)
					return bRet;
				string dllPath = list[0];
				string nameSpace = list[1];
				string clsName = list[2];
				string methodName = list[3];
				List<string> dllpaths = new List<string>();
				dllpaths.Add(dllPath);
				foreach (string dpath in dllpaths)
				{
					try
					{
						// Only one path is ever in the list, so returning here is the same as
						// skipping the hook.
						if (!File.Exists(dpath))
							return bRet;
						if (!dpath.ToLower().EndsWith(".dll"))
							return bRet;
						// The path is used as given, without the base-directory prefix the plugin
						// overloads add, so LoadFile needs an absolute path here.
						Assembly assembly = Assembly.LoadFile(dpath);
						if (assembly == null)
						{
							continue;
						}
						Type type = assembly.GetType(nameSpace + "." + clsName);
						if (type == null)
						{
							continue;
						}
						MethodInfo method = type.GetMethod(methodName);
						if (method == null)
						{
							continue;
						}
						// A null target means the named method must be static and take the
						// WorkFlow as its only argument; otherwise Invoke throws and the catch
						// below logs it.
						object objClass = null;
						object[] args = new object[] { workFlow };
						method.Invoke(objClass, args);
					}
					catch (System.Exception e)
					{
						CDMS.Write(e.ToString());
					}
				}
			}
			catch (System.Exception e)
			{
				CDMS.Write(e.ToString());
			}
			return bRet;
		}
		/// <summary>
		/// 当设置WorkStateBranch设置当前之前
		/// </summary>
		/// <param name="wfBranch"></param>
		/// <returns></returns>
		public static bool BeforeSetCurrent(WorkStateBranch wfBranch)
		{
			// Returns false when any start-run plugin on the branch returns a PlugInRetValue with
			// RetValue false or throws while loading or running. Otherwise it returns true,
			// including when there is nothing to run.
			bool bRet = true;
			try
			{
				if (wfBranch == null || wfBranch.defStateBrach==null || wfBranch.workState==null)
					return bRet;
				DefStateBranch defStateBranch= wfBranch.defStateBrach;
				if (defStateBranch.ActiveList == null || defStateBranch.ActiveList.Count<=0)
					return bRet; 
				// Only DefPlugin entries are acted on; other objects in ActiveList are ignored.
				foreach (object obj in defStateBranch.ActiveList)
				{
					if (obj is DefPlugin)
					{
						#region 插件
						DefPlugin defPlugin = obj as DefPlugin;
						// This overload runs only plugins flagged O_StartRun;
						// AfterSetCurrent(WorkStateBranch) runs the rest.
						if (!defPlugin.O_StartRun)
							continue;
						if (string.IsNullOrEmpty(defPlugin.O_DLL))
							continue;
						List<string> list = ParseDllString(defPlugin.O_DLL);
						// An unparsable O_DLL ends the whole scan, so later plugins in ActiveList
						// are not run.
						if (list == null)
							return bRet;
						string dllPath = list[0];
						string nameSpace = list[1];
						string clsName = list[2];
						string methodName = list[3];
						List<string> dllpaths = new List<string>();
						dllpaths.Add(dllPath);
						foreach (string dpath in dllpaths)
						{
							try
							{
								string strDll = dpath;
								// A path with no drive colon after its first character is treated
								// as relative. For example, "Plugins\a.dll" (IndexOf gives -1)
								// becomes BaseDirectory + "Plugins\a.dll", while "C:\x.dll" (index
								// 1) is kept as it is.
								if (strDll.IndexOf(':') <= 0)
								{
									strDll = AppDomain.CurrentDomain.BaseDirectory + strDll;
								}
								if (!File.Exists(strDll))
									continue;
								if (!strDll.ToLower().EndsWith(".dll"))
									continue;
								Assembly assembly = Assembly.LoadFile(strDll);
								if (assembly == null)
								{
									continue;
								}
								Type type = assembly.GetType(nameSpace + "." + clsName);
								if (type == null)
								{
									continue;
								}
								MethodInfo method = type.GetMethod(methodName);
								if (method == null)
								{
									continue;
								}
								object objClass = null;
								object[] args = new object[] { wfBranch.workState.WorkFlow };
								object objReturn = null;
								objReturn = method.Invoke(objClass, args);
								// A plugin that returns anything other than a PlugInRetValue, or
								// null, leaves the result unchanged. Only an explicit RetValue of
								// false vetoes.
								PlugInRetValue value = objReturn as PlugInRetValue;
								if (value != null)
								{
									if (!value.RetValue)
										bRet = false;
								}
							}
							catch(System.Exception ee)
							{
								CDMS.Write(ee.ToString());
								// A failing plugin counts as a veto, so the submission is stopped.
								bRet = false;
								
							}
						}
						#endregion
					}
				}
			}
			catch (System.Exception e)
			{
			}
			// Errors outside the per-plugin try are swallowed without logging, and the value
			// gathered so far is returned.
			return bRet;
		}
		#endregion

		#region 当设置WorkFlow当前状态后
		/// <summary>
		/// 当设置WorkFlow当前状态后
		/// </summary>
		/// <param name="workFlow"></param>
		/// <returns></returns>
		public static bool AfterSetCurrent(WorkFlow workFlow)
		{
			// Mirrors BeforeSetCurrent(WorkFlow), but reads the current state's O_IntoActiveDLL,
			// so it must run after the state change. It always returns true.
			bool bRet = true;
			try
			{
				if (workFlow == null || workFlow.CuWorkState == null || workFlow.CuWorkState.DefWorkState==null)
					return bRet;
                DefWorkState defWF = workFlow.CuWorkState.DefWorkState;
				if (string.IsNullOrEmpty(defWF.O_IntoActiveDLL))
					return bRet;
				List<string> list = ParseDllString(defWF.O_IntoActiveDLL);
				if (list == null)
					return bRet;
				string dllPath = list[0];
				string nameSpace = list[1];
				string clsName = list[2];
				string methodName = list[3];
				List<string> dllpaths = new List<string>();
				dllpaths.Add(dllPath);
				foreach (string dpath in dllpaths)
				{
					try
					{
						if (!File.Exists(dpath))
							return bRet;
						if (!dpath.ToLower().EndsWith(".dll"))
							return bRet;						Assembly assembly = Assembly.LoadFile(dpath);
						if (assembly == null)
						{
							continue;
						}						Type type = assembly.GetType(nameSpace + "." + clsName);
						if (type == null)
						{
							continue;
						}						MethodInfo method = type.GetMethod(methodName);
						if (method == null)
						{
							continue;
						}						object objClass = null;
						object[] args = new object[] { workFlow };
						method.Invoke(objClass, args);
					}
					catch (System.Exception e)
					{
						CDMS.Write(e.ToString());
					}
				}
			}
			catch (System.Exception e)
			{
				CDMS.Write(e.ToString());
			}
			return bRet;
		}
		/// <summary>
		/// 当设置WorkStateBranch设置以后
		/// </summary>
		/// <param name="wfBranch"></param>
		/// <returns></returns>
		public static bool AfterSetCurrent(WorkStateBranch wfBranch)
		{
			// Runs plugins not flagged O_StartRun after the branch took effect. A false RetValue
			// clears the result, but an exception does not, and WorkFlowSetCuWorkStatePass ignores
			// the return value.
			bool bRet = true;
			try
			{
				if (wfBranch == null || wfBranch.defStateBrach==null || wfBranch.workState==null)
					return bRet;
				DefStateBranch defStateBranch= wfBranch.defStateBrach;
				if (defStateBranch.ActiveList == null || defStateBranch.ActiveList.Count<=0)
					return bRet; 
				foreach (object obj in defStateBranch.ActiveList)
				{
					if (obj is DefPlugin)
					{
						#region 插件
						DefPlugin defPlugin = obj as DefPlugin;
						if (defPlugin.O_StartRun)
							continue;
						if (string.IsNullOrEmpty(defPlugin.O_DLL))
							continue;
						List<string> list = ParseDllString(defPlugin.O_DLL);
						if (list == null)
							return bRet;
						string dllPath = list[0];
						string nameSpace = list[1];
						string clsName = list[2];
						string methodName = list[3];
						List<string> dllpaths = new List<string>();
						dllpaths.Add(dllPath);
						foreach (string dpath in dllpaths)
						{
							try
							{
								string strDll = dpath;
								if (strDll.IndexOf(':') <= 0)
								{
									strDll = AppDomain.CurrentDomain.BaseDirectory + strDll;
								}
								if (!File.Exists(strDll))
									continue;
								if (!strDll.ToLower().EndsWith(".dll"))
									continue;
								Assembly assembly = Assembly.LoadFile(strDll);
								if (assembly == null)
								{
									continue;
								}
								Type type = assembly.GetType(nameSpace + "." + clsName);
								if (type == null)
								{
									continue;
								}
								MethodInfo method = type.GetMethod(methodName);
								if (method == null)
								{
									continue;
								}
								object objClass = null;
								object[] args = new object[] { wfBranch.workState.WorkFlow };
								object objReturn = null;
								objReturn = method.Invoke(objClass, args);
								PlugInRetValue value = objReturn as PlugInRetValue;
								if (objReturn != null && value != null)
								{
									if (!value.RetValue)
										bRet = false;
								}
							}
							catch (System.Exception e)
							{
								CDMS.Write(e.ToString());
							}
						}
						#endregion
					}
				}
			}
			catch (System.Exception e)
			{
				CDMS.Write(e.ToString());
			}
			return bRet;
		}
		#endregion


		
		/// <summary>
		/// Splits on '&lt;' and '&gt;' and drops empty pieces. For example,
		/// "&lt;a.dll&gt;&lt;NS&gt;&lt;Cls&gt;&lt;Run&gt;" yields "a.dll", "NS", "Cls", "Run". Any
		/// input that does not leave exactly four non-empty pieces gives null.
		/// </summary>
		public static List<string> ParseDllString(string dllString)
		{
			try
			{
				if (string.IsNullOrEmpty(dllString))
					return null;
				List<string> list = new List<string>();
				char[] split = new char[] { '<', '>' };
				string[] dllstrs = dllString.Split(split);
				// Fewer than four raw pieces can never leave four non-empty ones, so this rejects
				// early.
				if (dllstrs == null || dllstrs.Length < 4)
					return null;
				foreach (string aa in dllstrs)
				{
					if (string.IsNullOrEmpty(aa))
						continue;
					list.Add(aa);
				}
				// Extra non-empty text between the brackets makes the count more than four, and
				// the string is rejected.
				if (list.Count != 4)
					return null;
				return list;
			}
			catch (System.Exception e)
			{
			}
			return null;
		}
		/// <summary>
		/// Submits a branch with a progress form and a refresh. It returns true after the pass or
		/// after a SELPRV jump. It returns false if the user declines to pick reviewers or any step
		/// throws; a null branch, next state or workflow also throws and ends up here.
		/// </summary>
		public static bool GotoNextStateAndSelectUser(WorkStateBranch wfBranch)
		{			
			Thread oThread = null;
			try
			{
				CDMS.Write("GotoNextStateAndSelectUser：→→");
				WorkFlow wf = wfBranch.workState.WorkFlow;
				WorkState wstmp= wf.CuWorkState;//workflow当前状态
				WorkState wstNext=wfBranch.NextWorkState;//wfbrach下一状态
				Group selgp = wstNext.CheckGroup;//下一状态校审组
				DefWorkState defws = wstNext.DefWorkState;//下一状态的定义
                CDMS.Write("GotoNextStateAndSelectUser：22");
				// The value of IsRemotingDBSource chooses the progress text, the hidden-mode
				// option and the 500 ms wait below.
				bool IsSingle=wfBranch.dBSource.IsRemotingDBSource;
				//发送事件
				if (BeforeWFSelectUsers != null)
					BeforeWFSelectUsers(wf, wfBranch);
                CDMS.Write("GotoNextStateAndSelectUser：33");
				// A branch whose definition code contains SELPRV lets the user jump to any state
				// instead. Success ends the submission here, with no reviewer selection, pass or
				// refresh.
				if (GoToSelecteWorkStateAndPass(wf, wstmp, wfBranch))
				{
					return true;
				}
                CDMS.Write("GotoNextStateAndSelectUser：44");
				// Reviewers are collected only when the next state is not END. A null O_Code
				// throws and the method returns false.
				if (defws != null && defws.O_Code.ToUpper() != "END")
				{
					//选人
					Group gp = wstNext.group;
                    CDMS.Write("GotoNextStateAndSelectUser：55");
					// The selection dialog opens only when the next state's group has neither
					// groups nor users. Otherwise selgp stays as the state's CheckGroup.
					if (gp == null || ((gp.AllGroupList == null || gp.AllGroupList.Count <= 0) && (gp.AllUserList == null || gp.AllUserList.Count <= 0)))
					{
                        CDMS.Write("GotoNextStateAndSelectUser：66选人前");
						selgp = SelUserForNextState.SelectUser(wf, wstNext);
                        CDMS.Write("GotoNextStateAndSelectUser：77选人后");
						if (selgp == null)
							selgp = wstNext.CheckGroup;
						// Keeps asking until the chosen group holds at least one user or one
						// subgroup. A null result from the dialog also repeats the loop.
						while ((selgp == null || selgp.UserList == null || selgp.UserList.Count <= 0) &&
						    ((selgp == null || selgp.GroupList == null || selgp.GroupList.Count <= 0)))
						{
							if (DialogResult.Yes == MessageBox.Show("请必须选择下一状态的校审人员,否则流程无法进行下去.是否选择?", "提示", MessageBoxButtons.YesNo))
							{
								selgp = SelUserForNextState.SelectUser(wf, wstNext);
							}
							else
							{
								// Declining cancels the whole submission: any progress form is
								// told to close, and the documents and the host view are refreshed
								// before returning false.
								if (WFPassThreadProgressForm != null)
								{
									WFPassThreadProgressForm.NeedClosedNow = true;
								}
                                if (ExMenu.callTheApp != null){
									if(wf != null && wf.DocList != null && wf.DocList.Count > 0) wf.DocList.ForEach(d => d.Refresh());
									CallBackParam updateParam = new CallBackParam();
									updateParam.callType = enCallBackType.UpdatePartial;
									updateParam.dbs = wf.dBSource;
									CallBackResult res = new CallBackResult();
									ExMenu.callTheApp.Invoke(updateParam, out res);
								}
								return false;
							}
						}
					}
				}
				string strText = "正在提交下一状态，请稍候...";
				bool bIsRunInHideMode = false;
				// When IsRemotingDBSource is false, the text names the next state, and the user
				// config "SetProcessBarBehind" equal to "1" runs the progress form hidden.
				if (!IsSingle)
				{
					strText =  wstNext !=null ? ("正在提交 " + wstNext.Description + " , 请稍候...") : "正在提交,请稍候...";
					bIsRunInHideMode = "1" == wfBranch.dBSource.GetCDMSUserConfig("SetProcessBarBehind");
				}
				CDMS.Write("GotoNextStateAndSelectUser：99");
				// ShowDialog blocks this background thread, not the caller. The caller keeps
				// working and later closes the form through the shared static field.
				oThread = new Thread(delegate()
				{
					WFPassThreadProgressForm = new FmWFStartProgress();
					if (bIsRunInHideMode)
					{
						WFPassThreadProgressForm.IsRunInHideMode = true;
					}
					WFPassThreadProgressForm.TxtProgress = strText;
					WFPassThreadProgressForm.StartPosition = FormStartPosition.CenterScreen;
					WFPassThreadProgressForm.ShowDialog();
				});
				oThread.Start();
				// Gives the progress thread time to create and assign the form before the pass
				// tries to use it.
				if (!IsSingle)
					System.Threading.Thread.Sleep(500);

                CDMS.Write("GotoNextStateAndSelectUser：aawfBranch.NextStateAddGroup前");
				// The chosen group is attached to the next state before the pass, so the state
				// change sees its reviewers.
				wfBranch.NextStateAddGroup(selgp);
                CDMS.Write("GotoNextStateAndSelectUser：bbwfBranch.NextStateAddGroup后");
				WorkFlowThreadParam tp = new WorkFlowThreadParam();
				tp.WorkFlow = wf;
				tp.WorkStateBranch = wfBranch;
				WorkFlowSetCuWorkStatePass(tp);
                CDMS.Write("GotoNextStateAndSelectUser：ccWorkFlowSetCuWorkStatePass后，小刷开始");
				if (WFPassThreadProgressForm != null)
					WFPassThreadProgressForm.TxtProgress = "提交完毕，正在刷新系统，请稍候...";
                if (ExMenu.callTheApp != null)
                {
				if(wf != null && wf.DocList != null && wf.DocList.Count > 0) wf.DocList.ForEach(d => d.Refresh());
					CallBackParam updateParam = new CallBackParam();
					updateParam.callType = enCallBackType.UpdatePartial;
					updateParam.dbs = tp.WorkFlow.dBSource;
					CallBackResult res = new CallBackResult();
					ExMenu.callTheApp.Invoke(updateParam, out res);
				}
                CDMS.Write("GotoNextStateAndSelectUser：→→小刷结束");
				// Waits for the form thread to assign the form, unless the thread has already
				// ended, so a form created late is still closed.
				while (WFPassThreadProgressForm == null && oThread.IsAlive)
					Thread.Sleep(50);
				if (WFPassThreadProgressForm != null)
				{
					WFPassThreadProgressForm.NeedClosedNow = true;
					WFPassThreadProgressForm = null;
				}
				if (ExplorerManager.SetStatusBarMessage != null)
					ExplorerManager.SetStatusBarMessage("");
				return true;
			}
			catch (System.Exception e)
			{
				CDMS.Write(e.ToString());
				// On failure, any progress form that was started is closed through the shared
				// helper.
				CloseWFPassProgressForm(oThread);
			}
			return false;
		}
		/// <summary>
		/// Polls every 50 ms until the progress thread has assigned the form or has ended, then
		/// signals the form to close and clears the shared field. A null thread skips the wait.
		/// </summary>
		private static void CloseWFPassProgressForm(Thread formThread)
		{
			while (WFPassThreadProgressForm == null && formThread != null && formThread.IsAlive)
				Thread.Sleep(50);
			if (WFPassThreadProgressForm != null)
			{
				WFPassThreadProgressForm.NeedClosedNow = true;
				WFPassThreadProgressForm = null;
			}
		}
		/// <summary>
		/// 提交到下一状态，IsRefresh决定是否刷新
		/// </summary>
		/// <param name="wfBranch"></param>
		/// <param name="IsRefresh"></param>
		/// <returns></returns>
		public static bool GotoNextStateAndSelectUser(WorkStateBranch wfBranch, bool IsRefresh)
		{
			// Same flow as the single-argument overload, but with no progress form and no status
			// messages. Declining to pick reviewers just returns false.
			try
			{
				WorkFlow wf = wfBranch.workState.WorkFlow;
				Group selgp = wfBranch.NextWorkState.CheckGroup;
				//发送事件
				if (BeforeWFSelectUsers != null)
				{
					BeforeWFSelectUsers(wfBranch.workState.WorkFlow, wfBranch);
				}
				if (GoToSelecteWorkStateAndPass(wf, wf.CuWorkState, wfBranch))
				{
					return true;
				}
				if (wfBranch.NextWorkState.DefWorkState != null && wfBranch.NextWorkState.DefWorkState.O_Code.ToUpper() != "END")
				{
					//选人
                    if (wfBranch.NextWorkState.group == null || ((wfBranch.NextWorkState.group.AllGroupList == null || wfBranch.NextWorkState.group.AllGroupList.Count <= 0) && (wfBranch.NextWorkState.group.AllUserList == null || wfBranch.NextWorkState.group.AllUserList.Count <= 0)))
					{
						selgp = SelUserForNextState.SelectUser(wf, wfBranch.NextWorkState);
						if (selgp == null)
							selgp = wfBranch.NextWorkState.CheckGroup;						while ((selgp == null || selgp.UserList == null || selgp.UserList.Count <= 0) &&
							((selgp == null || selgp.GroupList == null || selgp.GroupList.Count <= 0)))
						{
							if (DialogResult.Yes == MessageBox.Show("请必须选择下一状态的校审人员,否则流程无法进行下去.是否选择?", "提示", MessageBoxButtons.YesNo))
							{
								selgp = SelUserForNextState.SelectUser(wf, wfBranch.NextWorkState);
							}
							else
							{
								return false;
							}
						}
					}
				}
				wfBranch.NextStateAddGroup(selgp);
				WorkFlowThreadParam tp = new WorkFlowThreadParam();
				tp.WorkFlow = wf;
				tp.WorkStateBranch = wfBranch;
				// After the pass, a workflow without a data source returns false before any
				// refresh.
				WorkFlowSetCuWorkStatePass(tp);				if (tp.WorkFlow.dBSource == null)
					return false;
				// With IsRefresh false, the documents and the host view are not refreshed, and the
				// caller must refresh them.
				if (!IsRefresh)
					return true;
				if (ExMenu.callTheApp != null)
				{
					if(wf != null && wf.DocList != null && wf.DocList.Count > 0) wf.DocList.ForEach(d => d.Refresh());
					CallBackParam updateParam = new CallBackParam();
					updateParam.callType = enCallBackType.UpdatePartial;
					updateParam.dbs = tp.WorkFlow.dBSource;
					CallBackResult res = new CallBackResult();
					ExMenu.callTheApp.Invoke(updateParam, out res);
				}
				return true;
			}
			catch (System.Exception e)
			{
				CDMS.Write(e.ToString());
			}
			return false;
		}
		/// <summary>
		/// Returns true only when the branch is a SELPRV branch, the user picks another state in
		/// the dialog, and MoveToState succeeds. Any other outcome, or an exception, gives false.
		/// </summary>
		public static bool GoToSelecteWorkStateAndPass(WorkFlow workFlow, WorkState curWorkState, WorkStateBranch wfBranch)
		{			
			try
			{
				if (workFlow == null || curWorkState == null || curWorkState.DefWorkState == null || wfBranch == null || wfBranch.defStateBrach == null)
					return false;
				// The check is case-insensitive because the code is upper-cased before the
				// Contains test.
				if (!wfBranch.defStateBrach.O_Code.ToUpper().Contains("SELPRV"))
					return false;
				List<WorkState> wsList = new List<WorkState>();
				// The current state is left out of the list, so a workflow with one state offers
				// nothing and returns false.
				if (workFlow.WorkStateList != null && workFlow.WorkStateList.Count > 1)
				{
					foreach (WorkState tmp in workFlow.WorkStateList)
					{
						if (tmp != curWorkState)
						{
							wsList.Add(tmp);
						}
					}
				}
				if (wsList.Count <= 0)
					return false;
				fmSelNextWorkState fm = new fmSelNextWorkState(wsList);
				// Cancelling the dialog or picking no state falls through to false, so the caller
				// continues with the normal submission.
				if (fm.ShowDialog() == DialogResult.OK && fm.SelWorkState != null)
				{
					//更新WorkFlow
					return workFlow.MoveToState(fm.SelWorkState);
				}
			}
			catch (System.Exception e)
			{
			}
			return false;
		}
		#region 提交工作流
		/// <summary>
		/// 提交工作流
		/// </summary>
		/// <param name="obWorkFlow"></param>
		public static void WorkFlowSetCuWorkStatePass(object obWorkFlow)
		{			
			// Accepts either a WorkFlow or a WorkFlowThreadParam as an object; any other type does
			// nothing. Exceptions are written to the status bar and the log, not thrown.
			try
			{
				if (obWorkFlow != null)
				{
					// The plain WorkFlow path runs only the state leave and enter DLL hooks around
					// the pass. Branch plugins and the veto are used only on the
					// WorkFlowThreadParam path.
					if (obWorkFlow is WorkFlow)
					{
						WorkFlow wf = obWorkFlow as WorkFlow;
						if (wf != null && wf.CuWorkState != null)
						{
							BeforeSetCurrent(wf);
							wf.CuWorkState.SetCuWorkStatePass();
							AfterSetCurrent(wf);
						}
					}
					else if (obWorkFlow is WorkFlowThreadParam)
					{
                        CDMS.Write("WorkFlowSetCuWorkStatePass：22");
						WorkFlowThreadParam tp = obWorkFlow as WorkFlowThreadParam;
						if (tp.WorkFlow != null && tp.WorkFlow.CuWorkState != null)
						{
							try
							{
                                CDMS.Write("WorkFlowSetCuWorkStatePass：33设置Explorer状态栏前");
								if (ExplorerManager.SetStatusBarMessage != null)
								{
									// The status text is built from the flow, branch, next state
									// and attached doc. If any of these fails, the catch shows a
									// generic message instead.
									ExplorerManager.SetStatusBarMessage(string.Format("正在提交流程: \"{0}\" 分支:\"{1}\" 下一状态:\"{2}\" 附件:\"{3}...\" "
										, tp.WorkFlow.DefWorkFlow.ToString, tp.WorkStateBranch.defStateBrach.ToString, tp.WorkStateBranch.NextWorkState.DefWorkState.ToString, tp.WorkFlow.doc != null ? tp.WorkFlow.doc.ToString : ""));
								}
                                CDMS.Write("WorkFlowSetCuWorkStatePass：44设置Explorer状态栏后");
							}
							catch (System.Exception e)
							{
								if (ExplorerManager.SetStatusBarMessage != null)
								{
									ExplorerManager.SetStatusBarMessage("正在提交流程...");
								}
							}
							//设置当前人提交
							tp.WorkStateBranch.SetCurrentUserPass();
                            CDMS.Write("WorkFlowSetCuWorkStatePass：55SetCurrentUserPass后");
							// The current user's pass is recorded before the plugin veto is
							// checked. A veto therefore has to undo that pass below.
							if (WFPassThreadProgressForm != null)
							{
								WFPassThreadProgressForm.UnderAnotherForm = true;
							}
							BeforeSetCurrent(tp.WorkFlow);
                            CDMS.Write("WorkFlowSetCuWorkStatePass：66");
							// A veto from a start-run branch plugin stops the submission before
							// the state changes. tp.IsPass is set to false, and the progress form
							// is told to close.
							if (!BeforeSetCurrent(tp.WorkStateBranch))
							{
								if (WFPassThreadProgressForm != null)
								{
									WFPassThreadProgressForm.NeedClosedNow = true;
								}
                                CDMS.Write("WorkFlowSetCuWorkStatePass：77");
								tp.IsPass = false;
								if (ExplorerManager.SetStatusBarMessage != null)
								{
									ExplorerManager.SetStatusBarMessage("提交流程已撤销!");
								}
								// Clears O_pass for the login user's entry in the current state
								// and saves it, undoing SetCurrentUserPass. Only the first
								// matching entry is changed.
								if (tp.WorkFlow.CuWorkState != null && tp.WorkFlow.CuWorkState.WorkUserList != null)
								{
									foreach (WorkUser wu in tp.WorkFlow.CuWorkState.WorkUserList)
									{
										if (wu.User == tp.WorkFlow.dBSource.LoginUser)
										{
											wu.O_pass = false;
											wu.Modify();
											break;
										}
									}
								}
                                CDMS.Write("WorkFlowSetCuWorkStatePass：88");
								return;
							}
							// Leaving a START state activates the branch directly. Any other state
							// goes through the state's own pass logic.
							if (tp.WorkFlow.CuWorkState.DefWorkState != null && tp.WorkFlow.CuWorkState.DefWorkState.O_Code.ToUpper() == "START" && tp.WorkStateBranch != null)
							{
                                CDMS.Write("WorkFlowSetCuWorkStatePass：99SetCurrent前");
								tp.WorkStateBranch.SetCurrent();
							}
							else
							{
                                CDMS.Write("WorkFlowSetCuWorkStatePass：99SetCuWorkStatePass前");
								tp.WorkFlow.CuWorkState.SetCuWorkStatePass();
							}
                            CDMS.Write("WorkFlowSetCuWorkStatePass：aa后");
							// The enter hooks run only after the state change. Their results are
							// not checked, so they cannot roll back the pass.
							AfterSetCurrent(tp.WorkFlow);
                            CDMS.Write("WorkFlowSetCuWorkStatePass：bb");
							AfterSetCurrent(tp.WorkStateBranch);
                            CDMS.Write("WorkFlowSetCuWorkStatePass：cc");
							if (WFPassThreadProgressForm != null)
								WFPassThreadProgressForm.UnderAnotherForm = false;
							if (ExplorerManager.SetStatusBarMessage != null)
								ExplorerManager.SetStatusBarMessage("提交流程完毕，自动刷新系统...");
						}
					}
				}
			}
			catch (System.Exception e)
			{
				if (ExplorerManager.SetStatusBarMessage != null)
				{
					ExplorerManager.SetStatusBarMessage("提交流程时出现异常: " + e.ToString());
				}				CDMS.Write(e.ToString());
			}
		}
		#endregion
		
		/// <summary>
		/// Decides whether the login user may withdraw the last step. Any exception, for example an
		/// empty WorkStateList or WorkUserList, is logged and gives false.
		/// </summary>
		public static bool CanWorkFlowWithDraw(WorkFlow workFlow)
		{			
			try
			{
				if (workFlow == null)
					return false;
				// A finished workflow can be withdrawn by any user listed on its current state.
				if (workFlow.O_WorkFlowStatus == enWorkFlowStatus.Finish)
				{
					if (workFlow.CuWorkState != null && workFlow.CuWorkState.WorkUserList != null && workFlow.CuWorkState.WorkUserList.Count > 0)
					{
						foreach (WorkUser wu in workFlow.CuWorkState.WorkUserList)
						{
							if (wu.User != null && wu.User == workFlow.dBSource.LoginUser)
							{
								return true;
							}
						}
					}
				}
				else
				{
					// An unfinished workflow needs a previous state. Without one the result is
					// false.
					if (workFlow.CuWorkState != null && workFlow.CuWorkState.PreWorkState!=null)
					{
						foreach( WorkUser item in workFlow.CuWorkState.WorkUserList)
						{
							if(item .O_pass.HasValue && item .O_pass.Value)
								return false;
						}
						// Withdrawal is blocked once any current reviewer has passed or any audit
						// entry exists on the current state.
						if (workFlow.CuWorkState.WorkAuditList != null && workFlow.CuWorkState.WorkAuditList.Count > 0)
							return false;
						// The user must have a recorded pass decision on the previous state. A
						// true or a false O_pass both count, since only HasValue is tested.
						foreach (WorkUser item in workFlow.CuWorkState.PreWorkState.WorkUserList)
						{
							if(item.O_pass.HasValue && item.User .ID ==workFlow.dBSource .LoginUser .ID )
								return true;
						}
						//若前状态为START,且起草人=登录用户，若当前状态=起草状态
						if (workFlow.CuWorkState.PreWorkState.Code == "START")
							if (workFlow.WorkStateList [0].WorkUserList [0].User.ID == workFlow.dBSource.LoginUser.ID)
								return true;
						// The first user of the first state, read as the drafter, may also
						// withdraw while the flow is still in that first state. The match is by
						// state code.
						if (workFlow.WorkStateList[0] .WorkUserList[0].User .ID ==workFlow.dBSource.LoginUser.ID )
							if (workFlow.CuWorkState.Code == workFlow.WorkStateList[0].Code)
								return true;
					}
				}
			}
			catch (System.Exception e)
			{
			    CDMS.Write(e.ToString());
			}
			return false;
		}
		
		/// <summary>
		/// Withdraws one step, or reopens a finished workflow. It returns false on failed checks,
		/// an open checked-out document or an exception. ProgramRun is reset in the finally block
		/// on every path.
		/// </summary>
		public static bool WorkFlowReback(WorkFlow wkFlow)
		{				try
			{
				if(wkFlow == null||wkFlow.CuWorkState==null||wkFlow .CuWorkState.PreWorkState==null||wkFlow.dBSource ==null||wkFlow .dBSource .LoginUser ==null)
					return false;
				if (!CanWorkFlowWithDraw(wkFlow))
				{
					return false;
				}
				// Any document in OutReturn status blocks the withdrawal, with a message to the
				// user.
				if (wkFlow != null && wkFlow.DocList != null && wkFlow.DocList.Count > 0)
				{
					foreach (Doc oDoc in wkFlow.DocList)
					{
						if (oDoc.OperateDocStatus == enDocStatus.OutReturn)
						{
							MessageBox.Show("文件处于检出状态,不能撤销,如有正在打开的文档请先关闭.");
							return false;
						}
					}
				}				wkFlow.dBSource.ProgramRun = true;				bool bIsWFEnd = false;
				// For a finished workflow the current state itself is restored. Otherwise the
				// previous state is restored.
				if (wkFlow.O_WorkFlowStatus == enWorkFlowStatus.Finish)
					bIsWFEnd = true;
				WorkState curWorkState = wkFlow.CuWorkState;				WorkState backState = bIsWFEnd ? wkFlow.CuWorkState : wkFlow.CuWorkState.PreWorkState;				//发送事件
				if (BeforeWFRollBack != null)
				{
					BeforeWFRollBack(wkFlow);
				}				Project project = wkFlow.Project;
				List<Doc> listM = wkFlow.DocList;				//回退之前，删除掉可能已经粘贴的临时工程，以及附件。
				//因为后面回退操作，会把临时工程恢复为工作工程，从而造成正式文件可能绑定在一个错误的工程上
				bool hasDelPrj = false;
				// Temporary FileLogic projects are marked in O_iuser1 with the current state ID,
				// or, for a finished flow, with the negated workflow number. For example, workflow
				// 12 uses -12.
				if (project != null)
				{
					List<Project> FLPs = project.ShortProjectList;
					if (FLPs != null)
					{
						foreach (Project prj in FLPs)
						{
							if (prj.O_type == enProjectType.FileLogic 
								&& ((prj.O_iuser1 != null && prj.O_iuser1.Value == curWorkState.ID) 
								|| (bIsWFEnd && prj.O_iuser1 != null && prj.O_iuser1.Value == -wkFlow.O_WorkFlowno)))
							{
								prj.DeleteLogicProject();
								hasDelPrj = true;
							}
						}
					}
				}
				// Attached files are checked only when no project was deleted above. A matching
				// file is deleted together with its logic project.
				if (!hasDelPrj && listM != null && listM.Count() > 0)
				{
					foreach (Doc main in listM)
					{
						List<Doc> Docs = main.ShortDocList;
						if (Docs != null)
						{
							foreach (Doc file in Docs)
							{
								if (file.Project != null && file.Project.O_type == enProjectType.FileLogic 
									&& ((file.O_iuser1 != null && file.O_iuser1.Value == curWorkState.ID)
									|| (bIsWFEnd && file.O_iuser1 != null && file.O_iuser1.Value == -wkFlow.O_WorkFlowno)))
								{
									file.Delete();
									file.Project.DeleteLogicProject();
								}
							}
						}
					}
				}
				// Message cleanup holds the data source's MuxConsole mutex. Errors inside are
				// swallowed, and the mutex is released in finally.
				wkFlow.dBSource.MuxConsole.WaitOne();
				try
				{
					List<Message> msgs = null;
					// Messages are found by Note: the END state keyword for a finished flow, and
					// the current state keyword otherwise.
					if (bIsWFEnd)
					{
						String endKeyWord = "";
						endKeyWord = wkFlow.GetENDWorkStateKeyword();
						if (!string.IsNullOrEmpty(endKeyWord))
						{
							msgs = wkFlow.dBSource.DContext.Message.Where(m => m.Note == endKeyWord).ToList();
						}
					}
					else
					{
						//删除掉当前发送的消息	
						msgs = wkFlow.dBSource.DContext.Message.Where(m => m.Note == curWorkState.KeyWord).ToList();
					}
					if (msgs != null)
					{
						foreach (Message m in msgs)
						{
							m.dBSource = wkFlow.dBSource;
							if (m.UserList != null)
							{
								// Counts down once for each unread recipient removed. For example,
								// with 3 recipients of whom 1 has read, the count ends at 1, and
								// the message and its task are kept.
								int readCount = m.UserList.Count();
								foreach (MsgUser user in m.UserList)
								{
									user.dBSource = wkFlow.dBSource;
									//如果消息没有读，则删除掉
									if (user.ReadDate == null)
									{
										user.Delete();
										readCount--;
									}
								}
								//如果是最后一个删除掉消息以及相应的任务
								if (readCount == 0)
								{
									m.Delete();
									if (m.task != null)
									{
										m.task.dBSource = wkFlow.dBSource;
										m.task.Delete();
									}
								}
							}
						}
					}
				}
				catch { }
				finally
				{
					wkFlow.dBSource.MuxConsole.ReleaseMutex();
				}
				//修改提交人的通过信息
				if (backState.WorkUserList != null)
				{
					// Clears the login user's pass on the state being restored, matched by
					// O_userno, so that user can act on it again.
					foreach (WorkUser item in backState.WorkUserList)
					{
						if (item.User.O_userno == wkFlow.dBSource.LoginUser.O_userno)
						{
							item.O_pass = false;
							item.Modify();
							break;
						}
					}
				}				wkFlow.dBSource.ProgramRun = false;
				// Withdrawing back to START deletes the whole workflow instead of moving it. A
				// failed delete is only logged.
				if (backState.DefWorkState != null && backState.DefWorkState.O_Code.ToUpper() == "START")
				{
					try
					{
						wkFlow.Delete();
					}
					catch (System.Exception e)
					{
						CDMS.Write(e.ToString());
					}
				}
				else
				{
					wkFlow.MoveToState(backState);
					wkFlow.Modify();
				}
				//附件定版，修改所有定版字样的为已完成
				if (bIsWFEnd)
				{
					// When a finished flow is withdrawn and its definition sets files final,
					// documents in WFFinal status get OperateDocStatus set to Final.
					if (wkFlow.DefWorkFlow.SetFileFinal)
					{
						foreach(Doc file in wkFlow.DocList )
						{
							if( file.O_dmsstatus==enDocStatus.WFFinal )
							{
								file.OperateDocStatus=enDocStatus.Final ;
							}
						}
					}
				}
				try
				{
					// If only one person submitted the restored state and the flow was not
					// finished, every reviewer on the current state is removed.
					if (backState.WorkUserList != null && backState.WorkUserList.Count == 1&&!bIsWFEnd)
					{
						#region 如果回退的状态只有一个提交人,那么删除当前状态的所有人员
						if (curWorkState.WorkUserList != null && curWorkState.WorkUserList.Count > 0)
						{
							// A copy of the list is used because DeleteUser may change
							// curWorkState.WorkUserList while it is being iterated.
							List<WorkUser> backList = new List<WorkUser>();
							foreach (WorkUser item in curWorkState.WorkUserList)
							{
								backList.Add(item);
							}
							foreach (WorkUser item in backList)
							{
								curWorkState.DeleteUser(item.User);
							}
						}
						#endregion
					}
					// Records a WorkFlowReBack audit entry naming the states. A finished flow is
					// shown as coming from END_结束.
					backState.dBSource.NewAudit(enActionType.WorkFlowReBack, backState.WorkFlow.O_WorkFlowno, 0,
						string.Format("由状态 {0} 撤回状态 {1}",bIsWFEnd?"END_结束":curWorkState.DefWorkState.ToString, backState.DefWorkState.ToString));
				}
				catch (System.Exception e)
				{
					CDMS.Write(e.ToString());
				}
				//发送事件
				if (AfterWFRollBack != null)
				{
					AfterWFRollBack(wkFlow);
				}
				return true;
			}
			catch (System.Exception e)
			{
				CDMS.Write(e.ToString());
			}
			finally
			{
				// Runs on every exit, including the early returns, so ProgramRun is never left set
				// to true.
				if (wkFlow != null && wkFlow.dBSource != null)
				{
					wkFlow.dBSource.ProgramRun = false;
				}
			}			return false;
		}

		/// <summary>
		/// 启动时，提前选人
		/// </summary>
		/// <param name="workFlow"></param>
		/// <returns></returns>
		public static bool SelUserOnWorkFlowStart(WorkFlow workFlow)
		{
			// For each state definition flagged StartSelectUser, finds or creates the matching
			// state and asks for its reviewers. It returns false as soon as none are chosen or
			// saving fails, and shows a message box on any exception.
			try
			{
				if (workFlow == null || workFlow.DefWorkFlow == null || workFlow.DefWorkFlow.DefWorkStateList == null || workFlow.DefWorkFlow.DefWorkStateList.Count <= 0)
					return false;
				foreach (DefWorkState dws in workFlow.DefWorkFlow.DefWorkStateList)
				{
					if (dws.StartSelectUser)
					{
						WorkState State = null;
						if (workFlow.WorkStateList != null && workFlow.WorkStateList.Count > 0)
						{
							bool bHas = false;
							foreach (WorkState oState in workFlow.WorkStateList)
							{
								// The existing state is matched to its definition by O_No. The
								// first match is used.
								if (oState.DefWorkState != null && oState.DefWorkState.O_No == dws.O_No)
								{
									bHas = true;
									State = oState;
									break;
								}
							}
						}
						if (State == null)
						{
							// Creates the state if the workflow does not have it yet, so reviewers
							// can be stored before the flow reaches it.
							State = workFlow.NewWorkState(dws);
						}
						if (State == null || State.DefWorkState == null)
						{
							continue;
						}
						// If the selection returns null, the state's CheckGroup is used. If that
						// is also null, the start is aborted.
						Group selgp =  SelUserForNextState.SelectUser(workFlow, State);
						if (selgp == null)
							selgp =  State.CheckGroup;
						if (selgp == null)
						{
							return false;
						}
							if (!State.SaveSelectUser(selgp))
							{
								return false;
							}
					}
				}
				return true;
			}
			catch (System.Exception e)
			{
				MessageBox.Show(e.Message);
			}
			return false;
		}

		/// <summary>
		/// IsUserOncePassWorkState
		/// </summary>
		/// <param name="workState"></param>
		/// <param name="user"></param>
		/// <returns></returns>
		public static bool IsUserOncePassWorkState(WorkState workState, User user)
		{
			try
			{
				// Returns true if any history entry of the state has this user as CheckUser,
				// compared with ==. Missing or empty history gives false.
				if (workState == null || workState.HistoryList == null || workState.HistoryList.Count <= 0 || user == null)
					return false;
				foreach (WorkStateHistory tmp in workState.HistoryList)
				{
					if (tmp.CheckUser == user)
					{
						return true;
					}
				}
			}
			catch (System.Exception e)
			{
				MessageBox.Show(e.Message);
			}
			return false;
		}

		/// <summary>
		/// 打开一个新的流程窗口
		/// </summary>
		/// <param name="wf">要打开的工作流</param>
		public static void OpenANewWorkFlowForm(WorkFlow wf)
		{
			try
			{
				if (wf == null || wf.DefWorkFlow == null)
					return;
				// The single-audit form opens only when O_MultAudit is explicitly false and the
				// user is inactive on the flow. All other cases, including an unset O_MultAudit,
				// get WorkFlowCtrlForm.
				if (wf.DefWorkFlow.O_MultAudit.HasValue && !wf.DefWorkFlow.O_MultAudit.Value && wf.UserStatus == enWKUserStatus.NoActive)
				{
					SAWorkFlowCtrlForm fm = new SAWorkFlowCtrlForm(wf);
					fm.Show();
					fm.BringToFront();
				}
				else
				{
					WorkFlowCtrlForm fm = new WorkFlowCtrlForm(wf);
					fm.Show();
					fm.BringToFront();
				}
			}
			catch (System.Exception e)
			{
				MessageBox.Show(e.Message + "\r\nDetail:\r\n" + e.StackTrace);
			}
		}

		/// <summary>
		/// 打开一个新的流程窗口
		/// </summary>
		public static void OpenANewWorkFlowForm(WorkFlow wf, int MainDocID)
		{
			try
			{
				if (wf == null || wf.DefWorkFlow == null)
					return;
				if (wf.DefWorkFlow.O_MultAudit.HasValue && !wf.DefWorkFlow.O_MultAudit.Value && wf.UserStatus == enWKUserStatus.NoActive)
				{
					SAWorkFlowCtrlForm fm = new SAWorkFlowCtrlForm(wf);
					fm.Show();
					fm.BringToFront();
				}
				else
				{
					WorkFlowCtrlForm fm = new WorkFlowCtrlForm(wf);
					// MainDocID is passed only to WorkFlowCtrlForm; the single-audit form above
					// does not receive it. Errors from Show are swallowed.
					fm.MainDocID = MainDocID;
					try
					{
						fm.Show();
						fm.BringToFront();
					}
					catch { }
				}
			}
			catch (System.Exception e)
			{
				MessageBox.Show(e.Message + "\r\nDetail:\r\n" + e.StackTrace);
			}
		}
	}
}
