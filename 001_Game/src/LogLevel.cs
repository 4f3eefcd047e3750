/*
 * Three log severities counting up from Log = 0 to Error = 2.
 */
namespace Game
{
	public enum LogLevel
	{
		Log = 0,
		Warning,
		Error
	}
}
