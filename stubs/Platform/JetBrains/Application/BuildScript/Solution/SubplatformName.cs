// Stand-in for the vendor build system's SubplatformName: the relative folder that names a
// subplatform (a group of assemblies built and packaged together).
using System;
using JetBrains.Util;

namespace JetBrains.Application.BuildScript.Solution
{
  public sealed class SubplatformName : IEquatable<SubplatformName>
  {
    public SubplatformName(RelativePath relativePath) { RelativePath = relativePath; }

    public RelativePath RelativePath { get; }

    public bool Equals(SubplatformName other) => other is not null && string.Equals(RelativePath.FullPath, other.RelativePath.FullPath, StringComparison.OrdinalIgnoreCase);
    public override bool Equals(object obj) => Equals(obj as SubplatformName);
    public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(RelativePath.FullPath);
    public override string ToString() => RelativePath.FullPath;
  }
}
