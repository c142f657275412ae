// Stand-in for the vendor build system's ToolsetInfo: the target frameworks that the product's
// projects are built for.
using System;
using System.Runtime.Versioning;

namespace JetBrains.Application.BuildScript.Application
{
  public static class ToolsetInfo
  {
    /// <summary>The .NET Framework that the product's programs target by default.</summary>
    public static readonly FrameworkName CurrentDefaultTargetFx = new FrameworkName(".NETFramework", new System.Version(4, 7, 2));
  }
}
