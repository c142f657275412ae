/*
 * Holds what was learned about a dump: the dmp path, runtime flavor, architecture and symbol
 * files, which may be null.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Util;
using Microsoft.Diagnostics.Runtime;

namespace JetBrains.Rider.Backend.Features.Debugger.DumpHelp
{
  public class DumpInfo
  {
    [NotNull] public FileSystemPath DmpFilePath { get; internal set; }
    [CanBeNull] public List<FileSystemPath> Symbols { get; internal set; }
    public ClrFlavor Flavor { get; internal set; }
    public Architecture Architecture { get; internal set; }
  }
}
