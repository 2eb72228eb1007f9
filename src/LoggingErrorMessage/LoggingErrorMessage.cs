/*
 * Appends one line to fileName.log under logPath, giving the local time, then the function name,
 * then the message, and creates the folder first when needed.
 */
using System;
using System.IO;

namespace LoggingErrorMessage
{
    public class LoggingErrorMessage
    {
        public static void WriteErrorLog(string logPath, string fileName, string functionName, string message)
        {
            Directory.CreateDirectory(logPath);
            File.AppendAllText(Path.Combine(logPath, fileName + ".log"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + functionName + ": " + message + Environment.NewLine);
        }
    }
}
