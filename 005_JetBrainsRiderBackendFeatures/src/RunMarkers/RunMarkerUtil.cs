using JetBrains.MelbeTra.Psi;

namespace JetBrains.Rider.Backend.Features.RunMarkers
{
  /// <summary>
  /// Which methods a run configuration of a static method can run.
  /// </summary>
  public static class RunMarkerUtil
  {
    /// <summary>
    /// A public static method that takes no arguments (the run passes none) and no type arguments.
    /// </summary>
    public static bool IsSuitableStaticMethod(IMethod method) =>
      method.IsStatic && method.GetAccessRights() == AccessRights.PUBLIC && method.Parameters.Count == 0 && method.TypeParameters.Count == 0;
  }
}
