// Stand-in for the vendor platform's ICommandLineParser: a command line split into options.
using System.Collections.Generic;

namespace JetBrains.Util.CommandLineMapper
{
  public interface ICommandLineParser
  {
    /// <summary>The options in the order given: each key without its dashes, with its value, or null for a key alone.</summary>
    IReadOnlyList<KeyValuePair<string, string>> Options { get; }

    /// <summary>The words that follow no key.</summary>
    IReadOnlyList<string> FreeArguments { get; }

    /// <summary>True when keys that the mapped type does not define are let through as they are, rather than failing the mapping.</summary>
    bool TreatUndefinedKeyAsIs { get; }
  }
}
