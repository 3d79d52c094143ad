using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace GALDERO.Observatory
{
    //Simple Class for writing logs from Observatory
    public class Logger
    {
        public LogLevel LogLevel
        {
            get => _loglevel;
            set
            {
                _loglevel = value;
                if (isInitialised)
                    WriteLog($"Loglevel set to :{_loglevel}");
            }
        }
        private string _logFile;
        private bool isInitialised = false;
        private LogLevel _loglevel;

        public Logger()
        {
            _logFile = string.Empty;
            LogLevel = LogLevel.Info;
            isInitialised = true;
        }

        public Logger(String theFilename)
        {
            _logFile = theFilename;
            LogLevel = LogLevel.Info;
            isInitialised = true;
        }
        public Logger(String theFilename, LogLevel theLevel)
        {
            _logFile = theFilename;
            LogLevel = theLevel;
            isInitialised = true;
        }
        /// <summary>
        /// Writes the specified string 
        /// </summary>
        /// <param name="theString">String to write</param>
        /// <param name="theLevel">Severity log level</param>
        public void WriteLog(string theString, LogLevel theLevel)
        {
            WriteLog(new List<String> { theString }, theLevel);
        }
        /// <summary>
        /// Writes the specified string as Info I.E standard level to log
        /// </summary>
        /// <param name="theString">String to write</param>
        public void WriteLog(string theString)
        {
            WriteLog(new List<String> { theString }, LogLevel.Info);
        }
        /// <summary>
        /// Writes string on behalf of method
        /// </summary>
        /// <param name="theFunc">calling method</param>
        /// <param name="theString">String to write</param>
        /// <param name="theLevel">Severity log level</param>
        public void WriteLog(string theFunc, string theString, LogLevel theLevel)
        {
            WriteLog(new List<String> { theFunc + ":" + theString }, theLevel);
        }
        /// <summary>
        /// Writes string on behalf of method
        /// </summary>
        /// <param name="theFunc">calling method</param>
        /// <param name="theString">String to write</param>
        public void WriteLog(string theFunc, string theString)
        {
            WriteLog(new List<String> { theFunc + ":" + theString }, LogLevel.Info);
        }
        /// <summary>
        /// Writes the specified string on behalf of a method
        /// </summary>
        /// <param name="method">Method writing to log</param>
        /// <param name="theString">String to write</param>
        /// <param name="theLevel">Severity log level</param>
        public void WriteLog(MethodBase method, string theString, LogLevel theLevel)
        {
            WriteLog(new List<String> { "Plugin " + (method == null ? "[N/A]" : GetMethodContextName(method)) + ":" + theString }, theLevel);
        }

        /// <summary>
        /// Writes the specified string on behalf of a method to log
        /// </summary>
        /// <param name="method">Method writing to log</param>
        /// <param name="theString">String to write</param>
        public void WriteLog(MethodBase method, string theString)
        {
            WriteLog(method, theString, LogLevel.Info);
        }
        /// <summary>
        /// Writes all strings to log in a List<String>
        /// </summary>
        /// <param name="theLines">List of Strings</param>
        public void WriteLog(List<String> theLines)
        {
            WriteLog(theLines, LogLevel.Info);
        }
        /// <summary>
        /// Writes all strings to log in a List<String>
        /// </summary>
        /// <param name="theLines">List of Strings</param>
        /// <param name="theLevel">Harshness level of log entries</param>
        public void WriteLog(List<String> theLines, LogLevel theLevel)
        {
            if (theLevel <= LogLevel)
            {
                String lt = "";
                if (string.IsNullOrEmpty(_logFile))
                    return;
                if (theLines.Count == 0)
                    theLines.Add("[Empty]");
                foreach (String line in theLines)
                {
                    if (string.IsNullOrEmpty(line))
                    {
                        lt += Environment.NewLine;
                    }
                    else
                    {
                        lt += DateTime.Now.ToString("yyyyMMddHHmmss") + ":" + line;
                        lt += Environment.NewLine;
                    }
                }
                try
                {
                    File.AppendAllText(_logFile, lt);
                }
                catch { }
            }
        }

        /// <summary>
        /// An exception occurred
        /// </summary>
        /// <param name="method">Method where error occurred</param>
        /// <param name="ex">Exception that occurred</param>
        public void WriteException(MethodBase method, Exception ex)
        {
            WriteException((method == null ? "[N/A]" : GetMethodContextName(method)), ex);
        }
        /// <summary>
        /// An exception occurred
        /// </summary>
        /// <param name="theComment">Comment to add</param>
        /// <param name="ex">Exception that occurred</param>
        public void WriteException(string theComment, Exception ex)
        {
            List<String> lt = new List<String>()
            {
                theComment
            };
            lt.Add(ex.Message ?? "");
            if (LogLevel >= LogLevel.Debug)
            {
                lt.Add(ex.StackTrace.ToString());
                if (ex.InnerException != null)
                    lt.Add(ex.InnerException.ToString());
            }
            lt.Add("Source:" + ex.Source.ToString());
            WriteLog(lt, LogLevel.Error);
        }

        /// <summary>
        /// Opaque implementation to get method of sorts to log
        /// </summary>
        /// <param name="method">Eventual referenced method</param>
        /// <returns>Name of method if found, error message otherwise</returns>
        private string GetMethodContextName(System.Reflection.MethodBase method)
        {
            if (method.DeclaringType.GetInterfaces().Any(i => i == typeof(IAsyncStateMachine)))
            {
                var generatedType = method.DeclaringType;
                var originalMethod = generatedType.DeclaringType
                    .GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly)
                    .Single(m => m.GetCustomAttribute<AsyncStateMachineAttribute>()?.StateMachineType == generatedType);

                return originalMethod.DeclaringType.Name + ">" + originalMethod.Name;
            }
            else
                return method.DeclaringType.Name + ">" + method.Name;
        }
    }

}
