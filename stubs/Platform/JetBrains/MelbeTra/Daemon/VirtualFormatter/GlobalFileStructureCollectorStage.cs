// Stand-in for the vendor platform's stage of the analysis that collects a file's structure, which the virtual formatter's stages run after (the analysis is not in the host).

namespace JetBrains.MelbeTra.Daemon.VirtualFormatter
{
  public sealed class GlobalFileStructureCollectorStage
  {
  }
}
