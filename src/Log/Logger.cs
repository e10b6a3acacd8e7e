using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using CSharp.Library.Configuration.Log;
using CSharp.Library.Enums;

namespace CSharp.Library.Log
{
    /// <summary>
    /// Creates diagnostics file logging utility
    /// </summary>
    public class Logger
    {
        /// <summary>
        /// This is built by the private constructor on first use of Logger, so config is read and
        /// the directory created then.
        /// </summary>
        private static Logger _instance = new Logger();
        /// <summary>
        /// Field initializers run before the constructor body, so this is already set when the
        /// constructor reads it.
        /// </summary>
        private LogSection _logSection = LogSection.Config;
        private string _name;
        private string _path;
        private LogFilter _filter;

        /// <summary>
        /// Creates a default name logger using the current log level and the log file path.
        /// </summary>
        /// <returns>Logger instance.</returns>
        public static Logger Instance
        {
            get
            {
                return Logger._instance;
            }
        }

        /// <summary>
        /// Gets or sets the log file name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Gets the log file type.
        /// </summary>
        /// <value>The type of the log.</value>
        public LogFilter LogType
        {
            get
            {
                return _filter;
            }
        }

        /// <summary>
        /// Gets whether the process runs as the viewer.
        /// </summary>
        /// <value>True when the viewer environment variable is set.</value>
        public bool IsSimViewer
        {
            get
            {
                var variable = Environment.GetEnvironmentVariable("ZALREVEL_SIMVIEWER");

                // True only when the variable is "1" or "2".
                return (variable != null && variable == "1" ) || variable == "2";
            }
        }

        /// <summary>
        /// Loads configuration from the App.config file.
        /// </summary>
        /// <param name="name">The log file name.</param>
        public Logger(string name): this()
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("The name cannot be null or empty!", "name");
            }
            // The private constructor has already run, so this name replaces the one it chose.
            _name = name;
        }

        Logger()
        {
            if (_logSection != null)
            {
                _filter = _logSection.Filter;
                _path = _logSection.Path;
                // _name is always empty here, because nothing sets it before this point, so the
                // configured name is taken.
                if (string.IsNullOrEmpty(_name))
                {
                    _name = _logSection.Name;
                }
                // An empty configured path makes the environment override filter and name. An
                // unset or unknown level gives None, and then no Exception or higher entry is
                // written.
                if (string.IsNullOrEmpty(_logSection.Path))
                {
                    // Getting diagnostics path from windows environment variables
                    _path = Environment.GetEnvironmentVariable("AVS_DIAGNOSTICS_PATH");    

                    // Getting log level from windows environment variables
                    _filter =
                        getLogFilter(Environment.GetEnvironmentVariable("AVS_LOG_LEVEL"));
                    

                    _name = IsSimViewer ? "SimViewer" : "SimViewServer";
                }

                if (string.IsNullOrEmpty(_path))
                {
                    _path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "LogFiles");
                }           
            }
            else
            {
                 // With no config section, everything is logged and the name comes only from the
                 // viewer check.
                 _filter = LogFilter.Debug;
                 _name = IsSimViewer ? "SimViewer" : "SimViewServer";

                if (string.IsNullOrEmpty(_path))
                {
                    _path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "LogFiles");
                }    
            }

            // Only a newly created directory gets the rule; an existing directory keeps its
            // permissions.
            if(!Directory.Exists(_path))
            {
       	        // creating directory
             	DirectoryInfo dirInfo = Directory.CreateDirectory(_path);
                DirectorySecurity dirSec = dirInfo.GetAccessControl();

                // adding access all to users in the directory
                dirSec.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.Modify, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Allow));
                dirInfo.SetAccessControl(dirSec);      
            }
        }

        /// <summary>
        /// Matching is case-insensitive on the enum names. "None" and unrecognised text both give
        /// None.
        /// </summary>
        private LogFilter getLogFilter(string logLevel)
        {
            if (string.IsNullOrEmpty(logLevel))
            {
                return LogFilter.None;
            }

            if (logLevel.ToLowerInvariant() == LogFilter.Debug.ToString().ToLowerInvariant())
            {
                return LogFilter.Debug;
            }

            if (logLevel.ToLowerInvariant() == LogFilter.Warning.ToString().ToLowerInvariant())
            {
                return LogFilter.Warning;
            }

            if (logLevel.ToLowerInvariant() == LogFilter.Info.ToString().ToLowerInvariant())
            {
                return LogFilter.Info;
            }

            if (logLevel.ToLowerInvariant() ==
                LogFilter.Normal.ToString().ToLowerInvariant())
            {
                return LogFilter.Normal;
            }

            if (logLevel.ToLowerInvariant() ==
                LogFilter.Exception.ToString().ToLowerInvariant())
            {
                return LogFilter.Exception;
            }

            return LogFilter.None;
        }

        /// <summary>
        /// Defines the on-screen format for a tracing message, omitting all arguments.
        /// </summary>
        /// <param name="logType">The log.</param>
        /// <param name="message">The message.</param>
        public void LogTrace(LogFilter logType, string message)
        {
            SaveLog(logType, null, message);
        }

        /// <summary>
        /// Defines the on-screen format for a tracing message, formatting the
        /// arguments, if any, if needed.
        /// </summary>
        /// <param name="logType">The log.</param>
        /// <param name="message">The message.</param>
        /// <param name="args">Arguments.</param>
        public void LogTrace(LogFilter logType, string message, params object[] args)
        {
            SaveLog(logType, null, message, args);
        }

        /// <summary>
        /// Defines the on-screen format for an exception message, omitting all arguments.
        /// </summary>
        /// <param name="exception">Exception.</param>
        /// <param name="message">The message.</param>
        public void LogException(Exception exception, string message)
        {
            SaveLog(LogFilter.Exception, exception, message);
        }

        /// <summary>
        /// Defines the on-screen format for an exception message, formatting the
        /// arguments, if any, if needed.
        /// </summary>
        /// <param name="exception">Exception.</param>
        /// <param name="message">The message.</param>
        /// <param name="args">Arguments.</param>
        public void LogException(Exception exception, string message, params object[] args)
        {
            SaveLog(LogFilter.Exception, exception, message, args);
        }

        void SaveLog(LogFilter filter, Exception exception, string message, params object[] args)
        {
            // Example: with the filter at Info (40), Exception, Warning and Info are written, but
            // Normal (50) and Debug (100) are not.
            if (filter <= _filter)
            {
                StringBuilder logText = new StringBuilder();
                StackFrame stackFrame = GetStackFrame(exception);

                logText.Append(string.Format(CultureInfo.InvariantCulture, "{0,-9}\t{1}\t{2}", // Type\tThreadID\tTime
                                             Enum.GetName(typeof (LogFilter), filter),
                                             Thread.CurrentThread.ManagedThreadId,
                                             DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture)));
                logText.Append("\t\t");
                
                if (!string.IsNullOrEmpty(message))
                {
                    try
                    {
                        if (args != null && args.Length > 0)
                        {
                            // The message is padded to 255 characters so the columns after it line
                            // up for short messages.
                            logText.Append(string.Format("{0,-255}", string.Format(CultureInfo.InvariantCulture, message, args)));
                        }
                        else
                        {
                            logText.Append(string.Format("{0,-255}", message));
                        }
                    }
                    catch // the string formatting might fail
                    {
                        // Bad placeholders or missing args make Format throw; the raw message is
                        // written instead.
                        logText.Append(string.Format("{0,-255}", message));
                    }
                }

                logText.Append("\t");

                if (stackFrame != null)
                {
                    // template: ErrorLocation ProcName Line LineNumber
                    logText.Append(string.Format(CultureInfo.InvariantCulture, "\t{0}", stackFrame.GetFileName()));

                    if (stackFrame.GetMethod() != null)
                    logText.Append(
                         string.Format(CultureInfo.InvariantCulture,"\t{0}()", stackFrame.GetMethod().Name));
                    else logText.Append(
                        string.Format(CultureInfo.InvariantCulture,"\t()"));

                    logText.Append(string.Format(CultureInfo.InvariantCulture, ", line {0}", stackFrame.GetFileLineNumber()));
                    
                }
                else
                {
                    // This keeps the same column count as the branch above when no frame is found.
                    logText.Append("\t\t(), line ");
                }

                logText.Append(PrintException(exception));

                logText.Append(Environment.NewLine);
                // Every entry goes to the daily file. Exceptions are also copied to a separate
                // file, and only that copy gets the two extra blank lines, because they are
                // appended after the first write.
                WriteToFile(logText, GetCompleteFileName());
                if (filter == LogFilter.Exception)
                {
                    logText.Append(Environment.NewLine);
                    logText.Append(Environment.NewLine);
                    WriteToFile(logText, GetCompleteExceptionFileName());
                }

            }
        }

        private void WriteToFile(StringBuilder logText, string completeFileName)
        {
            // Create mutex to lock file access
            var md5CryptoServiceProvider = new MD5CryptoServiceProvider();
            // MD5 gives exactly the 16 bytes a Guid needs. Equal paths give the same mutex name,
            // so every process writing one file shares one lock.
            string guidStr = new Guid(md5CryptoServiceProvider.ComputeHash(Encoding.UTF8.GetBytes(completeFileName))).ToString("N"); 
            md5CryptoServiceProvider.Dispose();
            using (Mutex mutex = new Mutex(false, guidStr))
            {
                var mutexAccessRule = new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), MutexRights.FullControl, AccessControlType.Allow);
                var mutexSecurity = new MutexSecurity();
                mutexSecurity.AddAccessRule(mutexAccessRule);

                // set mutex security settings so that it can be accessed by all users on the machine
                mutex.SetAccessControl(mutexSecurity);
                bool acquired = false;
                try
                {
                    // Lock mutex and write log entry
                    try
                    {
                        // WaitOne has no timeout, so a writer blocks until the lock is free.
                        acquired = mutex.WaitOne();
                    }
                    catch (AbandonedMutexException)
                    {
                        // An abandoned mutex is still owned by this thread, so it must be released
                        // below.
                        acquired = true;
                    }

                    try
                    {
                        if (!File.Exists(completeFileName))
                        {
                            // The header is written only when the file is first created for the
                            // day.
                            File.WriteAllText(completeFileName, "Type\tThreadID\tTime\t\tMessage\tFile\tMethod\tException message\tStacktrace" + Environment.NewLine, Encoding.UTF8);    
                        }

                        using (StreamWriter writer = new StreamWriter(completeFileName, true, Encoding.UTF8))
                            writer.Write(logText.ToString());
                    }
                    catch (Exception)
                    {
                        //just catch all so that method doesnt break for corrupted log files
                    }
                }
                finally
                {
                    // Release only what was acquired; releasing an unowned mutex throws.
                    if (acquired)
                        mutex.ReleaseMutex();
                }
            }
        }

        private StringBuilder PrintException(Exception exception)
        {
            StringBuilder exceptionResult = new StringBuilder();
            if (exception != null)
            {
                // Inner exceptions are appended recursively, each after its own "InnerException:"
                // marker.
                exceptionResult.Append(string.Format(CultureInfo.InvariantCulture, "{0}:{1}\t{2}", exception.ToString(), exception.Message, exception.StackTrace));
                if (exception.InnerException != null)
                {
                    exceptionResult.Append(Environment.NewLine);
                    exceptionResult.Append("InnerException:");
                    exceptionResult.Append(PrintException(exception.InnerException));
                }
            }
            return exceptionResult;
        }

        /// <summary>
        /// Gets the log file name.
        /// </summary>
        /// <returns>The file path.</returns>
        private string GetCompleteFileName()
        {
            // The file name is "<name>_yyyyMMdd.txt", so a new file starts each day.
            string fullPath = string.Format(CultureInfo.InvariantCulture, "{0}_{1}.txt", _name, DateTime.Today.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
            return Path.Combine(_path, fullPath);
        }

        /// <summary>
        /// Gets the log file exception name.
        /// </summary>
        /// <returns>The file path.</returns>
        private string GetCompleteExceptionFileName()
        {
            string fullPath = string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}.txt", _name, "Exception", DateTime.Today.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
            return Path.Combine(_path, fullPath);
        }

        private static StackFrame GetStackFrame(Exception e)
        {
            if (e == null)
            {
                // Frame 0 is inside this file. The loop stops at the first frame from another
                // file, which is the caller of the logger. If every frame shares the file, the
                // last frame is returned.
                StackTrace trace = new StackTrace(true);
                // grab file name for first frame
                String fileName = trace.GetFrame(0).GetFileName();
                StackFrame sf = null;
                // loop until we find a frame with a different name
                for (int i = 0; (i < trace.FrameCount); i++)
                {
                    sf = trace.GetFrame(i);
                    if (trace.GetFrame(i).GetFileName() != fileName) break;
                }

                return sf;
            }

            StackTrace stackTrace = new StackTrace(e, true);
            // This is the frame where the exception was thrown. It is null for an exception that
            // was never thrown, and SaveLog checks for that.
            return stackTrace.GetFrame(0);
        }
    }
}
