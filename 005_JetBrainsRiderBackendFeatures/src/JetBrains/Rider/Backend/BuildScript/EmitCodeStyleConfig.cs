/*
 * Build step that writes a fixed codeStyleConfig.xml, selecting the Default project code style,
 * into the per-profile .idea folder under the product home. It does this only for source
 * subplatforms.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.Application.Packaging;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.BuildScript.PreCompile;
using JetBrains.Application.BuildScript.PreCompile.Autofix;
using JetBrains.Application.BuildScript.ProductModel;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Build;
using JetBrains.Util;
using JetBrains.Util.dataStructures;
using JetBrains.Util.Extension;
using JetBrains.Util.Logging;
using JetBrains.Util.Storage;
using System.Collections.Immutable;

namespace JetBrains.Rider.Backend.BuildScript;

public class EmitCodeStyleConfig
{
  
  [BuildStep]
  public static LocalPrepareWorkingCopy EmitCodeStyleConfigForProfile(ProductHomeDirArtifact homedir, AllAssembliesOnEverything allAssemblies, ProfileNameArtifact profile, ILogger logger)
  {
    // When the subplatform containing this class is not built from sources, the step does nothing
    // but still returns the same marker.
    if (allAssemblies.FindSubplatformByClass<EmitCodeStyleConfig>() is not SubplatformOnSources)
      return LocalPrepareWorkingCopy.Item;
      
    // For a profile named Main, this is .idea/.idea.Main.<generated-file
    // subextension>/.idea/codeStyles/codeStyleConfig.xml.
    var filePath = RelativePath.Empty / ".idea" / (".idea." + profile.ProfileName + "." + Stages.SubextensionOfGeneratedFiles) / ".idea" / "codeStyles" / "codeStyleConfig.xml";
    // The u8 literal gives the XML as UTF-8 bytes without building a string.
    ReadOnlySpan<byte> fileContent = """
<component name="ProjectCodeStyleConfiguration">
  <state>
    <option name="PREFERRED_PROJECT_CODE_STYLE" value="Default" />
  </state>
</component>
"""u8;
    var file = new ImmutableFileItem(filePath, ImmutableByteStream.FromByteArray(ImmutableArray.Create(fileContent)));
    file.WriteToDirectoryIfDirtyWithMoveAside(homedir.ProductHomeDir);
    return LocalPrepareWorkingCopy.Item;
  }
}
