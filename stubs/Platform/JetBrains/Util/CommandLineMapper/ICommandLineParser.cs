// Stand-in for the vendor platform's ICommandLineParser: a command line split into options, each
// a key (without its dashes) and its value (null for a bare flag).
using System.Collections.Generic;

namespace JetBrains.Util.CommandLineMapper
{
  public interface ICommandLineParser
  {
    IReadOnlyList<KeyValuePair<string, string>> Options { get; }
  }
}
