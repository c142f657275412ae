// Stand-in for the vendor platform's RuntimeVersion: the version of an installed runtime.
using System;

namespace JetBrains.ProjectModel.Platforms
{
  public sealed record RuntimeVersion(Version Version);
}
