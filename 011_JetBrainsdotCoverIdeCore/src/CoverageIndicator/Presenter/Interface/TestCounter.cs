/*
 * Immutable counts of discovered, dirty, failed and executed tests, with an all-zero Empty
 * instance.
 */
namespace JetBrains.dotCover.Ide.Core.CoverageIndicator.Presenter.Interface
{
  public record TestCounter (
    int Discovered,
    int Dirty,
    int Failed,
    int Executed)
  {
    public static readonly TestCounter Empty = new TestCounter(0, 0, 0, 0);
  }
}
