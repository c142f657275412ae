using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Reader.Impl;
using JetBrains.Metadata.Utils;

namespace TypeSystem
{
  /// <summary>Parses the names of types as reflection writes them: <c>Ns.Outer+Inner`1[[Ns.Arg, Assembly]], Assembly</c>.</summary>
  public static class TypeNamesUtil
  {
    /// <summary>
    /// The type the name stands for, not looked up in any assembly; an assembly part of the name is
    /// kept as the type's <see cref="IMetadataTypeInfo.DeclaringAssemblyName"/>. Null for an empty name.
    /// </summary>
    [CanBeNull]
    public static IMetadataType ParseTypeName([NotNull] string name)
    {
      var position = 0;
      return string.IsNullOrWhiteSpace(name) ? null : Parse(name, ref position, topLevel: true);
    }

    private static IMetadataType Parse(string text, ref int position, bool topLevel)
    {
      var start = position;
      while (position < text.Length && text[position] != '[' && text[position] != ']' && text[position] != ',')
        position++;
      var typeName = text.Substring(start, position - start).Trim();

      var arguments = new List<IMetadataType>();
      // Generic arguments: "[[A, Asm],[B, Asm]]" or "[A,B]".
      if (position < text.Length && text[position] == '[' && position + 1 < text.Length && text[position + 1] != ']' && text[position + 1] != ',')
      {
        position++;
        while (position < text.Length && text[position] != ']')
        {
          var bracketed = text[position] == '[';
          if (bracketed) position++;
          arguments.Add(Parse(text, ref position, topLevel: bracketed));
          if (bracketed) position++;
          if (position < text.Length && text[position] == ',') position++;
        }

        position++;
      }

      // Array suffixes: "[]" or "[,]".
      var ranks = new List<int>();
      while (position + 1 < text.Length && text[position] == '[' && (text[position + 1] == ']' || text[position + 1] == ','))
      {
        var rank = 1;
        position++;
        while (text[position] == ',') { rank++; position++; }
        position++;
        ranks.Add(rank);
      }

      // The assembly part: the rest of a top-level name, or of a bracketed argument up to its ']'.
      AssemblyNameInfo assemblyName = null;
      if (topLevel && position < text.Length && text[position] == ',')
      {
        var assemblyStart = ++position;
        while (position < text.Length && text[position] != ']')
          position++;
        assemblyName = AssemblyNameInfo.TryParse(text.Substring(assemblyStart, position - assemblyStart).Trim());
      }

      IMetadataType type = new MetadataClassType(new UnresolvedTypeInfo(typeName, null, assemblyName), arguments.ToArray());
      foreach (var rank in ranks)
        type = new MetadataArrayType(type, (uint)rank, rank == 1);
      return type;
    }
  }
}
