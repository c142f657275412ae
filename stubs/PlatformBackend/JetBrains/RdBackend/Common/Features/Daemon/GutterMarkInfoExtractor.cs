// Stand-in for the vendor platform's GutterMarkInfoExtractor: the gutter mark of a highlighter (one
// whose data is a gutter mark), or null.
using JetBrains.ProjectModel;
using JetBrains.TextControl.DocumentMarkup;

namespace JetBrains.RdBackend.Common.Features.Daemon
{
  [SolutionComponent]
  public class GutterMarkInfoExtractor
  {
    public GutterMarkInfo ExtractGutterMarkInfo(IHighlighter highlighter) => highlighter.UserData as GutterMarkInfo;
  }
}
