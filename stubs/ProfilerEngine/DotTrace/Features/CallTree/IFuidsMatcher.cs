// Stand-in for the profiling engine's IFuidsMatcher: the matcher of a call tree's functions between its readers.
namespace JetBrains.DotTrace.Features.CallTree
{
  public interface IFuidsMatcher
  {
  }
}
