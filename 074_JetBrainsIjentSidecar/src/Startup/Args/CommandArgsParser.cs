/*
 * Turns the command line into sidecar parameters: the first argument is the required frontend
 * port, the optional second is the parent process id, and any later arguments are ignored.
 */
using System;
using JetBrains.Annotations;

namespace JetBrains.Ijent.Sidecar.Startup.Args;

internal static class CommandArgsParser
{
  [NotNull]
  public static IjentSidecarParameters Parse([NotNull] string[] args)
  {
    // For example, "5000" gives port 5000 with no parent id, while "abc" or an empty list throws,
    // which ends the process.
    if (args.Length < 1)
    {
      throw new ArgumentException("No arguments provided, please specify a port to connect to");
    }

    return new IjentSidecarParameters
    {
      FrontendPort = GetPort(args),
      ParentPid = GetParentId(args)
    };
  }

  private static int GetPort([NotNull] string[] args)
  {
    if (!int.TryParse(args[0], out int frontendPort))
    {
      throw new ArgumentException("Invalid frontend port: " + args[0]);
    }

    return frontendPort;
  }

  private static int? GetParentId([NotNull] string[] args)
  {
    if (args.Length < 2)
    {
      return null;
    }

    if (!int.TryParse(args[1], out int parentId))
    {
      throw new ArgumentException("Invalid parent id: " + args[1]);
    }

    return parentId;
  }
}
