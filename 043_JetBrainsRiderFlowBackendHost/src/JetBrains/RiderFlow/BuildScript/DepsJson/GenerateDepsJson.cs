/*
 * Build step that yields at most one deps.json description, for the RiderFlow host and
 * subplatform, and yields none when the collected source assemblies don't include that
 * subplatform.
 */
using System.Collections.Generic;
using JetBrains.Application.BuildScript.DepsJson;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Build;
using JetBrains.Util;

namespace JetBrains.RiderFlow.BuildScript.DepsJson
{
  public static class GenerateDepsJson
  {
    [BuildStep]
    public static IEnumerable<DepsJsonFile> Get(AllAssembliesOnSources allAssembliesOnSources)
    {
      if (!allAssembliesOnSources.Has(RiderFlowSubplatformName.Name))
        yield break;

      yield return new DepsJsonFile
      {
        Host = "JetBrains.RiderFlow",
        Subplatform = RiderFlowSubplatformName.Name
      };
    }
  }
}
