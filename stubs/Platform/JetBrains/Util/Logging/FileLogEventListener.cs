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

    public FileLogEventListener(string path, bool append) : this(FileSystemPath.Parse(path), append, null) { }

    /// <summary>The listener as a configuration file names it: whether to append ("true"), and the size in bytes to roll the file at.</summary>
    public FileLogEventListener(string path, string append, string rolling = null)
      : this(FileSystemPath.Parse(path), bool.TryParse(append, out var a) && a, long.TryParse(rolling, out var size) ? new Rolling(size) : null) { }

    public Rolling RollingOptions { get; }

    public FileSystemPath Path { get; }

    /// <summary>How each event is written as a line (the event's own text where null).</summary>
    public Func<LogEvent, string> Layout { get; set; }

    /// <summary>The filters an event must pass to be written.</summary>
    public IFilter[] Filters { get; set; } = Array.Empty<IFilter>();

    public void OnLogEvent(LogEvent logEvent)
    {
      foreach (var filter in Filters)
        if (filter.Filter(logEvent) is FilterDecision.Deny or FilterDecision.DenyAll) return;
      lock (myLock)
      {
        Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path.FullPath)!);
        if (RollingOptions != null && File.Exists(Path.FullPath) && new FileInfo(Path.FullPath).Length >= RollingOptions.MaxFileSize)
          File.Move(Path.FullPath, Path.FullPath + ".1", true);
        using var cookie = JetBrains.Serialization.UnsafeWriter.NewThreadLocalWriter();
        WriteLogEvent(cookie.Writer, logEvent);
        File.AppendAllText(Path.FullPath, System.Text.Encoding.Unicode.GetString(cookie.CloneData()));
      }
    }

    /// <summary>Writes the event's line (in the layout) to the writer, whose text is appended to the file.</summary>
    protected virtual void WriteLogEvent(JetBrains.Serialization.UnsafeWriter writer, LogEvent logEvent)
    {
      writer.WriteStringContent(Layout?.Invoke(logEvent) ?? logEvent.ToString());
      writer.WriteStringContent(Environment.NewLine);
    }

    public class Rolling
    {
      public Rolling(long maxFileSize) { MaxFileSize = maxFileSize; }

      public long MaxFileSize { get; }
    }
  }
}
