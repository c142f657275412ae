// Stand-in for the vendor platform's AssemblyExplorerModel: the list of what the user added to the
// assembly explorer, under its root; each added node lives until it is removed or the model ends.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Reader.API;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Core
{
  public sealed class AssemblyExplorerModel
  {
    public AssemblyExplorerModel(Lifetime lifetime)
    {
      Loader = new MetadataLoader();
      lifetime.OnTermination(Loader.Dispose);
      Root = new RootNode(this, lifetime);
    }

    public IExtendablePersistentNode Root { get; }

    /// <summary>Reads the metadata of the assemblies that the explorer shows.</summary>
    public MetadataLoader Loader { get; }

    private sealed class RootNode : IExtendablePersistentNode
    {
      private readonly Lifetime myLifetime;
      private readonly List<(IPersistentNode Node, LifetimeDefinition Definition)> myChildren = new List<(IPersistentNode, LifetimeDefinition)>();

      public RootNode(AssemblyExplorerModel model, Lifetime lifetime)
      {
        Model = model;
        myLifetime = lifetime;
      }

      public AssemblyExplorerModel Model { get; }

      public IReadOnlyList<IPersistentNode> Children
      {
        get { lock (myChildren) return myChildren.Select(child => child.Node).ToList(); }
      }

      public IPersistentNode AddChild(Func<Lifetime, IPersistentNode> create)
      {
        var definition = myLifetime.CreateNested();
        var node = create(definition.Lifetime);
        lock (myChildren) myChildren.Add((node, definition));
        return node;
      }

      public void RemoveChild(IPersistentNode child)
      {
        lock (myChildren)
        {
          var index = myChildren.FindIndex(c => Equals(c.Node, child));
          if (index < 0) return;
          myChildren[index].Definition.Terminate();
          myChildren.RemoveAt(index);
        }
      }
    }
  }
}
