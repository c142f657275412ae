// Stand-in for the vendor platform's IRiderAssertion: whether the backend checks its assertions.
namespace JetBrains.RdBackend.Common.Features.Shared
{
  public interface IRiderAssertion
  {
    bool IsAssertModeOn { get; }
  }
}
