// Host program that plays the vendor platform's launcher of the IDE backend: it runs the backend's
// program (part 005's RiderBackendProgram, which starts the platform's shell with the backend
// product's environment zone) with its arguments from the assemblies beside it. With
// `/Product=RiderFlow` it starts the game-engine plug-in's backend instead, a product of its own,
// made of the plug-in's assembly and those it references (the IDE backend's features and plug-ins
// are not part of it), with its log in <process id>.backend.log of the log folder (JETLOGS), the name
// under which its error reports attach the backend's log. Its exit code is that program's.
// Arguments: the product's command line (`/Port=N` and other `/Key[=Value]`) and, optionally, a
// solution folder.
using JetBrains.Application.Components;
using JetBrains.Application.Environment.RunsProducts;
using JetBrains.Application.Hosting;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rider.Backend.Product;
using JetBrains.RiderFlow.Product;
using JetBrains.Util;
using JetBrains.Util.Logging;

public static class Program
{
  public static int Main(string[] args)
  {
    if (!IsGameEngineProduct(args)) return RiderBackendProgram.Main(args);
    using var shell = Lifetime.Define(Lifetime.Eternal, "Shell");
    Logger.AttachRootListener(shell.Lifetime, new FileLogEventListener(Logger.LogFolderPath / $"{System.Environment.ProcessId}.backend.log"), LoggingLevel.INFO);
    return ProductHost.Run(shell.Lifetime, args, typeof(IRiderFlowProductEnvironmentZone), true);
  }

  /// <summary>Composes the shell of the backend product for its command line, from the assemblies beside the host.</summary>
  public static (ComponentContainer container, ProductConfigurations configurations) ComposeShell(Lifetime lifetime, string[] args) =>
    IsGameEngineProduct(args)
      ? ProductHost.ComposeShell(lifetime, args, typeof(IRiderFlowProductEnvironmentZone), true)
      : ProductHost.ComposeShell(lifetime, args, typeof(IRiderProductEnvironmentZone));

  private static bool IsGameEngineProduct(string[] args) => new ProductCommandLine(args).GetValue("Product") == "RiderFlow";
}
