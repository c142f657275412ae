// Stand-in for the vendor platform's metadata reader: the types of a method's signature.
namespace JetBrains.Metadata.Reader.API
{
  public sealed class MethodSignature
  {
    public MethodSignature(IMetadataType returnType, IMetadataType[] parameterTypes, bool hasThis)
    {
      ReturnType = returnType;
      ParameterTypes = parameterTypes;
      HasThis = hasThis;
    }

    public IMetadataType ReturnType { get; }
    public IMetadataType[] ParameterTypes { get; }
    public bool HasThis { get; }
  }
}
