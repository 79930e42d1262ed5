/*
 * Logs NewPay's start with the host terminal name, and its stop. PluginContext.Initialize must run
 * before Run, or Operations is null.
 */
using System;
using System.Collections.Generic;
using Serilog;

namespace Plugin.NewPay
{
	public static class Main
	{
		public static void Run(Stack<IDisposable> subscriptions)
		{
			Log.Information("NewPay started on terminal {TerminalName}", PluginContext.Operations.GetHostTerminal().Name);
		}

		public static void Stop()
		{
			Log.Information("NewPay stopped");
		}
	}
}
