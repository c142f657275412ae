// Stand-in for the vendor build system's UserDefinedProfileDescription: a build profile that a user
// defines: its name and how it builds the subplatforms.
using System.Collections.Generic;

namespace JetBrains.Application.BuildScript.Solution.Profiles
{
  public sealed class UserDefinedProfileDescription
  {
    public UserDefinedProfileDescription(string name, IReadOnlyList<SubplatrformPrefixAndKind> subplatforms)
    {
      Name = name;
      Subplatforms = subplatforms;
    }

    public string Name { get; }
    public IReadOnlyList<SubplatrformPrefixAndKind> Subplatforms { get; }

    public override string ToString() => Name + ":" + string.Join(",", Subplatforms);
  }
}
