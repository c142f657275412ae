using Autofac;
using JetBrains.Lifetimes;
using SqlServerDriver.Backend.Protocol;
using SqlServerDriver.Backend.Protocol.Initialization;

namespace SqlServerDriver.Backend;

/// <summary>
/// The driver backend: the frontend starts it with the port it listens on, on this machine. It
/// serves the driver over the protocol until the frontend terminates it.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 1 || !int.TryParse(args[0], out var port))
        {
            Console.Error.WriteLine("Usage: SqlServerDriver.Backend <frontendPort>");
            return 1;
        }

        using var lifetimeDefinition = Lifetime.Define();
        using var container = BuildContainer(lifetimeDefinition.Lifetime);
        using var stopped = new ManualResetEventSlim();

        var host = container.Resolve<IProtocolHost>();
        host.Initialize(port, lifetimeDefinition.Lifetime);
        host.OnStop(stopped.Set);
        stopped.Wait();
        return 0;
    }

    public static IContainer BuildContainer(Lifetime lifetime)
    {
        var builder = new ContainerBuilder();
        builder.Register(_ => lifetime).As<Lifetime>();
        builder.RegisterModule<ProtocolModule>();
        builder.RegisterModule<SqlServerDriverModule>();
        return builder.Build();
    }
}
