// Stand-in for the vendor platform's PlatformsProviderAttribute: marks a platforms provider, a
// shell component of the application.
using JetBrains.Application;

namespace JetBrains.ProjectModel.Platforms
{
  public sealed class PlatformsProviderAttribute : ShellComponentAttribute
  {
  }
}
