using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;

namespace System.Windows.Forms
{
	/// <summary>Utility methods for Windows Forms applications. Cannot be inherited.</summary>
	public static class ApplicationUtility
	{
		private static Mutex _mutex;

		/// <summary>Determines whether [is application already running].</summary>
		/// <returns>
		///   <c>true</c> if [is application already running]; otherwise, <c>false</c>.
		///   </returns>
		public static bool IsAlreadyRunning()
		{
			return IsAlreadyRunning(false);
		}

		/// <summary>Determines whether [is application already running] [the specified application id].</summary>
		/// <param name="applicationId">The application id.</param>
		/// <returns>
		///   <c>true</c> if [is application already running] [the specified application id]; otherwise, <c>false</c>.
		///   </returns>
		/// <exception cref="T:System.ArgumentNullException">applicationId</exception>
		public static bool IsAlreadyRunning(string applicationId)
		{
			if (applicationId == null) throw new ArgumentNullException("applicationId");

			return IsAlreadyRunning(applicationId, false);
		}

		/// <summary>Determines whether [is application already running] [the specified foreground other instance].</summary>
		/// <param name="applicationId">The application id.</param>
		/// <param name="foregroundOtherInstance">if set to <c>true</c> [foreground other instance].</param>
		/// <returns>
		///   <c>true</c> if [is application already running] [the specified foreground other instance]; otherwise, <c>false</c>.
		///   </returns>
		/// <exception cref="T:System.ArgumentNullException">applicationId</exception>
		public static bool IsAlreadyRunning(string applicationId, bool foregroundOtherInstance)
		{
			if (applicationId == null) throw new ArgumentNullException("applicationId");

			bool createdNew;
			// initiallyOwned is false, so nothing is acquired; only the existence of the named
			// mutex signals a running copy, and keeping the handle in the static field keeps that
			// name alive for this process's lifetime.
			_mutex = new Mutex(false, applicationId, out createdNew);
			if (createdNew)
			{
				return false;
			}
			
			// Closing here releases this process's handle so the name disappears once the first
			// instance exits.
			_mutex.Close();
			_mutex = null;
			
			if (foregroundOtherInstance)
			{
				BringOtherInstanceToFront();
			}

			return true;
		}

		/// <summary>Determines whether [is application already running] [the specified foreground other instance].</summary>
		/// <param name="foregroundOtherInstance">if set to <c>true</c> [foreground other instance].</param>
		/// <returns>
		///   <c>true</c> if [is application already running] [the specified foreground other instance]; otherwise, <c>false</c>.
		///   </returns>
		public static bool IsAlreadyRunning(bool foregroundOtherInstance)
		{
			// The default name comes from the entry assembly, so this overload needs a managed
			// entry point.
			string mutexName = GetAssemblyName(Assembly.GetEntryAssembly());
			return IsAlreadyRunning(mutexName, foregroundOtherInstance);
		}

		private static string GetAssemblyName(Assembly assembly)
		{
			if (assembly == null) throw new ArgumentNullException("assembly");

			MethodInfo entryPoint = assembly.EntryPoint;
			// The name joins the assembly full name with the entry point's declaring type and
			// method, so two builds with the same full name but a different entry type still
			// differ.
			return String.Format("f: {0}; fn: {1}.{2}", assembly.FullName, entryPoint.ReflectedType.FullName, entryPoint.Name);
		}

		/// <summary>
		/// Brings the other instance to front.
		/// </summary>
		/// <returns><c>true</c> if other instance found; <c>false</c> if process not found.</returns>
		public static bool BringOtherInstanceToFront()
		{
			Process current = Process.GetCurrentProcess();
			string path = current.MainModule.FileName;
			string currentProcessName = Path.GetFileNameWithoutExtension(path);
			// The search by process name is tried first because it is cheap; the full process list
			// is the fallback for a copy renamed on disk, matched later by assembly identity.
			Process other = FindMatchingProcess(current, Process.GetProcessesByName(currentProcessName), path) ?? 
			                FindMatchingProcess(current, Process.GetProcesses(), path);
			
			if (other != null)
			{
				IntPtr hWnd = other.MainWindowHandle;
				if (NativeMethods.IsZoomed(hWnd) == false)
				{
					// Only a non-maximized window is restored, so a maximized one keeps its size
					// instead of being shrunk back.
					NativeMethods.ShowWindow(hWnd, 9);
				}
				NativeMethods.SetForegroundWindow(hWnd);
				
				return true;
			}

			return false;
		}

		private static Process FindMatchingProcess(Process currentProcess, Process[] processes, string currentProcessFileName)
		{
			Process foundProcess = null;
			foreach (Process process in processes)
			{
				if (process.Id != currentProcess.Id)
				{
					IntPtr handle = NativeMethods.OpenProcess(NativeMethods.PROCESS_QUERY_INFORMATION, 0, process.Id);
					if (handle != IntPtr.Zero)
					{
						NativeMethods.CloseHandle(handle);
						string fileName;
						try
						{
							fileName = process.MainModule.FileName;
						}
						catch (Win32Exception)
						{
							// A process of another bitness, or whose modules can't be read, is skipped.
							continue;
						}
						// A copy with the identical executable path is taken at once; a match
						// found only by assembly identity is remembered but the search keeps going
						// in case an exact path match appears later.
						if (fileName == currentProcessFileName)
						{
							if (IsSameAssembly(process) == false)
							{
								continue;
							}
							foundProcess = process;
							break;
						}

						if (IsSameAssembly(process))
						{
							foundProcess = process;
						}
					}
				}
			}
			return foundProcess;
		}

		private static bool IsSameAssembly(Process p)
		{
			Assembly current = Assembly.GetEntryAssembly();
			foreach (ProcessModule module in p.Modules)
			{
				// Only processes that load mscorlib are managed, so Assembly.LoadFile is attempted
				// on them alone; an unmanaged image yields false.
				if (module.ModuleName.Contains("mscorlib."))
				{
					Assembly assembly = null;
					try
					{
						assembly = Assembly.LoadFile(p.MainModule.FileName);
					}
					catch (BadImageFormatException)
					{
						return false;
					}
					return CheckAssembliesEqual(current, assembly);
				}
			}
			return false;
		}

		private static bool CheckAssembliesEqual(Assembly a1, Assembly a2)
		{
			if (a1 == null) throw new ArgumentNullException("a1");
			if (a2 == null) throw new ArgumentNullException("a2");

			return GetAssemblyName(a1) == GetAssemblyName(a2);
		}
	}
}
