/*
 * Writes every log message it receives to a log file chosen per process. The constructor picks the
 * directory and file name and opens a writer through the JetBrains file log factory. Handle then
 * appends each formatted message under a lock.
 */
#nullable enable

using System;
using System.Diagnostics;
using System.IO;
using JetBrains.Diagnostics;
using JetBrains.Diagnostics.Internal;
using JetBrains.Lifetimes;

namespace Rider.Sqlproj.Worker.Logging.Handlers
{
    internal class FileLogHandler : ILogHandler
    {
        private readonly TextWriter _writer;

        public FileLogHandler()
        {
            var loggingDirectory = GetLoggingDirectory();
            var loggingFileName = GetLoggingFile();
            
            var fullPath = Path.Combine(loggingDirectory, loggingFileName);
            // Lifetime.Eternal ties the writer to no lifetime, so it stays open for the whole
            // process; only the factory's Writer is kept.
            var factory = Log.CreateFileLogFactory(Lifetime.Eternal, fullPath, false, LoggingLevel.VERBOSE);
            _writer = factory.Writer;
        }
        
        public void Handle(LeveledMessage message)
        {
            // Locking on the writer keeps messages from several threads from interleaving, and
            // flushing each one keeps the file current if the process dies.
            lock (_writer)
            {
                _writer.Write(message.FormattedMessage);
                _writer.Flush();
            }
        }

        private static string GetLoggingDirectory()
        {
            var directoryFromEnvVariable = Environment.GetEnvironmentVariable("MELBETRA_HOST_LOG_DIR");

            if (string.IsNullOrWhiteSpace(directoryFromEnvVariable))
            {
                // With the environment variable blank or unset, logs go to a Logs folder beside
                // the worker assembly, or to a relative Logs folder if the assembly's directory is
                // unknown.
                return Path.Combine(Path.GetDirectoryName(typeof(FileLogHandler).Assembly.Location) ?? string.Empty, "Logs");
            }
            
            return directoryFromEnvVariable;
        }
        
        private static string GetLoggingFile()
        {
            // The process start time gives a name of the form
            // SqlprojWorker_yyyy-MM-dd__HH-mm-ss.log, so processes started in different seconds
            // write to different files.
            var dateFromProcessStart = Process.GetCurrentProcess().StartTime.ToString("yyyy-MM-dd__HH-mm-ss");
            return $"SqlprojWorker_{dateFromProcessStart}.log";
        }
    }
}
