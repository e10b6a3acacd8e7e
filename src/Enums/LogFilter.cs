/*
 * Ordered log levels; a message is written when its value is at most the configured level.
 */
namespace CSharp.Library.Enums
{
    public enum LogFilter
    {
        None = 0,
        Exception = 15,
        Warning = 30,
        Info = 40,
        Normal = 50,
        Debug = 100
    }
}
