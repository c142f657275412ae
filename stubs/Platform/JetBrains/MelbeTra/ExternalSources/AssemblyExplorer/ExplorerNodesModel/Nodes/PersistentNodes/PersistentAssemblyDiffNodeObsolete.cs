// Stand-in for the vendor platform's PersistentAssemblyDiffNodeObsolete: the node of an assembly diff that
// the user added: the old and the current assembly's files, and below it the nodes of their top-level
// types as they compare (DeclaredElementDiffNodeObsolete).
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.UI.Controls.Utils;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Core;
using JetBrains.Metadata.Reader.API;
using JetBrains.Util;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Nodes.PersistentNodes
{
  public sealed class PersistentAssemblyDiffNodeObsolete : ExplorerNode, IPersistentNode, IExplorerNode, IAssemblyFileDiffNodeObsolete, INodeDiffStateObsolete, IFileSystemPathNode
  {
    private readonly AssemblyExplorerModel myModel;
    private List<DeclaredElementDiffNodeObsolete> myChildren;

    public PersistentAssemblyDiffNodeObsolete(Lifetime lifetime, AssemblyLocation oldLocation, AssemblyLocation location, AssemblyExplorerModel model,
      IExtendablePersistentNode parent) : base(null)
    {
      OldLocation = oldLocation;
      Location = location;
      myModel = model;
      myParent = parent;
    }

    public AssemblyLocation Location { get; }
    public AssemblyLocation OldLocation { get; }
    private readonly IExtendablePersistentNode myParent;
    IExtendablePersistentNode IPersistentNode.Parent => myParent;
    public FileSystemPath Path => Location.AssemblyPhysicalPath.ToNativeFileSystemPath();

    public AssemblyDiffState DiffState => Children.Any(child => child.DiffState != AssemblyDiffState.Equal) ? AssemblyDiffState.Modified : AssemblyDiffState.Equal;

    private List<DeclaredElementDiffNodeObsolete> Children
    {
      get
      {
        lock (myModel)
          return myChildren ??= DeclaredElementDiffNodeObsolete.Compare(this, DeclaredElementDiffNodeObsolete.Types(myModel.Loader.TryLoadFrom(Location)),
            DeclaredElementDiffNodeObsolete.Types(myModel.Loader.TryLoadFrom(OldLocation)));
      }
    }

    public IEnumerable<object> GetChildren() => Children;

    public void Present(IPresentableItem item, AssemblyExplorerStyles styles) =>
      item.RichText = OldLocation.AssemblyPhysicalPath.Name + " → " + Location.AssemblyPhysicalPath.Name;

    public override bool Equals(object obj) => obj is PersistentAssemblyDiffNodeObsolete other && Equals(other.Location, Location) && Equals(other.OldLocation, OldLocation);
    public override int GetHashCode() => Location.GetHashCode();
    public override string ToString() => Path.Name;
  }
}
