/*
 * This build step yields one deps.json description for the ClrStack.Worker host, bound to the
 * subplatform containing this class. It yields nothing when that subplatform is not built from
 * sources.
 */
using System.Collections.Generic;
using JetBrains.Application.BuildScript.DepsJson;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Build;

namespace JetBrains.ClrStack.Worker.BuildScript.DepsJson
{
  public class GenerateDepsJson
  {
    [BuildStep]
    public static IEnumerable<DepsJsonFile> Get(AllAssembliesOnEverything allass)
    {
      if (allass.FindSubplatformByClass<GenerateDepsJson>() is SubplatformOnSources s)
      {
        yield return new DepsJsonFile
        {
          Host = "JetBrains.ClrStack.Worker",
          Subplatform = s.Name,
        };
      }
    }
  }
}
