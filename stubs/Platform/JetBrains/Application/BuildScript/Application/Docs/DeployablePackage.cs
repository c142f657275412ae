// Stand-in for the vendor build system's DeployablePackage: a package that the build deploys
// (publishes), with the subplatform it belongs to and what kind of package it is.
using System;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Util.Storage.Packages;

namespace JetBrains.Application.BuildScript.Application.Docs
{
  public sealed class DeployablePackage
  {
    public DeployablePackage(SubplatformName subplatform, IJetNugetPackage package, DeployablePackageFlags flags)
    {
      Subplatform = subplatform;
      Package = package;
      Flags = flags;
    }

    public SubplatformName Subplatform { get; }
    public IJetNugetPackage Package { get; }
    public DeployablePackageFlags Flags { get; }

    [Flags]
    public enum DeployablePackageFlags
    {
      None = 0,
      Sdk = 1,
      SdkTool = 2
    }
  }
}
