/*
 * Log callback taking a format string plus its params arguments.
 */
namespace Game
{
	public delegate void LogDelegate(string format, params object[] objs);
}
