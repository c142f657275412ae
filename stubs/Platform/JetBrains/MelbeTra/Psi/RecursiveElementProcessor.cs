// Stand-in for the vendor platform's RecursiveElementProcessor: calls an action on each node of a subtree.
using System;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi
{
  public class RecursiveElementProcessor : IRecursiveElementProcessor
  {
    private readonly Action<ITreeNode> myAction;

    public RecursiveElementProcessor(Action<ITreeNode> action) { myAction = action; }

    public bool ProcessingIsFinished => false;
    public bool InteriorShouldBeProcessed(ITreeNode element) => true;
    public void ProcessBeforeInterior(ITreeNode element) => myAction(element);
    public void ProcessAfterInterior(ITreeNode element) { }
  }
}
