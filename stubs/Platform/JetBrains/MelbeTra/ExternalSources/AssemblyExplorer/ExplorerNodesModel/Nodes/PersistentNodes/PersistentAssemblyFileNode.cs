// Stand-in for the vendor platform's node of an assembly file that the user added to the assembly
// explorer: its name and version, and the nodes of its metadata below.
using JetBrains.Application.UI.Controls.Utils;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Core;
using JetBrains.Metadata.Reader.API;
using JetBrains.Util;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Nodes.PersistentNodes
{
  public sealed class PersistentAssemblyFileNode : MetadataTree.MetadataItemNode, IPersistentNode, IAssemblyFileNode, IFileSystemPathNode
  {
    private readonly AssemblyExplorerModel myModel;
    private IMetadataAssembly myAssembly;
    private bool myLoaded;

    public PersistentAssemblyFileNode(Lifetime lifetime, AssemblyLocation location, AssemblyExplorerModel model, IExtendablePersistentNode parent)
    {
      Location = location;
      myModel = model;
      Parent = parent;
    }

    public AssemblyLocation Location { get; }
    public IExtendablePersistentNode Parent { get; }
    public FileSystemPath Path => Location.AssemblyPhysicalPath.ToNativeFileSystemPath();

    public override IMetadataAssembly Assembly
    {
      get
      {
        lock (myModel)
        {
          if (!myLoaded) myAssembly = myModel.Loader.TryLoadFrom(Location);
          myLoaded = true;
          return myAssembly;
        }
      }
    }

    public override void Present(IPresentableItem item, AssemblyExplorerStyles styles)
    {
      var assembly = Assembly;
      item.RichText = assembly?.AssemblyName.Name ?? Path.NameWithoutExtension;
      item.RichText.Append(assembly == null ? " (not an assembly)" : $" ({assembly.AssemblyName.Version})", styles.InfoTextStyle);
    }

    public override bool Equals(object obj) => obj is PersistentAssemblyFileNode other && Equals(other.Location, Location);
    public override int GetHashCode() => Location.GetHashCode();
    public override string ToString() => Path.Name;
  }
}
