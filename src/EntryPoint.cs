/*
 * Sets up logging and starts the plugin when the host constructs it, then tears everything down in
 * Dispose. The constructor configures a Serilog logger that writes to Sentry and to the host's log
 * sink. It then initializes the plugin context, ViewSession and NewPay.Main, which receives the
 * shared subscriptions stack. Any startup exception is written to the host log instead of being
 * rethrown. Dispose stops NewPay.Main, disposes each subscription in last-in-first-out order,
 * shuts down ViewSession and flushes the logger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using Serilog;
using PluginApi = Resto.Front.Api;
using Awesome.Iiko.ViewSession;
using Plugin.Extension;
using Plugin.NewPay.App.Helpers;

namespace Plugin
{
	[Resto.Front.Api.Attributes.PluginLicenseModuleId(21016318)]
	public sealed class EntryPoint : PluginApi.IFrontPlugin
	{
		/// <summary>
		/// NewPay.Main.Run fills this stack and Dispose drains it, so later subscriptions are
		/// disposed first.
		/// </summary>
		private readonly Stack<IDisposable> subscriptions = new Stack<IDisposable>();

		public EntryPoint()
		{
			try
			{
				// The static Log must be configured here, because the Log.Warning call below
				// writes through it.
				InitializeComponents();

				ViewSession.Initialize();

				NewPay.Main.Run(subscriptions);

				Log.Warning("Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}", "iiko-fps", "0.14.20",
				            "dev");
			}
			catch (Exception e)
			{
				PluginApi.PluginContext.Log.Error(e.Message, e);
			}
		}

		private void InitializeComponents()
		{
			InitializeLogger();

			NewPay.PluginContext.Initialize();
		}

		private static void InitializeLogger()
		{
			Log.Logger = new LoggerConfiguration()
				.Enrich.WithProperty("ProjectName", "iiko-fps")
				.Enrich.WithProperty("SourceName", "plugin")
				.Enrich.WithProperty("ReleaseVersion", "0.14.20")
				.Enrich.WithProperty("ReleaseType", "dev")
				.WriteTo.Sentry(item =>
				{
					item.Dsn = "https://public-key@sentry.example/1";
					item.SendDefaultPii = true;
					item.StackTraceMode = Sentry.StackTraceMode.Enhanced;
					item.MaxBreadcrumbs = 200;
					item.Environment = "dev";
					item.Release = "0.14.20";
					item.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information;
					item.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;
					// Both helpers only add default tags, which are attached to every event sent
					// to Sentry.
					AddUserId(item);
					AddIikoTags(item);
				})
				.WriteTo.IikoSink()
				.CreateLogger();
		}

		private static void AddUserId(Sentry.Serilog.SentrySerilogOptions item)
		{
			try
			{
				// If the config fails to load, the error goes to the host log and the tag is not
				// added, but logger setup continues.
				var userToken = ConfigManager.NewPayConfigLoad().UserToken;
				item.DefaultTags.Add("UserToken", HashToken(userToken));
			}
			catch (Exception e)
			{
				PluginApi.PluginContext.Log.Error(e.Message, e);
			}
		}

		private static string HashToken(string token)
		{
			// A null or empty token is returned as it is, so the tag value can be null or empty.
			if (string.IsNullOrEmpty(token))
				return token;

			using (var sha = SHA256.Create())
			{
				var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(token));
				// This turns the 32-byte digest into 64 lowercase hex characters, so "AB-CD-…"
				// becomes "abcd…".
				return BitConverter.ToString(hash).Replace("-", string.Empty).ToLowerInvariant();
			}
		}

		private static void AddIikoTags(Sentry.Serilog.SentrySerilogOptions item)
		{
			// Unlike AddUserId, this has no try/catch, so any exception here escapes the Sentry
			// configuration callback.
			var hostTerminal = PluginApi.PluginContext.Operations.GetHostTerminal();
			item.DefaultTags.Add("TerminalId", hostTerminal.Id.ToString());
			item.DefaultTags.Add("TerminalName", hostTerminal.Name);

			var hostRestaurant = PluginApi.PluginContext.Operations.GetHostRestaurant();
			item.DefaultTags.Add("CompanyName", hostRestaurant.CompanyName);
			item.DefaultTags.Add("DepartmentId", hostRestaurant.DepartmentId.ToString());
		}
		
		public void Dispose()
		{
			try
			{
				// InvalidComObjectException is ignored here and below, while other errors are
				// logged so shutdown can continue.
				NewPay.Main.Stop();
			}
			catch (InvalidComObjectException)
			{
				// do nothing
			}
			catch (Exception e)
			{
				PluginApi.PluginContext.Log.Error(e.Message, e);
			}

			while (subscriptions.Any())
			{
				// Each Dispose call has its own guard, so one failing subscription does not stop
				// the rest from being disposed.
				try
				{
					subscriptions.Pop().Dispose();
				}
				catch (InvalidComObjectException)
				{
					// do nothing
				}
				catch (Exception e)
				{
					PluginApi.PluginContext.Log.Error(e.Message, e);
				}
			}

			try
			{
				ViewSession.Shutdown();
			}
			catch (Exception e)
			{
				PluginApi.PluginContext.Log.Error(e.Message, e);
			}

			// Buffered Serilog events, including those for Sentry, are flushed before the host is
			// told the plugin stopped.
			Log.CloseAndFlush();

			PluginApi.PluginContext.Log.Info("Plugin stopped.");
		}
	}
}
