/*
 * Generates per-profile copies of the IDEA run configurations kept under the product's Rider
 * frontend folder, so a non-default build profile gets its own launch entries. The step does
 * nothing unless this class's subplatform is built from sources and the profile is not the default
 * one. Each XML configuration is parsed, and any text or attribute naming the default profile's
 * Bin folder is rewritten to the current profile's. Only files that actually changed are renamed
 * with the profile and generated-file subextension, relabelled, and written back beside the
 * originals.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Xml.XPath;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.PreCompile;
using JetBrains.Application.BuildScript.PreCompile.Autofix;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Application.BuildScript.Solution.Profiles;
using JetBrains.Application.Components;
using JetBrains.Build;
using JetBrains.Util;
using JetBrains.Util.Special;
using JetBrains.Util.Storage;

namespace JetBrains.Rider.Backend.BuildScript
{
  public class EmitIdeaRunConfigurations
  {
    private static readonly RelativePath RelRunConfigsDirUnderProduct = new RelativePath("Rider") / "Frontend" / ".idea" / "runConfigurations";

    [BuildStep]
    public static LocalPrepareWorkingCopy EmitIdeaRiderConfigsForProfile([NotNull] ProductHomeDirArtifact homedir,
                                                                         [NotNull] AllAssembliesOnEverything allass,
                                                                         [NotNull] ProfileNameArtifact profile,
                                                                         [NotNull] ILogger logger)
    {
      if (!(allass.FindSubplatformByClass<EmitIdeaRunConfigurations>() is SubplatformOnSources))
      {
        return LocalPrepareWorkingCopy.Item;
      }
      if (profile.ProfileName == RiderBackendSubplatformName.ProfileNameDefault)
      {
        return LocalPrepareWorkingCopy.Item;
      }
      // MelbeTra disable once PossibleNullReferenceException
      var runConfigsDir = homedir.ProductHomeDir / RelRunConfigsDirUnderProduct;
      // This filter also skips files carrying the generated-file subextension, so copies from
      // earlier runs of this step are never used as templates again.
      var items = runConfigsDir
        // It doesn't make sense loading Melbetra run configs into Rider. Happens in Visual Studio builds.
        .GetChildFiles("*.xml").Where(path => !path.Name.Contains("." + Stages.SubextensionOfGeneratedFiles + "."))
        .Select(ImmutableFileItem.CreateFromDisk).ToList();
      if (items.IsEmpty())
      {
        logger.LogAssertion("Could not find a single run configuration. This is unexpected, probably, something is broken.");
      }
      var defaultProfileStr = "Bin." + RiderBackendSubplatformName.ProfileNameDefault;
      var desiredProfileStr = "Bin." + profile.ProfileName;
      // The word boundaries keep longer names intact. With default profile D and profile Foo,
      // "Bin.D\x" becomes "Bin.Foo\x" but "Bin.Dx" is left alone. Escape makes the dot literal.
      var word = new Regex(@"\b" + Regex.Escape(defaultProfileStr) + @"\b", RegexOptions.Compiled | RegexOptions.Singleline);
      var runConfigItems = new List<ImmutableFileItem>();
      foreach (var item in items)
      {
        var xd = XDocument.Load(item.FileContent);
        var configWasModified = false;
        // Text nodes and attributes are checked separately because attributes are not among a
        // document's descendant nodes.
        foreach (var node in xd.DescendantNodes())
        {
          if (node is XText xText)
          {
            if (word.IsMatch(xText.Value))
            {
              xText.Value = word.Replace(xText.Value, desiredProfileStr);
              configWasModified = true;
            }
          }
          else if (node is XElement xElement)
          {
            foreach (var attribute in xElement.Attributes())
            {
              if (word.IsMatch(attribute.Value))
              {
                attribute.Value = word.Replace(attribute.Value, desiredProfileStr);
                configWasModified = true;
              }
            }
          }
        }

        // A configuration that never mentions the default Bin folder has nothing profile-specific
        // in it, so no copy is emitted for it.
        if (!configWasModified)
        {
          continue;
        }

        // For Rider.xml and profile Foo, the extension is replaced to give
        // Rider.Foo.<subextension>.xml, which the filter above skips on later runs.
        var relativePathForModified =
          item.RelativePath.ChangeExtension(profile.ProfileName + "." + Stages.SubextensionOfGeneratedFiles + ".xml");
        // Only configurations directly under a root component element are relabelled. A name
        // "Rider" becomes "Rider – Foo Profile", so the copy doesn't clash with the original.
        xd
          .Elements("component")
          .Elements("configuration")
          .Attributes("name")
          .ForEach(xa => { xa.Value = xa.Value + " – " + profile.ProfileName + " Profile"; });
        xd
          .Elements("component")
          .Elements("configuration")
          .ForEach(xe => { xe.SetAttributeValue("folderName", $"{profile.ProfileName} Profile"); });
        // Saving is deferred into the stream callback, and each item captures its own document.
        // The output is UTF-8 without a byte order mark.
        runConfigItems.Add(ImmutableFileItem.CreateFromStream(relativePathForModified,
          stream => { xd.Save(new StreamWriter(stream, new UTF8Encoding(false))); }));
      }

      if (runConfigItems.IsEmpty())
      {
        logger.LogAssertion("Failed to emit a single Run Configuration for this non-default profile. " +
                            "This is unexpected. " +
                            "Probably, something has changed and this script isn't working as it should.");
      }
      logger.Verbose("Emitting IDEA Run Configurations for profile {0}: {1}.",profile.QuoteIfNeeded(), runConfigItems.QuoteSetIfNeeded());
      foreach (var runConfigItem in runConfigItems)
      {
        runConfigItem.WriteToDirectoryIfDirtyWithMoveAside(runConfigsDir);
      }
      return LocalPrepareWorkingCopy.Item;
    }
  }
}
