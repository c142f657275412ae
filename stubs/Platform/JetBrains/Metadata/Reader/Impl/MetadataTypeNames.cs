// Stand-in for the vendor platform's metadata reader: C# presentation of type names.
using System.Collections.Generic;

namespace JetBrains.Metadata.Reader.Impl
{
  internal static class MetadataTypeNames
  {
    private static readonly Dictionary<string, string> ourAliases = new()
    {
      { "System.Object", "object" }, { "System.String", "string" }, { "System.Boolean", "bool" },
      { "System.Char", "char" }, { "System.SByte", "sbyte" }, { "System.Byte", "byte" },
      { "System.Int16", "short" }, { "System.UInt16", "ushort" }, { "System.Int32", "int" },
      { "System.UInt32", "uint" }, { "System.Int64", "long" }, { "System.UInt64", "ulong" },
      { "System.Single", "float" }, { "System.Double", "double" }, { "System.Decimal", "decimal" },
      { "System.Void", "void" }
    };

    /// <summary>The C# alias of a built-in type, else the name without its backtick arity and with "." for "+".</summary>
    public static string Presentable(string fullName)
    {
      if (ourAliases.TryGetValue(fullName, out var alias)) return alias;
      var tick = fullName.IndexOf('`');
      return (tick > 0 ? fullName.Substring(0, tick) : fullName).Replace('+', '.');
    }
  }
}
