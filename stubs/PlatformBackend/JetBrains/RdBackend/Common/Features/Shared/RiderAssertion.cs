// Stand-in for the vendor platform's backend assertion component.
using JetBrains.Application;

namespace JetBrains.RdBackend.Common.Features.Shared
{
  [ShellComponent]
  public class RiderAssertion : IRiderAssertion
  {
  }
}
