// Stand-in for the vendor platform's TreeModelBrowserDescriptor: what a tree browser window shows, its
// tree model and the lifetime of the window.
using JetBrains.Application.UI.TreeModels;
using JetBrains.Lifetimes;

namespace JetBrains.IDE.TreeBrowser
{
  public abstract class TreeModelBrowserDescriptor
  {
    protected TreeModelBrowserDescriptor(Lifetime lifetime) { LifetimeDefinition = lifetime.CreateNested(); }

    public LifetimeDefinition LifetimeDefinition { get; }
    public abstract TreeModel Model { get; }
  }
}
