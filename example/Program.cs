using System;
using System.Windows.Forms;

static class Program
{
	/// <summary>Runs as a single instance; an optional argument gives the application id.</summary>
	static int Main(string[] args)
	{
		bool running = args.Length == 1 ? ApplicationUtility.IsAlreadyRunning(args[0], true) : ApplicationUtility.IsAlreadyRunning(true);
		if (running)
		{
			Console.WriteLine("Another instance is already running.");
			return 1;
		}
		Console.WriteLine("This is the only instance. Press Enter to exit.");
		Console.ReadLine();
		return 0;
	}
}
