// Stand-in for the vendor platform's MonoRuntimeService: answers which Mono runtime a platform
// context uses, and signals when that may have changed; the product overrides it.
using JetBrains.Application.Platform;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.ProjectModel.Platforms.Services
{
  public abstract class MonoRuntimeService
  {
    protected MonoRuntimeService(Lifetime lifetime) { }

    public ISimpleSignal HasChanged { get; } = new SimpleSignal("MonoRuntimeService.HasChanged");

    public abstract MonoRuntime GetCurrentMonoRuntime(PlatformsContext context);
  }
}
