/*
 * Severity levels for log messages: log, warning and error.
 */
namespace Push.Log
{
    internal enum LogSeverity
    {
        LOG,
        WARNING,
        ERROR
    }
}
