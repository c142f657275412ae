// Stand-in for the vendor platform's metadata reader: a type that a signature names but whose
// assembly could not be found; it has a name and nothing else.
using JetBrains.Metadata.Access;
using System;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Utils;

namespace JetBrains.Metadata.Reader.Impl
{
  public sealed class UnresolvedTypeInfo : IMetadataTypeInfo
  {
    /// <param name="fullyQualifiedName">The type's name.</param>
    /// <param name="referencingAssembly">The assembly whose signature names the type, if any.</param>
    /// <param name="declaringAssemblyName">The assembly the name says the type is in, if it says.</param>
    public UnresolvedTypeInfo(string fullyQualifiedName, IMetadataAssembly referencingAssembly, AssemblyNameInfo declaringAssemblyName = null)
    {
      DeclaringAssemblyName = declaringAssemblyName;
      FullyQualifiedName = fullyQualifiedName;
      Assembly = referencingAssembly;
      var nestedStart = fullyQualifiedName.LastIndexOf('+');
      var dot = fullyQualifiedName.LastIndexOf('.');
      var start = Math.Max(nestedStart, dot);
      Name = fullyQualifiedName.Substring(start + 1);
      NamespaceName = nestedStart < 0 && dot > 0 ? fullyQualifiedName.Substring(0, dot) : string.Empty;
    }

    public string Name { get; }
    public string NamespaceName { get; }
    public string FullyQualifiedName { get; }
    public IMetadataAssembly Assembly { get; }
    public AssemblyNameInfo DeclaringAssemblyName { get; }
    public MetadataToken Token => default;
    public IMetadataTypeInfo DeclaringType => null;
    public IMetadataClassType Base => null;
    public IMetadataClassType[] Interfaces => Array.Empty<IMetadataClassType>();
    public IMetadataTypeParameter[] TypeParameters => Array.Empty<IMetadataTypeParameter>();
    public bool IsInterface => false;
    public bool IsAbstract => false;
    public bool IsSealed => false;
    public bool IsResolved => false;
    public IMetadataMethod[] GetMethods() => Array.Empty<IMetadataMethod>();
    public IMetadataField[] GetFields() => Array.Empty<IMetadataField>();
    public IMetadataProperty[] GetProperties() => Array.Empty<IMetadataProperty>();
    public IMetadataEvent[] GetEvents() => Array.Empty<IMetadataEvent>();
    public IMetadataTypeInfo[] GetNestedTypes() => Array.Empty<IMetadataTypeInfo>();
    public IMetadataCustomAttribute[] CustomAttributes => Array.Empty<IMetadataCustomAttribute>();
    public bool HasCustomAttribute(string attributeFullName) => false;
    public override string ToString() => FullyQualifiedName;
  }
}
