// Stand-in for the vendor platform's RiderTooltipCalculationActivity: works out the tooltip of a
// highlighter (that of its highlighting) for as long as the request lives.
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.Daemon.Tooltips
{
  public class RiderTooltipCalculationActivity
  {
    private readonly Lifetime myLifetime;
    private readonly long myHighlighterId;
    private readonly IRiderMarkupModelAdapter myAdapter;

    public RiderTooltipCalculationActivity(ISolution solution, ILogger logger, Lifetime lifetime, long highlighterId, object context, IRiderMarkupModelAdapter adapter)
    {
      myLifetime = lifetime;
      myHighlighterId = highlighterId;
      myAdapter = adapter;
    }

    public RdTask<TooltipModel> Result { get; } = new RdTask<TooltipModel>();

    public void DoStart()
    {
      if (!myLifetime.IsAlive)
      {
        Result.SetCancelled();
        return;
      }
      var highlighting = myAdapter.GetHighlighter(myHighlighterId)?.UserData as IHighlighting;
      Result.Set(new StringTooltipModel(highlighting?.ToolTip));
    }
  }
}
