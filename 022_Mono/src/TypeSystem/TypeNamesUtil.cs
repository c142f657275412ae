using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Reader.Impl;

namespace TypeSystem
{
  /// <summary>Parses the names of types as reflection writes them: <c>Ns.Outer+Inner`1[[Ns.Arg, Assembly]], Assembly</c>.</summary>
  public static class TypeNamesUtil
  {
    /// <summary>The type the name stands for (its assembly part is dropped); null for an empty name.</summary>
    [CanBeNull]
    public static IMetadataType ParseTypeName([NotNull] string name)
    {
      var position = 0;
      return string.IsNullOrWhiteSpace(name) ? null : Parse(name, ref position);
    }

    private static IMetadataType Parse(string text, ref int position)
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
          arguments.Add(Parse(text, ref position));
          if (bracketed)
          {
            SkipAssemblyName(text, ref position);
            position++;
          }

          if (position < text.Length && text[position] == ',') position++;
        }

        position++;
      }

      IMetadataType type = new MetadataClassType(new UnresolvedTypeInfo(typeName, null), arguments.ToArray());
      // Array suffixes: "[]" or "[,]".
      while (position + 1 < text.Length && text[position] == '[' && (text[position + 1] == ']' || text[position + 1] == ','))
      {
        var rank = 1;
        position++;
        while (text[position] == ',') { rank++; position++; }
        position++;
        type = new MetadataArrayType(type, (uint)rank, rank == 1);
      }

      return type;
    }

    private static void SkipAssemblyName(string text, ref int position)
    {
      while (position < text.Length && text[position] != ']')
        position++;
    }
  }
}
