/*
 * Build step that requests deps.json files for the dotCover\RiderPlugin subplatform. It yields two
 * of them, one for the JetBrains.dotCover.UnityService host and one for its .ni host, and only
 * when the sources contain that subplatform.
 */
using System.Collections.Generic;
using JetBrains.Application.BuildScript.DepsJson;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Build;
using JetBrains.Util;

namespace JetBrains.dotCover.UnityService.BuildScript;

public static class GenerateDepsJson
{
  [BuildStep]
  public static IEnumerable<DepsJsonFile> Get(AllAssembliesOnSources allAssembliesOnSources)
  {
    var subplatformName = new SubplatformName(RelativePath.Parse(@"dotCover\RiderPlugin"));
    // If the subplatform is absent, neither file is yielded.
    if (allAssembliesOnSources.Has(subplatformName))
    {
      var depsJson = new DepsJsonFile()
      {
        Host = @"JetBrains.dotCover.UnityService",
        Subplatform = subplatformName
      };
      yield return depsJson;
      // The second file differs from the first only in the host name.
      var depsJson_ni = new DepsJsonFile()
      {
        Host = @"JetBrains.dotCover.UnityService.ni",
        Subplatform = subplatformName
      };
      yield return depsJson_ni;
    }
  }
}
