// Stand-in for the vendor platform's metadata reader: a method definition.
namespace JetBrains.Metadata.Reader.API
{
  public interface IMetadataMethod : IMetadataTypeMember
  {
    IMetadataParameter[] Parameters { get; }

    IMetadataReturnValue ReturnValue { get; }

    IMetadataTypeParameter[] TypeParameters { get; }

    MethodSignature Signature { get; }

    bool IsStatic { get; }
    bool IsVirtual { get; }
    bool IsAbstract { get; }
    bool IsPublic { get; }
    bool IsPrivate { get; }
    bool IsFamily { get; }
    bool IsAssembly { get; }
    bool IsSpecialName { get; }

    /// <summary>Relative virtual address of the body; 0 for a method without one.</summary>
    int CodeRva { get; }

    /// <summary>The assembly the method is defined in.</summary>
    IMetadataAssembly Assembly => DeclaringType?.Assembly;

    /// <summary>The methods of the declaring type's interfaces that this virtual method implements, by name (or explicit "Interface.Name") and parameter count.</summary>
    System.Collections.Generic.IList<IMetadataMethod> ImplementedMethods => !IsVirtual || DeclaringType == null
      ? System.Array.Empty<IMetadataMethod>()
      : System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(
          System.Linq.Enumerable.SelectMany(DeclaringType.Interfaces, x => x.Type?.GetMethods() ?? System.Array.Empty<IMetadataMethod>()),
          x => (x.Name == Name || Name.EndsWith("." + x.Name)) && x.Parameters.Length == Parameters.Length));
  }
}
