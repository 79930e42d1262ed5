/*
 * Copies the host's operation service when Initialize is called; until then, Operations is null.
 */
using PluginApi = Resto.Front.Api;

namespace Plugin.NewPay
{
	public static class PluginContext
	{
		public static PluginApi.IOperationService Operations { get; private set; }

		public static void Initialize()
		{
			Operations = PluginApi.PluginContext.Operations;
		}
	}
}
