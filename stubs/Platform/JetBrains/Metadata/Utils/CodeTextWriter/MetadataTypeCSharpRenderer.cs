// Stand-in for the vendor platform's code text writer: a metadata type written as C# source
// writes it (keyword aliases, generic arguments in angle brackets, nested types joined with ".").
using JetBrains.Metadata.Reader.API;

namespace JetBrains.Metadata.Utils.CodeTextWriter
{
  public static class MetadataTypeCSharpRenderer
  {
    /// <param name="type">The type.</param>
    /// <param name="qualified">Whether the type's own name keeps its namespace.</param>
    public static string RenderToCSharp(this IMetadataType type, bool qualified)
    {
      var text = type.PresentableName;
      if (qualified || type is not IMetadataClassType classType)
        return text;
      var ns = classType.Type.NamespaceName;
      return ns.Length > 0 && text.StartsWith(ns + ".") ? text.Substring(ns.Length + 1) : text;
    }
  }
}
