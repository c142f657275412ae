// Stand-in for the vendor build system's ConfigProperties: the runtime settings written into a
// program's runtime configuration.
namespace JetBrains.Application.BuildScript
{
  public sealed class ConfigProperties
  {
    public int? DefaultStackSize { get; set; }
    public bool SetAppPaths { get; set; }
  }
}
