// Stand-in for the vendor platform's metadata renderer: a method's parameters as C# writes them.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Utils.CodeTextWriter;

namespace JetBrains.Metadata.Render.Parameters
{
  public static class MetadataParametersRendererEx
  {
    /// <summary>"int x, ref string y": each parameter's type (the given one, else its own) and, if asked, its name.</summary>
    public static string RenderParameters(this IMetadataParameter[] parameters, IDictionary<IMetadataParameter, IMetadataType> types, bool qualified, bool withNames) =>
      string.Join(", ", parameters.Select(x =>
      {
        var type = types.TryGetValue(x, out var given) ? given : x.Type;
        var text = type is IMetadataReferenceType reference ? "ref " + reference.Type.RenderToCSharp(qualified) : type.RenderToCSharp(qualified);
        return withNames ? text + " " + x.Name : text;
      }));
  }
}
