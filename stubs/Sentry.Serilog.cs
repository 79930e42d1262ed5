// Stand-in for the Sentry.Serilog sink, which NuGet does not serve here; it hands on to the Sentry SDK.
using System;
using Sentry;
using Sentry.Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Sentry.Serilog
{
	public class SentrySerilogOptions : SentryOptions
	{
		public LogEventLevel MinimumBreadcrumbLevel { get; set; }
		/// <summary>
		/// Both levels default to Verbose in this stub, so unset options capture every event,
		/// whereas Sentry.Serilog defaults them to Information and Error.
		/// </summary>
		public LogEventLevel MinimumEventLevel { get; set; }
	}

	internal sealed class SentrySink : ILogEventSink, IDisposable
	{
		private readonly SentrySerilogOptions options;
		private readonly IDisposable sdk;

		public SentrySink(SentrySerilogOptions options)
		{
			this.options = options;
			sdk = SentrySdk.Init(options);
		}

		public void Emit(LogEvent logEvent)
		{
			var message = logEvent.RenderMessage();
			if (logEvent.Level >= options.MinimumEventLevel)
				SentrySdk.CaptureEvent(new SentryEvent(logEvent.Exception) { Message = message });
			else if (logEvent.Level >= options.MinimumBreadcrumbLevel)
				SentrySdk.AddBreadcrumb(message);
		}

		public void Dispose() => sdk.Dispose();
	}
}

namespace Serilog
{
	public static class SentrySinkExtensions
	{
		public static LoggerConfiguration Sentry(this LoggerSinkConfiguration sinkConfiguration, Action<SentrySerilogOptions> configure)
		{
			var options = new SentrySerilogOptions();
			configure(options);
			return sinkConfiguration.Sink(new SentrySink(options));
		}
	}
}
