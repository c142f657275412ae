/*
 * Copies one subplatform's packaged files into the Rider frontend output tree beside the product
 * binaries directory, for local runs; under TeamCity it does nothing. Each matching file is
 * written twice, once under bundle-plugins and once under dev-run.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.Application;
using JetBrains.Application.BuildScript.Compile;
using JetBrains.Application.BuildScript.Products.Impl;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Build;
using JetBrains.Build.Helpers.TeamCity;
using JetBrains.DataFlow;
using JetBrains.Extension;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.BuildScript.Plugins
{
  public class LocalDeployUtils
  {
    [CanBeNull]
    public static void DeployFiles(SubplatformName subplatformName, RelativePath targetFolder, IEnumerable<SubplatformFileForPackaging> files, ProductBinariesDirArtifact binariesDirArtifact, ILogger logger)
    {
      if (TeamCityProperties.GetIsRunningInTeamCity())
        return;

      foreach (var file in files)
      {
        // Only files of the given subplatform are copied, and the destination folders are checked
        // and created for each matching file.
        if (file.SubplatformName == subplatformName)
        {
          // Bundle-plugins drops targetFolder's first component while dev-run keeps all of it
          // under Rider, so plugins/foo gives bundle-plugins/foo versus dev-run/Rider/plugins/foo.
          var bundlePluginsDir = ((binariesDirArtifact.ProductBinariesDir.Parent / "Rider") / "Frontend") / "out" / "bundle-plugins" / targetFolder.RemoveFirstComponent();
          if (!bundlePluginsDir.ExistsDirectory)
            bundlePluginsDir.CreateDirectory();

          bundlePluginsDir.Combine(file.File.RelativePath).WriteAllBytes(file.File.FileContent.ReadAllBytes());

          var devRunDir = ((binariesDirArtifact.ProductBinariesDir.Parent / "Rider") / "Frontend") / "out" / "dev-run" / "Rider" / targetFolder;
          if (!devRunDir.ExistsDirectory)
            devRunDir.CreateDirectory();

          devRunDir.Combine(file.File.RelativePath).WriteAllBytes(file.File.FileContent.ReadAllBytes());
        }
      }
    }
  }
}
