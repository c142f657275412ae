// Stand-in for the vendor platform's IUnitySolutionInformation: what the game engine's plug-in knows of
// a solution of the engine (no such plug-in runs here).
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Feature.Services.Unity
{
  public interface IUnitySolutionInformation
  {
    bool IsUnitySolution();
    string GetUnityVersion();
    IEnumerable<string> GetPackages();
  }
}
