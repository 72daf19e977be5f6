/*
 * Appends one line per call to a daily file under Logs in the working directory, named
 * yy-MM-dd.log from the local date. Each line holds a sortable timestamp, the level, ClassType and
 * the message.
 */
using System;
using System.IO;

namespace WelvoNia.Services.Common.Log
{
    public class FileLogger : ILogger
    {
        /// <summary>
        /// This label appears on every line to identify the source.
        /// </summary>
        public string ClassType { get; }

        public FileLogger(string classType)
        {
            ClassType = classType;
        }

        public void Trace(string message)
        {
            // AppendAllText creates the file if needed but not the Logs folder, so a missing
            // folder makes every call throw.
            File.AppendAllText($"Logs/{DateTime.Now:yy-MM-dd}.log",
                $"{DateTime.Now:s} TRACE --- {ClassType} : {message} {Environment.NewLine}");
        }

        public void Debug(string message)
        {
            File.AppendAllText($"Logs/{DateTime.Now:yy-MM-dd}.log",
                $"{DateTime.Now:s} DEBUG --- {ClassType} : {message} {Environment.NewLine}");
        }

        public void Info(string message)
        {
            File.AppendAllText($"Logs/{DateTime.Now:yy-MM-dd}.log",
                $"{DateTime.Now:s} INFO --- {ClassType} : {message} {Environment.NewLine}");
        }

        public void Warn(string message)
        {
            File.AppendAllText($"Logs/{DateTime.Now:yy-MM-dd}.log",
                $"{DateTime.Now:s} WARN --- {ClassType} : {message} {Environment.NewLine}");
        }

        public void Error(string message)
        {
            File.AppendAllText($"Logs/{DateTime.Now:yy-MM-dd}.log",
                $"{DateTime.Now:s} ERROR --- {ClassType} : {message} {Environment.NewLine}");
        }
    }
}
