/*
 * Adds a Serilog sink that hands each rendered event to the host log, reading
 * PluginApi.PluginContext.Log at every Emit, so Log must be set before anything is logged. Error
 * and Fatal go to Error with the exception.
 */
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;
using PluginApi = Resto.Front.Api;

namespace Plugin.Extension
{
	public static class IikoSinkExtensions
	{
		public static LoggerConfiguration IikoSink(this LoggerSinkConfiguration sinkConfiguration)
		{
			return sinkConfiguration.Sink(new HostLogSink());
		}

		private sealed class HostLogSink : ILogEventSink
		{
			public void Emit(LogEvent logEvent)
			{
				var message = logEvent.RenderMessage();
				// Warning becomes Warn and all lower levels become Info, both without the
				// exception.
				if (logEvent.Level >= LogEventLevel.Error)
					PluginApi.PluginContext.Log.Error(message, logEvent.Exception);
				else if (logEvent.Level == LogEventLevel.Warning)
					PluginApi.PluginContext.Log.Warn(message);
				else
					PluginApi.PluginContext.Log.Info(message);
			}
		}
	}
}
