/*
 * Generates profile-specific IDEA run configurations for a working copy built from sources. It
 * reads the checked-in run configuration XML files from the .idea directory beside the product
 * home. In each one it rewrites every whole-word occurrence of the default profile's bin directory
 * name to the current profile's. Each changed file is written back next to the originals under a
 * generated-file extension. Nothing is done for the default profile, for subplatforms not built
 * from sources, or when the .idea directory is absent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Build;
using JetBrains.Diagnostics.StringInterpolation;
using JetBrains.Util;
using JetBrains.Util.Special;
using JetBrains.Util.Storage;
using JetBrains.Application.BuildScript.PreCompile;
using JetBrains.Application.BuildScript.Solution.Artifacts;
using JetBrains.Application.BuildScript.PreCompile.Autofix;

namespace JetBrains.Rider.Backend.BuildScript
{
  public class EmitIdeaRunConfigurations
  {
    /// <summary>
    /// Resolves to the .idea directory one level above the product home dir.
    /// </summary>
    private static readonly RelativePath DotIdeaDirFromProductRoot = RelativePath.Empty / ".." / ".idea";
    private static readonly RelativePath RunConfigsUnderDotIdea = "runConfigurations";

    /// <summary>
    /// Orchestrates emitting the IDEA run configurations.
    /// It checks whether the current build profile is non-standard, since no run configs have to be
    /// generated for the standard one.
    /// </summary>
    [BuildStep]
    public static LocalPrepareWorkingCopy EmitIdeaRiderConfigsForProfile(ProductHomeDirArtifact homedir,
      AllAssembliesOnEverything allAss, ProfileNameArtifact profile, ILogger logger)
    {
      var sub = allAss.FindSubplatformByClass<EmitIdeaRunConfigurations>();
      if (!(sub is SubplatformOnSources))
        return LocalPrepareWorkingCopy.Item;
      if (profile.ProfileName == RiderBackendSubplatformName.ProfileNameDefault)
      {
        return LocalPrepareWorkingCopy.Item;
      }

      var dotIdea = homedir.ProductHomeDir / DotIdeaDirFromProductRoot;
      if (!dotIdea.ExistsDirectory)
      {
        logger.Verbose(
          $"Skipped emitting Rider Run Configurations because there is no IDEA dot-directory at {dotIdea.QuoteIfNeeded()} (looking up sa {DotIdeaDirFromProductRoot.QuoteIfNeeded()} from the product home dir of {homedir.ProductHomeDir.QuoteIfNeeded()}), probably, you are running a working copy with sparse checkout.");
        return LocalPrepareWorkingCopy.Item;
      }
      var runConfsDir = dotIdea / RunConfigsUnderDotIdea;

      // Skips files already carrying the generated-file subextension, so outputs of earlier runs
      // are not read back in and suffixed a second time.
      var fileList = runConfsDir.GetChildFiles("*.xml").Where(path => !path.Name.Contains($".{Stages.SubextensionOfGeneratedFiles}."))
        .Select(ImmutableFileItem.CreateFromDisk).ToList();
      
      if (fileList.IsEmpty()) logger.LogAssertion($"Could not find a single run configuration file in the {(runConfsDir.QuoteIfNeeded())} directory. This is unexpected, probably, the discovery is broken.");
      
      var standardProfileBinDir = "Bin." + RiderBackendSubplatformName.ProfileNameDefault;
      var actualProfileBinDir = "Bin." + profile.ProfileName;
      
      // The \b anchors make the default bin name match only as a whole word, so the same text
      // followed by further letters or digits is left unchanged.
      var profilePathReplacingRegex = new Regex(
        @"\b" + Regex.Escape(standardProfileBinDir) + @"\b", RegexOptions.Singleline | RegexOptions.Compiled);
      var fileListProcessed = new List<ImmutableFileItem>();
      // Used as the new extension, so each output name carries the profile name, the
      // generated-file subextension and .xml, and the filter above excludes it on later runs.
      var runConfigExtension = profile.ProfileName + "." + Stages.SubextensionOfGeneratedFiles + ".xml";
      foreach (var file in fileList)
      {
        var xd = XDocument.Load(file.FileContent);
        bool changed = false;
        // Scans both text nodes and every attribute of every element; changed records whether any
        // replacement happened, and only changed files are emitted.
        foreach (var node in xd.DescendantNodes())
        {
          if (node is XText xText)
          {
            var value = xText.Value;
            if (!profilePathReplacingRegex.IsMatch(value)) continue;
            xText.Value = profilePathReplacingRegex.Replace(value, actualProfileBinDir);
            changed = true;
          }
          else if (node is XElement element)
          {
            var attrs = element.Attributes();
            foreach (var attr in attrs)
            {
              var attrValue = attr.Value;
              if (!profilePathReplacingRegex.IsMatch(attrValue)) continue;
              attr.Value = profilePathReplacingRegex.Replace(attrValue, actualProfileBinDir);
              changed = true;
            }
          }
        }
        if (changed)
        {
          var newRelativePath = file.RelativePath.ChangeExtension(runConfigExtension);
          // Only configuration elements directly under a root component element are touched: this
          // loop appends the profile suffix to each name attribute, and the next sets folderName
          // to the profile name plus " Profile".
          var xConfigurationElements = xd.Elements("component").Elements("configuration");
          foreach (var xConfigurationElement in xConfigurationElements.Attributes("name"))
          {
            xConfigurationElement.Value += " – " + profile.ProfileName + " Profile";
          }

          foreach (var xConfigurationElement in xd.Elements("component").Elements("configuration"))
          {
            xConfigurationElement.SetAttributeValue("folderName", profile.ProfileName + " Profile");
          }
          var itemWithModifiedText = ImmutableFileItem.CreateFromStream(newRelativePath,
            stream => { xd.Save(new StreamWriter(stream, new UTF8Encoding(false))); });
          fileListProcessed.Add(itemWithModifiedText);
        }
      }

      // For a non-default profile at least one checked-in file is expected to mention the default
      // bin directory; an empty result is reported through the logger.
      if (fileListProcessed.IsEmpty())
      {
        logger.LogAssertion($"Failed to emit a single Run Configuration for this non-default profile. This is unexpected. Probably, something has changed and this script isn't working as it should.");
      }

      
      logger.Verbose(
        $"Emitting IDEA Run Configurations for profile {profile.QuoteIfNeeded()}: {fileListProcessed.QuoteSetIfNeeded()}.");
      foreach (var newConfig in fileListProcessed)
      {
        // Outputs land in the same runConfigurations directory as their source files.
        newConfig.WriteToDirectoryIfDirtyWithMoveAside(runConfsDir, null);
      }

      return LocalPrepareWorkingCopy.Item;
    }
  }
}
