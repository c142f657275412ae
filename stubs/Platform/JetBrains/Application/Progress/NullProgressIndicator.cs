// Stand-in for the vendor platform's NullProgressIndicator: a progress that nobody shows and
// nobody cancels.
namespace JetBrains.Application.Progress
{
  public sealed class NullProgressIndicator : IProgressIndicator
  {
    public static IProgressIndicator Create() => new NullProgressIndicator();

    public bool IsCanceled => false;
  }
}
