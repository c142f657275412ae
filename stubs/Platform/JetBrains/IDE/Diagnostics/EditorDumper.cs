// Stand-in for the vendor platform's EditorDumper: writes a dump to a file of the log folder, which the IDE opens.
using System;
using System.IO;
using JetBrains.Application;
using JetBrains.Application.Diagnostics;
using JetBrains.Util;

namespace JetBrains.IDE.Diagnostics
{
  [ShellComponent]
  public class EditorDumper
  {
    public FileSystemPath Dump(Action<StreamWriter> dump, string name) => Dumper.DumpToFile(dump, name);
  }
}
