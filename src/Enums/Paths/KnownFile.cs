/*
 * Files known by name, numbered implicitly with CrashLog as zero.
 */
namespace Lorvalor.Platform.Configuration.Enums.Paths
{
	public enum KnownFile
	{
		CrashLog,
		CefConsoleLog,
		ContentSettings,
		ServerMessage,
		PlatformSettings,
		NetworkBat,
		ExecutableTrust
	}
}
