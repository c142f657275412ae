/*
 * Frontend port and parent process id, settable only at construction.
 */
namespace Rider.Sqlproj.Worker.Startup.CommandLine;

public class SqlProjWorkerOptions
{
  public int FrontendPort { get; init; }
  public int ParentPid { get; init; }
}
