// Stand-in for the vendor platform's ElementProblemAnalyzerRegistrar: the element problem analyzers
// of the languages, which analyze a node and add highlightings. The languages' analyzers are the
// code model's and none is here, so a dispatcher runs no analyzer.
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  [SolutionComponent]
  public class ElementProblemAnalyzerRegistrar
  {
    /// <summary>The analyzers of the data's file that report at least the severity (those of no id given).</summary>
    public Dispatcher CreateDispatcher(ElementProblemAnalyzerData data, string[] analyzerIds, Severity minimalSeverity) => new Dispatcher();

    public sealed class Dispatcher
    {
      public void Run(ITreeNode node, IHighlightingConsumer consumer)
      {
      }
    }
  }
}
