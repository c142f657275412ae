// Stand-in for the vendor platform's GlobalFileStructureCollectorStage: a stage of the C# analysis that other stages run
// after (the C# analysis is not in the host).
namespace JetBrains.MelbeTra.Daemon.CSharp.Stages
{
  public sealed class GlobalFileStructureCollectorStage
  {
  }
}
