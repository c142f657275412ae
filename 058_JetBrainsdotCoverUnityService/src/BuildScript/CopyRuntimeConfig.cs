/*
 * Build step that adds the Unity service's runtime configuration JSON to the files packaged for
 * the dotCover\RiderPlugin subplatform. It yields a single file item when the sources contain that
 * subplatform, and nothing otherwise.
 */
using System.Collections.Generic;
using JetBrains.Application.BuildScript.Compile;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Build;
using JetBrains.Util;
using JetBrains.Util.Storage;

namespace JetBrains.dotCover.UnityService.BuildScript;

public static class CopyRuntimeConfig
{
    [BuildStep]
    public static IEnumerable<SubplatformFileForPackagingFast> ToSubplatformPackage(AllAssembliesOnSources aas)
    {
        var subplatformName = new SubplatformName(RelativePath.Parse(@"dotCover\RiderPlugin"));
        // If the sources lack this subplatform, the iterator finishes without yielding anything.
        if (aas.Has(subplatformName))
        {
            // The path is built as ProductHomeDir / dotCover\RiderPlugin / UnityService / the
            // runtimeconfig file name. The file is read from disk and packaged with the generic
            // role.
            var runtimeConfigPath = aas.ProductHomeDir / subplatformName.RelativePath / @"UnityService" / "JetBrains.dotCover.UnityService.runtimeconfig.json";
            yield return new SubplatformFileForPackagingFast(subplatformName, ImmutableFileItem.CreateFromDisk(runtimeConfigPath), PackageFileRole.Generic);
        }
    }
}
