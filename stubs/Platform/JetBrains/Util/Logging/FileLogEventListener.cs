// Stand-in for the vendor platform's FileLogEventListener: appends each event as a line to a
// file. "{pdate}" (or "{pcdate}") in the path becomes the process start time, so each run has its own file.
// Unless told to append, a file left by an earlier run is begun anew; with rolling, a file that
// has grown past its size is moved to "<file>.1" and a new one begun.
using System;
using System.Diagnostics;
using System.IO;

namespace JetBrains.Util.Logging
{
  public class FileLogEventListener : IConfigurableLogEventListener
  {
    private readonly object myLock = new object();

    public FileLogEventListener(string path)
    {
      var start = Process.GetCurrentProcess().StartTime;
      var date = start.ToString("yyyy-MM-dd_HH-mm-ss") + "." + Environment.ProcessId;
      Path = FileSystemPath.Parse(path.Replace("{pdate}", date).Replace("{pcdate}", date));
    }

    public FileLogEventListener(FileSystemPath path) : this(path.FullPath) { }

    public FileLogEventListener(FileSystemPath path, bool append, Rolling rolling) : this(path.FullPath)
    {
      RollingOptions = rolling;
      if (!append) File.Delete(Path.FullPath);
    }

    public Rolling RollingOptions { get; }

    public FileSystemPath Path { get; }

    public string Layout { get; set; }

    /// <summary>The filters an event must pass to be written: none denies it.</summary>
    public System.Collections.Generic.IReadOnlyList<IFilter> Filters { get; set; }

    public void OnLogEvent(LogEvent logEvent)
    {
      if (Filters != null && System.Linq.Enumerable.Any(Filters, filter => filter.Filter(logEvent) == FilterDecision.Deny)) return;
      lock (myLock)
      {
        Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path.FullPath)!);
        if (RollingOptions != null && File.Exists(Path.FullPath) && new FileInfo(Path.FullPath).Length >= RollingOptions.MaxFileSize)
          File.Move(Path.FullPath, Path.FullPath + ".1", true);
        File.AppendAllText(Path.FullPath, logEvent + Environment.NewLine);
      }
    }

    public class Rolling
    {
      public Rolling(long maxFileSize) { MaxFileSize = maxFileSize; }

      public long MaxFileSize { get; }
    }
  }
}
