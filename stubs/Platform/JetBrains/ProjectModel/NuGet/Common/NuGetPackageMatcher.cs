// Stand-in for the vendor platform's NuGetPackageMatcher: how well a package id matches a search
// term: the whole id, its start, a part of it after a dot, or somewhere in it.
using System;

namespace JetBrains.ProjectModel.NuGet.Common
{
  public abstract class NuGetPackageMatcher
  {
    public abstract bool FixedOrder { get; }
    public int CurrentScore { get; protected set; }
    public abstract bool Matches(string packageId);

    /// <summary>The matcher of the search box: a term without wildcards, the order of the results is free.</summary>
    public sealed class NuGetClassicMatcher : NuGetPackageMatcher
    {
      private readonly string myTerm;

      public NuGetClassicMatcher(string term) { myTerm = (term ?? "").Trim(); }

      public override bool FixedOrder => false;

      public override bool Matches(string packageId)
      {
        CurrentScore = 0;
        if (myTerm.Length == 0) return true;
        if (string.Equals(packageId, myTerm, StringComparison.OrdinalIgnoreCase)) CurrentScore = 4;
        else if (packageId.StartsWith(myTerm, StringComparison.OrdinalIgnoreCase)) CurrentScore = 3;
        else if (packageId.IndexOf("." + myTerm, StringComparison.OrdinalIgnoreCase) >= 0) CurrentScore = 2;
        else if (packageId.IndexOf(myTerm, StringComparison.OrdinalIgnoreCase) >= 0) CurrentScore = 1;
        return CurrentScore > 0;
      }
    }
  }
}
