using System;
using System.Diagnostics;
using System.Net.Mail;
using System.Net.Sockets;
using System.Web;
using System.Web.Security;

namespace JalsaVel
{
	public class General
	{
		// One generator for all calls, as new time-seeded ones made in quick succession repeat
		// the same numbers; Random is not thread-safe, so calls take turns on it.
		static readonly Random random = new Random();

		public static int GenericRandom(int Max)
		{
			// Max is exclusive and must be at least 0; with Max 10 the result is 0 to 9, and Max 0
			// always gives 0.
			int Num;
			lock (random)
				Num = random.Next(0, Max);
			return Num;
		}


		
		public static string invokCMD(string arguments)
		{
		    Process cmd = new Process();
			cmd.StartInfo.UseShellExecute = false;
            cmd.StartInfo.CreateNoWindow = true;
			cmd.StartInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            cmd.StartInfo.FileName = "cmd.exe";
            cmd.StartInfo.Arguments = arguments;
            cmd.StartInfo.RedirectStandardOutput = true;


			cmd.Start();
            // Output is read to the end before waiting, so the child never blocks on a full pipe.
            string res = cmd.StandardOutput.ReadToEnd();
		    cmd.WaitForExit();
			cmd.Dispose();
			GC.Collect();
		    return res;        
		}
	}
}
