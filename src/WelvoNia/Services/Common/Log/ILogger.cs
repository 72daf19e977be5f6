/*
 * Declares five level-named logging methods and the source label that an implementation attaches
 * to its entries.
 */
namespace WelvoNia.Services.Common.Log
{
    public interface ILogger
    {
        string ClassType { get; }
        void Trace(string message);

        void Debug(string message);

        void Info(string message);

        void Warn(string message);

        void Error(string message);
    }
}
