// Stand-in for the vendor platform's DotNetCoreRuntimeService: answers which .NET command-line host
// a platform context uses; the product overrides it.
using JetBrains.Application.platforms;

namespace JetBrains.ProjectModel.Platforms.Services
{
  public abstract class DotNetCoreRuntimeService
  {
    public abstract IDotNetCoreCli GetCurrentDotNetCoreCli(PlatformsContext context);
  }
}
