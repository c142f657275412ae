// Stand-in for the vendor platform's SolutionToolsetDiagnostic: the diagnostics of the .NET SDK and
// MSBuild that the solution is loaded with.
using System;
using JetBrains.Application.platforms;
using JetBrains.Application.platforms.GlobalJson;
using JetBrains.ProjectModel.Features.Diagnostics;
using NuGet.Versioning;

namespace JetBrains.ProjectModel
{
  public abstract class SolutionToolsetDiagnostic : Features.Diagnostics.Diagnostic
  {
    protected SolutionToolsetDiagnostic(string title, string message)
    {
      Title = title;
      PresentableText = message;
      Subsystem = "Toolset";
      AttentionKind = DiagnosticAttentionKind.Error;
    }

    public class UnsupportedDotNetSdkDiagnostic : SolutionToolsetDiagnostic
    {
      public UnsupportedDotNetSdkDiagnostic(Version sdkVersion)
        : base("Unsupported .NET SDK", $".NET SDK {sdkVersion} is not supported")
      {
      }
    }

    public class MsBuildIncompatibleWithDotNetSdkDiagnostic : SolutionToolsetDiagnostic
    {
      public MsBuildIncompatibleWithDotNetSdkDiagnostic(NuGetVersion sdkVersion, Version requiredMsBuildVersion, Version msBuildVersion)
        : base("MSBuild does not fit the .NET SDK", $".NET SDK {sdkVersion} needs MSBuild {requiredMsBuildVersion} or newer; the solution is loaded with MSBuild {msBuildVersion}")
      {
      }
    }

    public class UnableToLocateDotNetSdkDiagnostic : SolutionToolsetDiagnostic
    {
      public UnableToLocateDotNetSdkDiagnostic(IDotNetCoreCli cli, GlobalJsonModel globalJson)
        : base(".NET SDK not found", $"No .NET SDK of {cli.ExePath} fits global.json's version {globalJson.SdkVersion} (roll forward: {globalJson.RollForward})")
      {
      }
    }
  }
}
