/*
 * Declares the three levels a logger must accept: errors, warnings and info.
 */
namespace Midabex.Util
{
	public interface ILogger
	{
		void Error(string str);
		void Warning(string str);
		void Info(string str);
	}
}
