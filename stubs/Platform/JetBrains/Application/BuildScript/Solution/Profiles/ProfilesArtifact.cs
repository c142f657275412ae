// Stand-in for the vendor build system's ProfilesArtifact: the build profiles that the user
// defines, written as text (one profile "Name:prefix=Kind,..." per line) on the build's command
// line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Application.BuildScript.Solution.Profiles
{
  public sealed class ProfilesArtifact
  {
    public ProfilesArtifact(params UserDefinedProfileDescription[] descriptions) => Descriptions = descriptions;

    public IReadOnlyList<UserDefinedProfileDescription> Descriptions { get; }

    public override string ToString() => string.Join(System.Environment.NewLine, Descriptions.Select(d => d.ToString()));
  }
}
