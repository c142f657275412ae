/*
 * Severity of a hot reload message, numbered Error 0, Warning 1, Info 2.
 */
namespace JetBrains.Rider.Model.HotReloadAgentModel
{
  public enum RdHotReloadMessageLevel
  {
    Error,
    Warning,
    Info
  }
}
