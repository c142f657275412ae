// Stand-in for the vendor platform's GameEngineDetails: a game engine that a project uses, and whether
// the engine is built from its sources.
namespace JetBrains.MelbeTra.Feature.Services.ChatContexts.Common
{
  public sealed class GameEngineDetails : TechnologyDetails
  {
    public GameEngineDetails(string name, TechnologyType type, string version, bool isBuiltFromSource) : base(name, type, version)
    {
      IsBuiltFromSource = isBuiltFromSource;
    }

    public bool IsBuiltFromSource { get; }
  }
}
