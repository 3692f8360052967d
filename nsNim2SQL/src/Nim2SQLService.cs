/*
 * Runs the program as a Windows service and installs or removes that service through the Service
 * Control Manager. Nim2SQLService starts Nim2SQL.Run on a separate thread in OnStart. OnStop and
 * OnShutdown both end it through Stop, which clears the shared Nim2SQL.IsRunning flag and waits
 * for Nim2SQL.RunHasStopped. ServiceHelpStuff wraps advapi32 calls: InstallService registers the
 * current executable as an auto-start service and sets its description, UnInstallService deletes
 * it, and IsServiceInstalled checks whether it can be opened.
 */
using System;
using System.ServiceProcess;
using System.ComponentModel;
using System.Diagnostics;

using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Text;
using System.Threading;

namespace nsNim2SQL
{
	/// <summary>
	/// All real work happens on the one thread running Nim2SQL.Run; the service callbacks only
	/// start that thread and wait for it to end.
	/// </summary>
	public class Nim2SQLService : System.ServiceProcess.ServiceBase
	{
		// Class implementation part ///////////////////////////////////////////////////
		private System.ComponentModel.Container components = null;

		public Nim2SQLService()
		{
			// AutoLog is off, and OnStart, OnStop and OnShutdown write their own entries to the
			// Application event log.
			AutoLog = false;
			CanStop = true;
			CanShutdown = true;
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ServiceName = "Nim2SQL";
		}

		// Interface for a Windows Service part ////////////////////////////////////////
		private System.Threading.Thread RunThread;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Returns as soon as the worker thread has started; the "was started" entries are written
		/// before Run has done any work.
		/// </summary>
		protected override void OnStart(string[] args)
		{
			// Set up a place for logging
			Nim2SQL.AppEventLog = new EventLog("Application", ".", ServiceName);

			// run
			Start();
			Nim2SQL.AppEventLog.WriteEntry("Nim2SQL was started", EventLogEntryType.Information);
			Nim2SQL.SysLog.SysLog("Nim2SQL was started as a Service");
		}

		/// <summary>
		/// Starts Nim2SQL.Run on a new thread and returns at once; a second call replaces the
		/// stored thread reference.
		/// </summary>
		public void Start()
		{
			this.RunThread = new Thread(new ThreadStart(Nim2SQL.Run));
			RunThread.Start();		
		}

		/// <summary>
		/// Blocks in Stop until Run reports it has stopped, then logs and writes an empty SysLog
		/// line.
		/// </summary>
		protected override void OnStop()
		{
			Nim2SQL.SysLog.SysLog("Nim2SQL is stopping (running as Service)");
			Nim2SQL.AppEventLog.WriteEntry("Nim2SQL is stopping", EventLogEntryType.Information);

			Stop();

			Nim2SQL.AppEventLog.WriteEntry("Nim2SQL was stopped", EventLogEntryType.Information);
			Nim2SQL.SysLog.SysLog("Nim2SQL was stopped (was run as Service)");
			Nim2SQL.SysLog.SysLog("");
		}

		protected override void OnShutdown()
		{
			Nim2SQL.SysLog.SysLog("Nim2SQL is stopping  due to system shutdown (running as Service)");
			// Event log failures are ignored during system shutdown, so Stop is always reached.
			try
			{
				Nim2SQL.AppEventLog.WriteEntry("Nim2SQL is stopping due to system shutdown", EventLogEntryType.Information);
			}
			catch
			{
			}

			Stop();

			try
			{
				Nim2SQL.AppEventLog.WriteEntry("Nim2SQL was stopped due to system shutdown", EventLogEntryType.Information);
			}
			catch
			{
			}
			Nim2SQL.SysLog.SysLog("Nim2SQL was stopped due to system shutdown (was run as Service)");
			Nim2SQL.SysLog.SysLog("");
		}

		/// <summary>
		/// IsRunning set to false asks Nim2SQL.Run to end, and RunHasStopped, set by Run, ends the
		/// 20 ms polling loop. There is no timeout, so stopping takes as long as Run needs to
		/// finish.
		/// </summary>
		public void Stop()
		{
			Nim2SQL.IsRunning = false;

			while (!Nim2SQL.RunHasStopped)
			{
				Thread.Sleep(20);
			}
		}
	}


	/// <summary>
	/// Wraps the Service Control Manager through P/Invoke; each method opens the manager itself and
	/// closes the handles it opened.
	/// </summary>
	internal class ServiceHelpStuff
	{
		/// <summary>
		/// Layout passed to ChangeServiceConfig2 at the SERVICE_CONFIG_DESCRIPTION level; the
		/// string field is marshalled as a pointer to the text.
		/// </summary>
		public struct SERVICE_DESCRIPTION
		{
			public string lpDescription;
		}
		
		const int SERVICE_WIN32_OWN_PROCESS   =  0x00000010;   // Service that runs in its own process
		const int SERVICE_DEMAND_START        =  0x00000003;   // Started on demand

		const int SERVICE_ERROR_NORMAL        =  0x00000001;   // Error control type
		const int STANDARD_RIGHTS_REQUIRED    =  0x000F0000;

		/// <summary>
		/// Imported from ChangeServiceConfig2 but typed to take only a SERVICE_DESCRIPTION, so it
		/// can only change the description.
		/// </summary>
		[DllImport("advapi32.dll", EntryPoint = "ChangeServiceConfig2", SetLastError = true)]
		public static extern int ChangeServiceDescription(IntPtr hService, int dwInfoLevel, [MarshalAs(UnmanagedType.Struct)] ref SERVICE_DESCRIPTION lpInfo);

		[DllImport("advapi32.dll", EntryPoint = "OpenSCManager", SetLastError = true)]
		public static extern IntPtr OpenSCManager(string lpMachineName, string lpSCDB, int scParameter);

		/// <summary>
		/// lpdwTagId is declared as an int, so callers pass 0 to request no tag.
		/// </summary>
		[DllImport("Advapi32.dll", EntryPoint = "CreateService", SetLastError = true)]
		public static extern IntPtr CreateService(IntPtr SC_HANDLE, string lpSvcName, string lpDisplayName, 
			int dwDesiredAccess, int dwServiceType, int dwStartType, int dwErrorControl, string lpPathName, 
			string lpLoadOrderGroup, int lpdwTagId, string lpDependencies, string lpServiceStartName, string lpPassword);

		[DllImport("advapi32.dll", EntryPoint = "CloseServiceHandle", SetLastError = true)]
		public static extern void CloseServiceHandle(IntPtr SCHANDLE);

		[DllImport("advapi32.dll", EntryPoint = "StartService", SetLastError = true)]
		public static extern int StartService(IntPtr SVHANDLE, int dwNumServiceArgs, string lpServiceArgVectors);

		[DllImport("advapi32.dll", EntryPoint = "OpenService", SetLastError = true)]
		public static extern IntPtr OpenService(IntPtr SCHANDLE, string lpSvcName, int dwNumServiceArgs);

		[DllImport("advapi32.dll", EntryPoint = "DeleteService", SetLastError = true)]
		public static extern int DeleteService(IntPtr SVHANDLE);

		/// <summary>
		/// With a zero module handle, GetModuleFileName gives the path of the current process's
		/// executable.
		/// </summary>
		[DllImport("kernel32", EntryPoint = "GetModuleFileName")]
		public static extern int GetModuleFileName(
			int iHandle,		//handle to DLL module 
			StringBuilder lpFilePath,	//file name of module 
			int iFilePathLength);		//size of buffer 
		
		const int SERVICE_QUERY_CONFIG          = 0x00000001;
		const int SERVICE_CHANGE_CONFIG         = 0x00000002;
		const int SERVICE_QUERY_STATUS          = 0x00000004;
		const int SERVICE_ENUMERATE_DEPENDENTS  = 0x00000008;
		const int SERVICE_START                 = 0x00000010;
		const int SERVICE_STOP                  = 0x00000020;
		const int SERVICE_PAUSE_CONTINUE        = 0x00000040;
		const int SERVICE_INTERROGATE           = 0x00000080;
		const int SERVICE_USER_DEFINED_CONTROL  = 0x00000100;
		const int SERVICE_DELETE				= 0x00010000;

		const int SC_MANAGER_CONNECT            = 0x00000001;
		const int SC_MANAGER_CREATE_SERVICE     = 0x00000002;
		const int SC_MANAGER_ENUMERATE_SERVICE  = 0x00000004;
		const int SC_MANAGER_LOCK               = 0x00000008;
		const int SC_MANAGER_QUERY_LOCK_STATUS  = 0x00000010;
		const int SC_MANAGER_MODIFY_BOOT_CONFIG = 0x00000020;

		const int SERVICE_CONFIG_DESCRIPTION	= 0x00000001;

		/// <summary>
		/// Same as STANDARD_RIGHTS_REQUIRED combined with every SC_MANAGER_* right listed above.
		/// </summary>
		const int SC_MANAGER_ALL_ACCESS			= 0x000F003F;
		/// <summary>
		/// Same as STANDARD_RIGHTS_REQUIRED combined with every SERVICE_* right listed above.
		/// </summary>
		const int SERVICE_ALL_ACCESS			= 0x000F01FF;
		/// <summary>
		/// InstallService uses this rather than SERVICE_DEMAND_START, so the installed service
		/// starts at boot.
		/// </summary>
		const int SERVICE_AUTO_START			= 0x00000002;		// Started by the system at system boot

		static public void InstallService(string svcName, string svcDispName, string svcUserName, string svcPassword)
		{
			// The path buffer holds 255 characters, and a longer path is cut off.
			StringBuilder sb = new StringBuilder(255);
			GetModuleFileName (0, sb, 255);  
			
			string svcPath = sb.ToString ();
			
			// Get handle to service control manager 
			IntPtr SCHANDLE = IntPtr.Zero;
			try
			{
				// Get a handle to the SCM database. 
				SCHANDLE = OpenSCManager( null,			// local computer
					null,								// ServicesActive database 
					SC_MANAGER_CREATE_SERVICE);

				// OpenSCManager returns zero on failure, for example when the caller lacks the
				// right to create services.
				if( SCHANDLE.ToInt32() != 0 )
				{
					// Install the service
					IntPtr serviceHandle = CreateService(SCHANDLE,
						svcName,
						svcDispName,
						SERVICE_ALL_ACCESS,
						SERVICE_WIN32_OWN_PROCESS,
						SERVICE_AUTO_START,
						SERVICE_ERROR_NORMAL,
						svcPath,
						null,
						0,
						null,
						null,
						null);
					// Zero means CreateService failed; the exception leaves through the finally
					// block, which still closes the manager handle.
					if( serviceHandle.ToInt32() == 0) 
					{
						throw new Exception("Could not install service");
					}

					SERVICE_DESCRIPTION sDesc;

					sDesc.lpDescription = "Alarm Server for Example Properties";
					// The result is not checked, so a failure here leaves the service installed
					// without a description.
					ChangeServiceDescription(serviceHandle, SERVICE_CONFIG_DESCRIPTION, ref sDesc);
					CloseServiceHandle(serviceHandle);
				}
				else
				{
					throw new Exception("Could not open control manager");
				}
			}
			finally
			{
				if (SCHANDLE != IntPtr.Zero)
				{ 
					CloseServiceHandle(SCHANDLE); 
				}
			}
		}
		
		static public void UnInstallService(string svcName)
		{
			// Full access is requested on the manager, but only SERVICE_DELETE on the service
			// itself.
			IntPtr sc_handle = OpenSCManager (null, null, SC_MANAGER_ALL_ACCESS);
			if (sc_handle.ToInt32() == 0) 
			{
				throw new Exception("Could not uninstall service");
			}

			IntPtr sv_handle = OpenService (sc_handle, svcName, SERVICE_DELETE);
			if (sv_handle.ToInt32()  == 0) 
			{
				CloseServiceHandle (sc_handle);
				throw new Exception("Could not uninstall service");
			}

			int iResult = DeleteService (sv_handle);
			// The service handle is closed before the result is checked, so it is released on both
			// paths.
			CloseServiceHandle (sv_handle);
			if (iResult == 0)
			{
				CloseServiceHandle (sc_handle);
				throw new Exception ("Could not uninstall service");
			} 

			CloseServiceHandle (sc_handle);
		}

		/// <summary>
		/// Returns true only if the service can be opened for SERVICE_QUERY_CONFIG; any failure to
		/// reach the manager or open the service gives false.
		/// </summary>
		static public bool IsServiceInstalled(string svcName)
		{
			bool bOutcome = false;
			IntPtr sc_handle = OpenSCManager (null, null, SC_MANAGER_ALL_ACCESS);
			if (sc_handle.ToInt32() != 0) 
			{
				IntPtr sv_handle = OpenService (sc_handle, svcName, SERVICE_QUERY_CONFIG);
				if (sv_handle.ToInt32() != 0)  
				{
					bOutcome = true;
					CloseServiceHandle (sv_handle);
				}
			}
			CloseServiceHandle (sc_handle);
			return (bOutcome);
		}
	} ///////////  End of helper class ServiceHelpStuff
}
