// Stand-in for the vendor platform's FileLogEventListener: appends each event as a line to a
// file. "{pdate}" in the path becomes the process start time, so each run has its own file.
using System;
using System.Diagnostics;
using System.IO;

namespace JetBrains.Util.Logging
{
  public class FileLogEventListener : ILogEventListener
  {
    private readonly object myLock = new object();

    public FileLogEventListener(string path)
    {
      var start = Process.GetCurrentProcess().StartTime;
      Path = FileSystemPath.Parse(path.Replace("{pdate}", start.ToString("yyyy-MM-dd_HH-mm-ss") + "." + Environment.ProcessId));
    }

    public FileLogEventListener(FileSystemPath path) : this(path.FullPath) { }

    public FileSystemPath Path { get; }

    public void OnLogEvent(LogEvent logEvent)
    {
      lock (myLock)
      {
        Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path.FullPath)!);
        File.AppendAllText(Path.FullPath, logEvent + Environment.NewLine);
      }
    }
  }
}
