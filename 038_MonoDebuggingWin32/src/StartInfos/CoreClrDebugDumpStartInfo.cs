using System.Collections.Generic;
using JetBrains.Debugger.CorApi.Pinvoke;
using JetBrains.Util;
using Microsoft.Diagnostics.Runtime;
using Mono.Debugging.Client.StartInfos;

namespace Mono.Debugging.Win32.StartInfos
{
  /// <summary>
  ///   Maintain ICorDebug inspection session and support subsequent data retrieval from CoreCLR from minidump or core dump
  ///   loaded using
  ///   DbgEng.
  ///   https://docs.microsoft.com/en-us/windows/win32/api/cordebug/nn-cordebug-icordebug
  ///   https://docs.microsoft.com/en-us/windows/win32/debug/previous-versions/windows-debugging/debbug
  /// </summary>
  public class CoreClrDebugDumpStartInfo : DebugDumpStartInfo
  {
    /// <summary>
    /// Adds the CoreCLR debug files to the dump start information; everything else is handled by
    /// the base class.
    /// </summary>
    public CoreClrDebugDumpStartInfo(
      DataTarget              dataTarget,
      IDataReader             dataReader,
      ClrInfo                 clrInfo,
      IBinaryLocator          symbolLocator,
      CoreClrDebugFiles       debugFiles,
      IReadOnlyCollection<FileSystemPath> symbols
    ) : base(dataTarget, dataReader, clrInfo, symbolLocator, symbols)
    {
      DebugFiles = debugFiles;
    }

    public CoreClrDebugFiles DebugFiles { get; }
  }
}
