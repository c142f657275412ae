// Stand-in for the vendor platform's metadata nodes of the assembly explorer, read from an
// assembly's metadata: its references, its namespaces, their types, and the types' nested types and
// members (but accessors).
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.UI.Controls.Utils;
using JetBrains.Metadata.Reader.API;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Nodes
{
  internal static class MetadataNodes
  {
    public static IEnumerable<object> AssemblyChildren(IMetadataAssembly assembly)
    {
      if (assembly == null) return Enumerable.Empty<object>();
      var namespaces = assembly.GetTypes().Where(type => type.DeclaringType == null && type.Name != "<Module>")
        .Select(type => type.NamespaceName).Distinct().OrderBy(name => name).Select(name => (object)new MetadataNamespaceNode(assembly, name));
      return new object[] { new MetadataReferencesFolderNode(assembly) }.Concat(namespaces);
    }

    public static IEnumerable<object> TypeChildren(IMetadataTypeInfo type) =>
      type.GetNestedTypes().OrderBy(nested => nested.Name).Select(nested => (object)new MetadataTypeNode(nested))
        .Concat(type.GetFields().Cast<IMetadataTypeMember>()
          .Concat(type.GetProperties()).Concat(type.GetEvents())
          .Concat(type.GetMethods().Where(method => !method.IsSpecialName || method.Name == ".ctor" || method.Name == ".cctor"))
          .Select(member => new MetadataMemberNode(member)));
  }

  public sealed record MetadataReferencesFolderNode(IMetadataAssembly Assembly) : IExplorerNode
  {
    public IEnumerable<object> GetChildren() =>
      Assembly.ReferencedAssembliesNames.OrderBy(name => name.Name).Select(name => new MetadataAssemblyReferenceNode(name.Name, name.Version?.ToString()));

    public void Present(IPresentableItem item, AssemblyExplorerStyles styles) => item.RichText = "References";
    public override string ToString() => "References";
  }

  public sealed record MetadataAssemblyReferenceNode(string Name, string Version) : IExplorerNode, IAssemblyReferenceNode
  {
    public IEnumerable<object> GetChildren() => Enumerable.Empty<object>();

    public void Present(IPresentableItem item, AssemblyExplorerStyles styles)
    {
      item.RichText = Name;
      if (Version != null) item.RichText.Append($" ({Version})", styles.InfoTextStyle);
    }

    public override string ToString() => Name;
  }

  public sealed record MetadataNamespaceNode(IMetadataAssembly Assembly, string Namespace) : IExplorerNode
  {
    public IEnumerable<object> GetChildren() =>
      Assembly.GetTypes().Where(type => type.DeclaringType == null && type.NamespaceName == Namespace && type.Name != "<Module>")
        .OrderBy(type => type.Name).Select(type => new MetadataTypeNode(type));

    public void Present(IPresentableItem item, AssemblyExplorerStyles styles) => item.RichText = Namespace.Length == 0 ? "-" : Namespace;
    public override string ToString() => Namespace;
  }

  public sealed class MetadataTypeNode : IExplorerNode
  {
    public MetadataTypeNode(IMetadataTypeInfo type) { Type = type; }

    public IMetadataTypeInfo Type { get; }

    public IEnumerable<object> GetChildren() => MetadataNodes.TypeChildren(Type);

    public void Present(IPresentableItem item, AssemblyExplorerStyles styles)
    {
      var name = Type.Name.Split('`')[0];
      item.RichText = Type.TypeParameters.Length == 0 ? name : $"{name}<{string.Join(", ", Type.TypeParameters.Select(p => p.Name))}>";
    }

    public override bool Equals(object obj) => obj is MetadataTypeNode other && Equals(other.Type.Assembly?.Location, Type.Assembly?.Location) && other.Type.FullyQualifiedName == Type.FullyQualifiedName;
    public override int GetHashCode() => Type.FullyQualifiedName.GetHashCode();
    public override string ToString() => Type.Name;
  }

  public sealed class MetadataMemberNode : IExplorerNode
  {
    public MetadataMemberNode(IMetadataTypeMember member) { Member = member; }

    public IMetadataTypeMember Member { get; }

    public IEnumerable<object> GetChildren() => Enumerable.Empty<object>();

    public void Present(IPresentableItem item, AssemblyExplorerStyles styles)
    {
      switch (Member)
      {
        case IMetadataMethod method:
          var name = method.Name == ".ctor" || method.Name == ".cctor" ? Member.DeclaringType.Name.Split('`')[0] : method.Name;
          item.RichText = $"{name}({string.Join(", ", method.Parameters.Select(p => p.Type.PresentableName))})";
          if (method.Name != ".ctor" && method.Name != ".cctor") item.RichText.Append(" : " + method.ReturnValue.Type.PresentableName, styles.InfoTextStyle);
          break;
        case IMetadataProperty property:
          item.RichText = property.Name;
          item.RichText.Append(" : " + property.Type.PresentableName, styles.InfoTextStyle);
          break;
        case IMetadataField field:
          item.RichText = field.Name;
          item.RichText.Append(" : " + field.Type.PresentableName, styles.InfoTextStyle);
          break;
        default:
          item.RichText = Member.Name;
          break;
      }
    }

    public override bool Equals(object obj) => obj is MetadataMemberNode other && Equals(other.Member.DeclaringType?.Assembly?.Location, Member.DeclaringType?.Assembly?.Location) && other.Member.Token.Equals(Member.Token);
    public override int GetHashCode() => Member.Token.GetHashCode();
    public override string ToString() => Member.Name;
  }
}
