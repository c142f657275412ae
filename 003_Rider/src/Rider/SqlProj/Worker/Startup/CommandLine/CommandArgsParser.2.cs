/*
 * Turns the worker's two command-line arguments, the frontend port and then the parent process id,
 * into options. It throws ArgumentException if the count is wrong or either value is not an
 * integer; for example, ["5123", "4312"] gives port 5123 and parent 4312.
 */
using System;

namespace Rider.Sqlproj.Worker.Startup.CommandLine;

internal static class CommandArgsParser
{
  public static SqlProjWorkerOptions Parse(string[] args)
  {
    if (args.Length != 2)
      throw new ArgumentException($"Invalid arguments count, expected 2, got: {args.Length}");
    var isPortParseSuccess = int.TryParse(args[0], out var frontendPort);
    if (!isPortParseSuccess)
      throw new ArgumentException($"Invalid frontend port: {args[0]}");
    var isParentPidParseSuccess = int.TryParse(args[1], out var parentId);
    if (!isParentPidParseSuccess)
      throw new ArgumentException($"Invalid parent id: {args[1]}");

    return new SqlProjWorkerOptions
    {
      FrontendPort = frontendPort,
      ParentPid = parentId,
    };
  }
}
