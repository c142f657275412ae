// Stand-in for the vendor platform's IProgressIndicator: the progress of a long operation, which
// the user may cancel.
namespace JetBrains.Application.Progress
{
  public interface IProgressIndicator
  {
    bool IsCanceled { get; }
  }
}
