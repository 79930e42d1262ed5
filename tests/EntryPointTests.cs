/*
 * Runs EntryPoint against a Host whose console output is captured. The tests check the start and
 * warning lines, error forwarding with the exception, the stop order on dispose, and the logging
 * of a failed start.
 */
using System;
using System.IO;
using Plugin;
using Resto.Front.Api;
using Xunit;

public class EntryPointTests
{
	private readonly StringWriter output = new StringWriter();

	public EntryPointTests()
	{
		Console.SetOut(output);
		var host = new Host("Terminal 1", "Company");
		PluginContext.Log = host;
		PluginContext.Operations = host;
	}

	[Fact]
	public void LoadStartsNewPayAndWarns()
	{
		using (new EntryPoint())
		{
			// RenderMessage quotes string property values, hence the quotes around the terminal
			// name.
			Assert.Contains("INFO NewPay started on terminal \"Terminal 1\"", output.ToString());
			Assert.Contains("WARN Start project:\"iiko-fps\"", output.ToString());
		}
	}

	[Fact]
	public void ErrorReachesHostLogWithException()
	{
		var error = new InvalidOperationException("broken");
		using (new EntryPoint())
			Serilog.Log.Error(error, "Payment failed");
		Assert.Contains("ERROR Payment failed " + error, output.ToString());
	}

	[Fact]
	public void UnloadStopsNewPayThenPlugin()
	{
		new EntryPoint().Dispose();
		Assert.EndsWith($"INFO NewPay stopped{Environment.NewLine}INFO Plugin stopped.{Environment.NewLine}", output.ToString());
	}

	[Fact]
	public void FailedStartGoesToHostLog()
	{
		// Expects the failure caused by a null Operations service to reach the host log before
		// anything else is written.
		PluginContext.Operations = null;
		new EntryPoint();
		Assert.StartsWith("ERROR ", output.ToString());
	}
}
