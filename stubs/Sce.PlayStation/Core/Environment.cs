// Stand-in of the PlayStation Mobile SDK (headless): written from the game's calls.
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Services;

namespace Sce.PlayStation.Core.Environment
{
	public enum CommonDialogState { None, Running, Finished }
	public enum CommonDialogResult { OK, Canceled }

	public static class SystemParameters
	{
		public static float DisplayDpiX { get { return 220f; } }
		public static float DisplayDpiY { get { return 220f; } }
	}

	public static class SystemEvents
	{
		// The frame's pump: carries out typed touch commands and advances running dialogs.
		public static void CheckEvents()
		{
			Touch.Step();
			InAppPurchaseDialog.Step();
		}
	}
}
