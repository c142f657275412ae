// Stand-in for the vendor platform's RiderGutterMarkClickHandler: a click of the IDE on a gutter mark
// of a markup runs the mark's click action.
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services;
using JetBrains.Application.UI.Controls.GotoByName;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.Daemon
{
  public class RiderGutterMarkClickHandler
  {
    private readonly ILogger myLogger;
    private readonly IRiderMarkupModelAdapter myAdapter;
    private readonly GutterMarkInfoExtractor myExtractor;

    public RiderGutterMarkClickHandler(Lifetime lifetime, ILogger logger, ISolution solution, IRiderMarkupModelAdapter adapter,
      GutterMarkInfoExtractor extractor, BulbMenuComponent bulbMenuComponent)
    {
      myLogger = logger;
      myAdapter = adapter;
      myExtractor = extractor;
    }

    public void GutterClicked(long gutterId)
    {
      var highlighter = myAdapter.GetHighlighter(gutterId);
      var info = highlighter == null ? null : myExtractor.ExtractGutterMarkInfo(highlighter);
      if (info == null)
      {
        myLogger.Warn($"A click on the gutter mark {gutterId}, which the markup of {myAdapter.Document} does not have");
        return;
      }
      info.OnClick();
    }
  }
}
