// Stand-in for the vendor build system's LocalInstallPart: the artifact of the steps that install
// the product locally; it carries no data.

namespace JetBrains.Application.BuildScript.Install
{
  public sealed class LocalInstallPart
  {
  }
}
