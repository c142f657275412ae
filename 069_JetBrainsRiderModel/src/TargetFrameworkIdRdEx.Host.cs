/*
 * Turns a target framework id into its protocol form.
 */
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Model
{
  /// <summary>The protocol's form of a target framework.</summary>
  public static class TargetFrameworkIdRdEx
  {
    /// <summary>
    /// A null id gives null. Otherwise the id's unique string and its UI presentation are sent.
    /// </summary>
    public static RdTargetFrameworkInfo ToRdTargetFrameworkInfo(this TargetFrameworkId targetFrameworkId) =>
      targetFrameworkId == null ? null : new RdTargetFrameworkInfo(targetFrameworkId.UniqueString, targetFrameworkId.GetUIPresentation());
  }
}
