// Stand-in for the vendor platform's IRiderAssertion: reports a broken assumption of the backend.
namespace JetBrains.RdBackend.Common.Features.Shared
{
  public interface IRiderAssertion
  {
  }
}
