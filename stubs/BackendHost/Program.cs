// Host program that plays the vendor platform's launcher of the IDE backend: it runs the backend's
// program (part 005's RiderBackendProgram, which starts the platform's shell with the backend
// product's environment zone) with its arguments from the assemblies beside it. Its exit code is
// that program's. Arguments: the product's command line (`/Port=N` and other `/Key[=Value]`) and,
// optionally, a solution folder.
using JetBrains.Application.Components;
using JetBrains.Application.Environment.RunsProducts;
using JetBrains.Application.Hosting;
using JetBrains.Lifetimes;
using JetBrains.Rider.Backend.Product;

public static class Program
{
  public static int Main(string[] args) => RiderBackendProgram.Main(args);

  /// <summary>Composes the shell of the backend product for its command line, from the assemblies beside the host.</summary>
  public static (ComponentContainer container, ProductConfigurations configurations) ComposeShell(Lifetime lifetime, string[] args) =>
    ProductHost.ComposeShell(lifetime, args, typeof(IRiderProductEnvironmentZone));
}
