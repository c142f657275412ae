// Stand-in for the vendor platform's helpers of the indicator's state.
namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis.Indicator
{
  public static class IndicatorStateEx
  {
    public static bool Has(this IndicatorState state, IndicatorState flag) => (state & flag) == flag;
  }
}
