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

    public bool IsInternalRuntime { get; }
    public EnvironmentVariableMutator Environment { get; }
  }
}
