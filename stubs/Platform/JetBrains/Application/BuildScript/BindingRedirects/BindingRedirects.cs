// Stand-in for the vendor build system's BindingRedirects: the assembly binding redirects of a
// .NET Framework program's configuration and launcher. The build system itself is not here
// (its steps compile, they are not run), so these throw.
using System;
using JetBrains.Application.BuildScript.Compile;
using JetBrains.Application.BuildScript.Solution;

namespace JetBrains.Application.BuildScript.BindingRedirects
{
  public static class BindingRedirects
  {
    public static SubplatformFileForPackagingFast[] GenerateAppConfigForBuildScriptClassOfThatProject<TClass>(AllAssembliesOnEverything allass, ProductHomeDirArtifact homedir) =>
      throw new NotSupportedException("The build system's binding-redirect generator is not here.");

    public static string GenerateLauncherAppDomainBindingRedirects() =>
      throw new NotSupportedException("The build system's binding-redirect generator is not here.");
  }
}
