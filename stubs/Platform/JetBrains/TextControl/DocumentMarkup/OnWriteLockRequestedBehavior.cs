// Stand-in for the vendor platform's OnWriteLockRequestedBehavior: what a read of the markup does
// when a write is asked for meanwhile.
namespace JetBrains.TextControl.DocumentMarkup
{
  public enum OnWriteLockRequestedBehavior
  {
    IgnoreAndContinue,
    ThrowOperationCanceledException
  }
}
