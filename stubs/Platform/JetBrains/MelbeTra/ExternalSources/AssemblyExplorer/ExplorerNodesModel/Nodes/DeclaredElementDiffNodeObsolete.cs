// Stand-in for the vendor platform's DeclaredElementDiffNodeObsolete: a node of an assembly diff of a type
// or a member, read from the two assemblies' metadata: added when only the current assembly has it,
// removed when only the old one has it, modified when a type's members or nested types differ, else
// equal. A member is matched by its name and signature. The code model's stand-in holds no compiled
// elements, so its envoys give none.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.UI.Controls.Utils;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Core;
using JetBrains.MelbeTra.Psi;
using JetBrains.Metadata.Reader.API;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Nodes
{
  public sealed class DeclaredElementDiffNodeObsolete : DeclaredElementNode, IExplorerNode, INodeDiffStateObsolete
  {
    private readonly IMetadataTypeMember myCurrent;
    private readonly IMetadataTypeMember myOld;
    private List<DeclaredElementDiffNodeObsolete> myChildren;

    public DeclaredElementDiffNodeObsolete(ExplorerNode parent, string key, IMetadataTypeMember current, IMetadataTypeMember old) : base(parent)
    {
      Key = key;
      myCurrent = current;
      myOld = old;
      Envoy = NoElement.Instance;
    }

    public string Key { get; }
    public IDeclaredElementEnvoy AdditionalDiffEnvoy => NoElement.Instance;

    public AssemblyDiffState DiffState =>
      myOld == null ? AssemblyDiffState.Added :
      myCurrent == null ? AssemblyDiffState.Removed :
      Children.Any(child => child.DiffState != AssemblyDiffState.Equal) ? AssemblyDiffState.Modified : AssemblyDiffState.Equal;

    private List<DeclaredElementDiffNodeObsolete> Children => myChildren ??= Compare(this, Members(myCurrent as IMetadataTypeInfo), Members(myOld as IMetadataTypeInfo));

    public IEnumerable<object> GetChildren() => Children;

    public void Present(IPresentableItem item, AssemblyExplorerStyles styles) => item.RichText = Key;

    /// <summary>The nodes of the members of two versions of a container, by their keys, in order.</summary>
    internal static List<DeclaredElementDiffNodeObsolete> Compare(ExplorerNode parent, IDictionary<string, IMetadataTypeMember> current, IDictionary<string, IMetadataTypeMember> old) =>
      current.Keys.Union(old.Keys).OrderBy(key => key, System.StringComparer.Ordinal)
        .Select(key => new DeclaredElementDiffNodeObsolete(parent, key, current.TryGetValue(key, out var c) ? c : null, old.TryGetValue(key, out var o) ? o : null)).ToList();

    /// <summary>The top-level types of an assembly by their full names.</summary>
    internal static IDictionary<string, IMetadataTypeMember> Types(IMetadataAssembly assembly) =>
      assembly == null ? new Dictionary<string, IMetadataTypeMember>() :
        assembly.GetTypes().Where(type => type.DeclaringType == null && type.Name != "<Module>")
          .GroupBy(type => type.FullyQualifiedName).ToDictionary(group => group.Key, group => (IMetadataTypeMember)group.First());

    private static IDictionary<string, IMetadataTypeMember> Members(IMetadataTypeInfo type)
    {
      var members = new Dictionary<string, IMetadataTypeMember>();
      if (type == null) return members;
      foreach (var nested in type.GetNestedTypes()) members[nested.Name] = nested;
      foreach (var field in type.GetFields()) members[field.Name + " : " + field.Type.PresentableName] = field;
      foreach (var property in type.GetProperties()) members[property.Name + " : " + property.Type.PresentableName] = property;
      foreach (var @event in type.GetEvents()) members[@event.Name] = @event;
      foreach (var method in type.GetMethods().Where(method => !method.IsSpecialName || method.Name == ".ctor" || method.Name == ".cctor"))
        members[$"{method.Name}({string.Join(", ", method.Parameters.Select(p => p.Type.PresentableName))}) : {method.ReturnValue.Type.PresentableName}"] = method;
      return members;
    }

    public override bool Equals(object obj) => obj is DeclaredElementDiffNodeObsolete other && other.Key == Key && Equals(other.Parent, Parent);
    public override int GetHashCode() => Key.GetHashCode();
    public override string ToString() => Key;

    private sealed class NoElement : IDeclaredElementEnvoy
    {
      public static readonly NoElement Instance = new NoElement();
      public IDeclaredElement GetValidDeclaredElement() => null;
    }
  }
}
