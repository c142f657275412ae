/*
 * A build step that looks for four leftover frontend directories under the product home and logs
 * one error that lists the ones it finds.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.Application.Naming;
using JetBrains.Application.BuildScript.CoreEx;
using JetBrains.Application.BuildScript.PreCompile;
using JetBrains.Build;
using JetBrains.Util;
using JetBrains.Util.Special;

namespace JetBrains.Rider.Backend.BuildScript
{
  public class EnsureNoRiderOutdatedFrontendArtifacts
  {
    private static readonly IReadOnlyList<RelativePath> ourOutdatedPathsToDetect = new[]
    {
      RelativePath.Parse("Rider/.idea"),
      RelativePath.Parse("Rider/config"),
      RelativePath.Parse("Rider/system"),
      RelativePath.Parse("Rider/out")
    };

    [BuildStep]
    public static LocalPrepareWorkingCopy EnsureNoRiderOutdatedArtifacts(ProductHomeDirArtifact homeDir, ILogger logger)
    {
      var outdatedArtifactsFound = ourOutdatedPathsToDetect
        .Select(relative => homeDir.ProductHomeDir / relative)
        .Where(path => path.Exists != 0)
        .Select(path => path.QuoteIfNeeded()).ToList();

      if (outdatedArtifactsFound.Count > 0)
        logger.Error("There are outdated Rider frontend artifacts (leftovers from migration to Rider/Frontend): " + 
                     string.Join(", ", outdatedArtifactsFound) + ". Please delete them manually.");

      // The same marker is returned whether or not leftovers were found. Only the logged error
      // reports them.
      return LocalPrepareWorkingCopy.Item;
    }
  }
}
