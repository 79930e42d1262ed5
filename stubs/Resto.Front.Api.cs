// Stand-in for iikoFront's plug-in API, which only iikoFront supplies; Host plays the host.
using System;

namespace Resto.Front.Api
{
	public interface IFrontPlugin : IDisposable
	{
	}

	public interface ILog
	{
		void Info(string message);
		void Warn(string message);
		void Error(string message, Exception exception);
	}

	public interface ITerminal
	{
		Guid Id { get; }
		string Name { get; }
	}

	public interface IRestaurant
	{
		string CompanyName { get; }
		Guid DepartmentId { get; }
	}

	public interface IOperationService
	{
		ITerminal GetHostTerminal();
		IRestaurant GetHostRestaurant();
	}

	public static class PluginContext
	{
		public static ILog Log { get; set; }
		public static IOperationService Operations { get; set; }
	}

	/// <summary>
	/// Serves as log, operation service, terminal and restaurant at once. Each log call writes one
	/// console line prefixed INFO, WARN or ERROR, and the tests match those lines.
	/// </summary>
	public sealed class Host : ILog, IOperationService, ITerminal, IRestaurant
	{
		public Host(string terminalName, string companyName)
		{
			Name = terminalName;
			CompanyName = companyName;
		}

		public Guid Id { get; } = Guid.NewGuid();
		public string Name { get; }
		public string CompanyName { get; }
		public Guid DepartmentId { get; } = Guid.NewGuid();
		public ITerminal GetHostTerminal() => this;
		public IRestaurant GetHostRestaurant() => this;
		public void Info(string message) => Console.WriteLine("INFO " + message);
		public void Warn(string message) => Console.WriteLine("WARN " + message);
		public void Error(string message, Exception exception) => Console.WriteLine($"ERROR {message} {exception}");
	}
}

namespace Resto.Front.Api.Attributes
{
	// The attribute alone: iikoFront checks the licence, nothing here grants or checks one.
	public sealed class PluginLicenseModuleIdAttribute : Attribute
	{
		public PluginLicenseModuleIdAttribute(int moduleId)
		{
		}
	}
}
