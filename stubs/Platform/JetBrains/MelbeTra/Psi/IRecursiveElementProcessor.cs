// Stand-in for the vendor platform's IRecursiveElementProcessor: processes the nodes of a tree in a walk, before and after their children, with a context.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi
{
  public interface IRecursiveElementProcessor<in TContext>
  {
    bool InteriorShouldBeProcessed(ITreeNode element, TContext context);
    bool IsProcessingFinished(TContext context);
    void ProcessBeforeInterior(ITreeNode element, TContext context);
    void ProcessAfterInterior(ITreeNode element, TContext context);
  }
}

namespace JetBrains.MelbeTra.Psi
{
  public interface IRecursiveElementProcessor
  {
    bool ProcessingIsFinished { get; }
    bool InteriorShouldBeProcessed(JetBrains.MelbeTra.Psi.Tree.ITreeNode element);
    void ProcessBeforeInterior(JetBrains.MelbeTra.Psi.Tree.ITreeNode element);
    void ProcessAfterInterior(JetBrains.MelbeTra.Psi.Tree.ITreeNode element);
  }
}
