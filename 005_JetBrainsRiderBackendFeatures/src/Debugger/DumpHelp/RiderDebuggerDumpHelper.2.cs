/*
 * Answers which dump files the debugger can open and gathers the runtime flavor, architecture and
 * symbol files for them. GetDebugInfoForDump picks a path by file extension. A dmp is read
 * directly with ClrMD's DataTarget. A diagsession is first extracted through the shared
 * DecompressionDiagsessionCache, and the dmp and pdb files found inside are then processed the
 * same way. A null result means no usable runtime was found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.Environment.Components;
using JetBrains.Application.Progress;
using JetBrains.ProjectModel.Platforms;
using JetBrains.ProjectModel.Platforms.Providers;
using JetBrains.Rider.Backend.Features.Debugger.Utils;
using JetBrains.Util;
using Microsoft.Diagnostics.Runtime;

namespace JetBrains.Rider.Backend.Features.Debugger.DumpHelp
{
  [ShellComponent]
  public class RiderDebuggerDumpHelper : IDebuggerDumpHelper
  {
    private readonly ILogger myLogger;
    private readonly DecompressionDiagsessionCache myDiagsessionCache;

    private readonly DotNetCorePlatformsProvider myDotNetCorePlatformsProvider;

    public RiderDebuggerDumpHelper(ILogger logger,
      ProductSettingsLocation productSettingsLocation,
      DotNetCorePlatformsProvider dotNetCorePlatformsProvider)
    {
      myLogger = logger;
      myDotNetCorePlatformsProvider = dotNetCorePlatformsProvider;
      myDiagsessionCache = new DecompressionDiagsessionCache(productSettingsLocation);
    }

    public bool IsSupportedFormat(FileSystemPath dumpFile)
    {
      return DumpFormatUtil.GetDumpFormat(dumpFile) != DumpFormatType.Unknown;
    }

    public DumpInfo GetDebugInfoForDump(FileSystemPath dumpFile, ITaskExecutor taskExecutor)
    {
      var format = DumpFormatUtil.GetDumpFormat(dumpFile);
      switch (format)
      {
        case DumpFormatType.Dmp:
          return ProcessDmpFile(dumpFile);
        case DumpFormatType.Diagsession:
          return ProcessDiagsessionFile(dumpFile, taskExecutor);
        // Unknown is rejected here, and any enum value not listed falls to default.
        case DumpFormatType.Unknown:
          throw new NotSupportedException($"Dump file: {dumpFile} is not supported");
        default:
          throw new InvalidOperationException($"Unknown DumpFormatType {format}");
      }
    }

    private DumpInfo ProcessDmpFile(FileSystemPath dumpFile)
    {
      using var target = DataTarget.LoadDump(dumpFile.FullPath);

      // Several or no runtimes only log a warning; the first one is used, and none gives null.
      if (target.ClrVersions.Length != 1)
      {
        myLogger.Warn($"Count of ClrInfos != 1 for {dumpFile}");
      }
      var clrInfo = target.ClrVersions.FirstOrDefault();
      if (clrInfo == null)
        return null;
      var architecture = target.DataReader.Architecture;
      return GetResultFromClrInfo(clrInfo, architecture);

      DumpInfo GetResultFromClrInfo(ClrInfo info, Architecture arch)
      {
        var result = new DumpInfo
        {
          DmpFilePath = dumpFile,
          Flavor = info.Flavor,
          Architecture = arch
        };

        // A .NET Core dump is accepted only if ClrInfoUtil finds a best match among the platforms
        // DotNetCorePlatformsProvider reports; otherwise null.
        if (info.Flavor == ClrFlavor.Core &&
            ClrInfoUtil.TryGetBestPlatformInfo(((IPlatformsProvider<RuntimePlatform>) myDotNetCorePlatformsProvider)
              .GetPlatforms(new PlatformsContext()).Platforms.ToList(), info) == null)
          return null;

        return result;
      }
    }

    private DumpInfo ProcessDiagsessionFile(FileSystemPath dump, ITaskExecutor taskExecutor)
    {
      var dumpDir = myDiagsessionCache.GetOrCreateDecompressedDirectorySync(dump, taskExecutor);

      var symbolFiles = new List<FileSystemPath>();
      var dumpFile = FileSystemPath.Empty;
      // Only top-level files are scanned; if several names end in dmp, the last one seen wins. The
      // dmp test has no dot, so any name ending in those letters matches.
      foreach (var file in dumpDir.GetChildFiles())
      {
        if (file.Name.EndsWith(DumpFormatUtil.Dmp))
          dumpFile = file;
        else if (file.Name.EndsWith(".pdb"))
          symbolFiles.Add(file);
      }

      if (dumpFile.IsEmpty)
        throw new FileNotFoundException($"Didn't find dmp file for {dump}");

      var result = ProcessDmpFile(dumpFile);
      // Calling ProcessDmpFile can return null, in which case null is returned as is.
      if (result == null)
        return null;
      // Symbols is set only for diagsession dumps; for a plain dmp it stays null.
      result.Symbols = symbolFiles;
      return result;
    }
  }
}
