// Plain stand-in for the plug-in's window session in iikoFront, a UI layer that does not run here.
namespace Awesome.Iiko.ViewSession
{
	public static class ViewSession
	{
		public static void Initialize()
		{
		}

		public static void Shutdown()
		{
		}
	}
}
