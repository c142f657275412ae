/*
 * Startup values: the frontend port, plus an optional parent process id to watch.
 */
namespace JetBrains.Ijent.Sidecar.Startup.Args;

public class IjentSidecarParameters
{
  public int FrontendPort { get; init; }
  public int? ParentPid { get; init; }
}
