/*
 * Records the launch log messages of one test session in its own log file. It also raises Error
 * for messages logged at ERROR or FATAL. The constructor opens the file, and ending the lifetime
 * closes it under myWriterSync.
 */
using System;
using System.Globalization;
using System.IO;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains.DataFlow;
using JetBrains.Collections.Viewable;

namespace JetBrains.Rider.Backend.Features.UnitTesting
{
  public partial class RiderUnitTestMessageObserver : IObserver<IUnitTestLaunchOutputMessage>
  {
    private readonly Lifetime myLifetime;
    /// <summary>
    /// Guards the writer, so closing on termination does not overlap with other use under this
    /// lock.
    /// </summary>
    private readonly object myWriterSync = new object();
    private readonly StreamWriter myWriter;

    public FileSystemPath LogPath { get; }

    public Signal<string> Error { get; }

    public RiderUnitTestMessageObserver(Lifetime lifetime, RdUnitTestSession rdSession)
    {
      myLifetime = lifetime;
      Error = new Signal<string>(lifetime, "RiderUnitTestMessageObserver.Error");
      
      var logFolder = RiderUnitTestLogConstants.GetSessionLogFolder();
      if (!logFolder.ExistsDirectory)
        logFolder.CreateDirectory();

      // Old log files are cleaned up before this session's file is created.
      Logger.CleanupOldLogFiles(logFolder);
      
      var timestamp = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff", CultureInfo.InvariantCulture);
      // The name is a local timestamp with milliseconds, three underscores, then the session id,
      // so files sort by start time.
      LogPath = logFolder / $"{timestamp}___{rdSession.SessionId}.log";
      // CreateNew throws if a file with the same name already exists.
      var stream = LogPath.OpenStream(FileMode.CreateNew);
      myWriter = new StreamWriter(stream, System.Text.Encoding.Unicode);

      myLifetime.OnTermination(() =>
      {
        lock (myWriterSync)
        {
          myWriter.Close();
          stream.Close();
        }
      });
    }

    public void OnNext(IUnitTestLaunchOutputMessage value)
    {
      if (value is UnitTestLaunchLogMessage logMessage)
      {
        // Severity is shortened to its first letter, for example ERROR becomes E, between the time
        // and the text.
        Log($"{logMessage.TimeStamp:HH:mm:ss.fff} |{logMessage.Severity.ToString()[0]}| {logMessage.Message}");
        if (logMessage.Severity == LoggingLevel.ERROR || logMessage.Severity == LoggingLevel.FATAL)
        {
          // Only the message text is fired; the severity and timestamp are not passed on.
          Error.Fire(logMessage.Message);
        }
      }
    }

    public void OnError(Exception error)
    {
      Log("Exception: " + error);
    }

    public void OnCompleted()
    {
      Log("Completed");
    }
  }
}
