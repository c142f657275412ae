// Stand-in for the vendor platform's NuGetInvalidVersion: a version written in a project that NuGet
// cannot read, kept as written (it sorts as 0.0.0).
using System;
using NuGet.Versioning;

namespace JetBrains.ProjectModel.NuGet.Common
{
  public sealed class NuGetInvalidVersion : NuGetVersion
  {
    public NuGetInvalidVersion(string originalVersion) : base(new Version(0, 0, 0, 0), Array.Empty<string>(), null, originalVersion) { }

    public override string ToString() => OriginalVersion;
  }
}
