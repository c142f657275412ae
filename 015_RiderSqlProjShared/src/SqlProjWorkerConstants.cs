/*
 * Worker executable name, with and without its extension; keep the two in step.
 */
namespace Rider.SqlProj.Shared;

public static class SqlProjWorkerConstants
{
  public const string ExeName = "Rider.SqlProj.Worker.exe";
  public const string ExeNameNoExtension = "Rider.SqlProj.Worker";
}
