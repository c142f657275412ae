/*
 * Reads .NET dump files with ClrMD to report the CLR runtimes they hold and the dump's
 * architecture. GetDebugInfoForDump picks a path by file extension. Only dmp, in any letter case,
 * is loaded through ProcessDmpFile into a DumpInfo; diagsession and unknown files throw
 * NotSupportedException.
 */
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.Progress;
using JetBrains.Metadata.Reader.Impl;
using JetBrains.Util;
using JetBrains.Util.Logging;
using Microsoft.Diagnostics.Runtime;

namespace JetBrains.Rider.Backend.Features.Debugger.DumpHelp
{
  [ShellComponent]
  public class RiderDebuggerDumpHelper : IDebuggerDumpHelper
  {
    private readonly ILogger myLogger;

    public RiderDebuggerDumpHelper(ILogger logger)
    {
      myLogger = logger;
    }

    /// <summary>
    /// Decided by the extension alone, without opening the file.
    /// </summary>
    public bool IsSupportedFormat(FileSystemPath dumpFile) => DumpFormatUtil.GetDumpFormat(dumpFile) == DumpFormatType.Dmp;

    public DumpInfo GetDebugInfoForDump(FileSystemPath dumpFile, ITaskExecutor taskExecutor = null)
    {
      switch (DumpFormatUtil.GetDumpFormat(dumpFile))
      {
        case DumpFormatType.Dmp:
          return ProcessDmpFile(dumpFile);
        case DumpFormatType.Diagsession:
        case DumpFormatType.Unknown:
          throw new System.NotSupportedException($"Dump file: {dumpFile} is not supported");
        default:
          throw new System.InvalidOperationException($"Unknown DumpFormatType {DumpFormatUtil.GetDumpFormat(dumpFile)}");
      }
    }

    private DumpInfo ProcessDmpFile(FileSystemPath dumpFile)
    {
      // The timing cookie is disposed after the data target, so the measured span covers loading
      // and reading the dump.
      using (myLogger.StopwatchCookie("ProcessDmpFile"))
        
      using (var dataTarget = DataTarget.LoadDump(dumpFile.FullPath))
      {
        // A dump with zero or several runtimes is only logged, and every runtime found is still
        // returned.
        if (dataTarget.ClrVersions.Length != 1)
        {
          myLogger.Warn($"Count of ClrInfos != 1 for {dumpFile}");
        }
        return new DumpInfo(dataTarget.ClrVersions.Select(x => new DumpClr(x.Version, x.Flavor, x.ModuleInfo.FileName)).ToArray(), dataTarget.DataReader.Architecture);
      }
    }
  }
}
