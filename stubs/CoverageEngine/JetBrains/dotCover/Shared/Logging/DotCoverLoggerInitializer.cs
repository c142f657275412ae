// Stand-in for the coverage core's logging set-up of its programs: the log goes to a file named
// after the program and its process in the given subfolder of the log folder (or in the folder
// given as the value of the logging switch, relative to the start folder), at the given level
// (VERBOSE when none or an unknown one is given), for the rest of the process.
using System;
using System.IO;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.dotCover.Shared.Logging
{
  public static class DotCoverLoggerInitializer
  {
    public static FileSystemPath Initialize(string entryPointName, string startupDirectory, string logSubFolder, string enableLogging, string logLevel)
    {
      var folder = string.IsNullOrEmpty(enableLogging)
        ? Logger.LogFolderPath.Combine(logSubFolder)
        : FileSystemPath.Parse(Path.GetFullPath(enableLogging, startupDirectory));
      folder.CreateDirectory();
      var file = folder / $"{entryPointName.Replace(' ', '_')}.{DateTime.Now:yyyy-MM-dd_HH-mm-ss}.{Environment.ProcessId}.log";
      var level = Enum.TryParse(logLevel, true, out LoggingLevel parsed) ? parsed : LoggingLevel.VERBOSE;
      Logger.AttachRootListener(Lifetime.Eternal, new FileLogEventListener(file.FullPath), level);
      return file;
    }
  }
}
