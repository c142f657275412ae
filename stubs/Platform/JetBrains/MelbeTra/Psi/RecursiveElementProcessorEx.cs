// Stand-in for the vendor platform's walk of a tree with a recursive element processor.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi
{
  public static class RecursiveElementProcessorEx
  {
    /// <summary>Walks the node and its subtree in document order until the processor is finished.</summary>
    public static void ProcessDescendants<TContext>(this ITreeNode node, IRecursiveElementProcessor<TContext> processor, TContext context)
    {
      if (processor.IsProcessingFinished(context)) return;
      processor.ProcessBeforeInterior(node, context);
      if (processor.InteriorShouldBeProcessed(node, context))
        for (var child = node.FirstChild; child != null && !processor.IsProcessingFinished(context); child = child.NextSibling)
          child.ProcessDescendants(processor, context);
      processor.ProcessAfterInterior(node, context);
    }

    /// <summary>The same walk of the node and its subtree.</summary>
    public static void ProcessThisAndDescendants(this ITreeNode node, IRecursiveElementProcessor processor) => node.ProcessDescendants(processor);

    /// <summary>Walks the node and its subtree in document order until the processor is finished.</summary>
    public static void ProcessDescendants(this ITreeNode node, IRecursiveElementProcessor processor)
    {
      if (processor.ProcessingIsFinished) return;
      processor.ProcessBeforeInterior(node);
      if (processor.InteriorShouldBeProcessed(node))
        for (var child = node.FirstChild; child != null && !processor.ProcessingIsFinished; child = child.NextSibling)
          child.ProcessDescendants(processor);
      processor.ProcessAfterInterior(node);
    }
  }
}
