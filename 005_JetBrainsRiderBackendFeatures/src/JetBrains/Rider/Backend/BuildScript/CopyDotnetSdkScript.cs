/*
 * Build step that packages the dotnet-sdk.cmd script from the product home directory into the
 * subplatform owning this class. If no such project exists, it packages nothing.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.Application.Packaging;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.BuildScript.Compile;
using JetBrains.Application.BuildScript.ProductModel;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Build;
using JetBrains.Util;
using JetBrains.Util.Storage;

namespace JetBrains.Rider.Backend.BuildScript;

public class CopyDotnetSdkScript
{
    /// <summary>
    /// Relative path the script gets inside the packaged subplatform.
    /// </summary>
    private static readonly RelativePath ourTargetRelativeFile = (RelativePath)"Scripts/dotnet-sdk.cmd";
    private static readonly RelativePath ourSourceScriptPath = RelativePath.CreateByCanonicalPath("DevKit/Scripts/dotnet-sdk.cmd");
    
    [BuildStep]
    public static SubplatformFileForPackagingFast[] Run(
        [NotNull] ProductHomeDirArtifact homedir,
        AllAssembliesOnEverything allass)
    {
        // A null homedir fails fast here rather than later, when the script path is built from it.
        if (homedir == null)
            throw new ArgumentNullException(nameof(homedir));
        if (!allass.TryFindProjectByClass<CopyDotnetSdkScript>(homedir, out var proj))
            return EmptyArray<SubplatformFileForPackagingFast>.Instance;
        
        // The script is read from DevKit/Scripts under the product home and placed at
        // Scripts/dotnet-sdk.cmd for packaging.
        var scriptFile = ImmutableFileItem.CreateFromDisk(homedir.ProductHomeDir / ourSourceScriptPath);
        return new[]
        {
            new SubplatformFileForPackagingFast(proj.SubplatformName, scriptFile.WithRelativePath(ourTargetRelativeFile))
        };
    }
}
