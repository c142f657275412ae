/*
 * Build step that packages the owning project's app config under two executable config names. If
 * no project holds this class, the step returns an empty array. Otherwise it reads the config file
 * next to the project file once. It emits two packaging items with that same content in the
 * project's subplatform.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.Compile;
using JetBrains.Application.BuildScript.Install;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Build;
using JetBrains.Util;
using JetBrains.Util.Storage;


namespace JetBrains.Rider.Backend.BuildScript
{
  public class CopyRiderBackendConfig
  {
    [BuildStep]
    public static SubplatformFileForPackagingFast[] Run([NotNull] ProductHomeDirArtifact homedir, AllAssembliesOnEverything allass, AllAssembliesOnSources aas)
    {
      if (homedir == null)
        throw new ArgumentNullException(nameof(homedir));

      if (!allass.TryFindProjectByClass<CopyRiderBackendConfig>(homedir, out var subandproj))
        return EmptyArray.GetInstance<SubplatformFileForPackagingFast>();

      var fiConfig = ImmutableFileItem.CreateFromDisk(subandproj.GetProjectFileAbsPath().Parent / InstallAppConfig.AppConfigFileName);

      // For an assembly named Foo this yields "Foo.exe.config" and "Foo64.exe.config".
      return new[] {subandproj.AssemblyName.Name + ".exe.config", subandproj.AssemblyName.Name + "64.exe.config"}.Select(name => new SubplatformFileForPackagingFast(fiConfig.WithRelativePath(name), subandproj.SubplatformName)).ToArray();
    }
  }
}
