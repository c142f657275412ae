/*
 * Build step that describes one deps.json file for the Rider.Backend host when the subplatform
 * containing this class is built from sources.
 */
using System.Collections.Generic;
using JetBrains.Application.BuildScript.DepsJson;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Build;

namespace JetBrains.Rider.Backend.BuildScript.DepsJson
{
  public class GenerateDepsJson
  {
    [BuildStep]
    public static IEnumerable<DepsJsonFile> Get(AllAssembliesOnEverything allass)
    {
      // Any other subplatform kind, or a null result, yields an empty sequence.
      if (allass.FindSubplatformByClass<GenerateDepsJson>() is SubplatformOnSources sourcePlatform)
      {
        yield return new DepsJsonFile()
        {
          Host = "Rider.Backend",
          Subplatform = sourcePlatform.Name
        };
      }
    }
  }
}
