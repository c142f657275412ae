// Stand-in for the vendor platform's metadata reader: a type definition of an assembly.
namespace JetBrains.Metadata.Reader.API
{
  public interface IMetadataTypeInfo : IMetadataTypeMember
  {
    /// <summary>Namespace and name, nested types joined with "+", with the backtick arity.</summary>
    string FullyQualifiedName { get; }

    string NamespaceName { get; }

    /// <summary>The name without the namespace (nested types joined with "+").</summary>
    string TypeName => string.IsNullOrEmpty(NamespaceName) ? FullyQualifiedName : FullyQualifiedName.Substring(NamespaceName.Length + 1);

    IMetadataAssembly Assembly { get; }

    /// <summary>The name of the assembly the type is in: its assembly's, or for a type known only by name, the one the name gives (null when it gives none).</summary>
    JetBrains.Metadata.Utils.AssemblyNameInfo DeclaringAssemblyName => Assembly?.AssemblyName;

    /// <summary>The base type, or null for interfaces and System.Object.</summary>
    IMetadataClassType Base { get; }

    IMetadataClassType[] Interfaces { get; }

    /// <summary>The interfaces the type itself declares it implements.</summary>
    IMetadataInterfaceImplementation[] InterfaceImplementations => System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(Interfaces, x => (IMetadataInterfaceImplementation)new IMetadataInterfaceImplementation.Of(x)));

    IMetadataTypeParameter[] TypeParameters { get; }

    bool IsInterface { get; }
    bool IsAbstract { get; }
    bool IsSealed { get; }
    bool IsResolved { get; }

    IMetadataMethod[] GetMethods();
    IMetadataField[] GetFields();
    IMetadataProperty[] GetProperties();
    IMetadataEvent[] GetEvents();
    IMetadataTypeInfo[] GetNestedTypes();
  }
}
