// Stand-in for the vendor platform's metadata renderer: a method's return type as C# writes it.
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Utils.CodeTextWriter;

namespace JetBrains.Metadata.Render.ReturnValue
{
  public static class MetadataReturnValueRendererEx
  {
    public static string GetReturnTypeString(IMetadataType type, IMetadataReturnValue returnValue, bool qualified) =>
      type is IMetadataReferenceType reference ? "ref " + reference.Type.RenderToCSharp(qualified) : type.RenderToCSharp(qualified);
  }
}
