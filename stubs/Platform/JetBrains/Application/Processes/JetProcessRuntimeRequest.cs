// Stand-in for the vendor platform's JetProcessRuntimeRequest: on which runtime a managed program
// is to run, with the changes to its environment.
namespace JetBrains.Application.Processes
{
  public sealed class JetProcessRuntimeRequest
  {
    private JetProcessRuntimeRequest(bool internalRuntime, EnvironmentVariableMutator environment)
    {
      IsInternalRuntime = internalRuntime;
      Environment = environment;
    }

    /// <summary>On the runtime that the IDE itself runs on.</summary>
    public static JetProcessRuntimeRequest CreateInternalRuntime(EnvironmentVariableMutator environment) =>
      new JetProcessRuntimeRequest(true, environment);

    /// <summary>As the program is, on the runtime it starts by itself.</summary>
    public static JetProcessRuntimeRequest CreateDirect() => new JetProcessRuntimeRequest(false, null);

    /// <summary>On the .NET Framework: the program (a Windows executable) starts as it is, or as its build for .NET beside it.</summary>
    public static JetProcessRuntimeRequest CreateFramework(EnvironmentVariableMutator environmentVariableMutator = null) =>
      new JetProcessRuntimeRequest(false, environmentVariableMutator);

    /// <summary>On the .NET Framework, with the platform asked for; the flags as the platform's callers give them.</summary>
    public static JetProcessRuntimeRequest CreateFramework(bool useDefaultMono, bool allowCustomMono, JetProcessRuntimePlatformRequest platform,
      EnvironmentVariableMutator environmentVariableMutator, bool useShell) =>
      new JetProcessRuntimeRequest(false, environmentVariableMutator);

    /// <summary>On .NET: the program (`Name.exe`) runs as its assembly beside it under the .NET host.</summary>
    public static JetProcessRuntimeRequest CreateCore(EnvironmentVariableMutator environmentVariableMutator, bool useShell, bool allowRollForward) =>
      new JetProcessRuntimeRequest(true, environmentVariableMutator);

    public bool IsInternalRuntime { get; }
    public EnvironmentVariableMutator Environment { get; }
  }
}
