// Stand-in for the IDE model's debugger-helper PlatformArchitecture: the processor architecture of
// a process. It stands here, not in the model project, because the vendor platform's debugger-agent
// model (in this project) takes it, and this project cannot reference the model project.
namespace JetBrains.Rider.Model.debuggerHelper
{
  public enum PlatformArchitecture
  {
    AnyCpu,
    X86,
    X64,
    ARM,
    ARM64,
    // The generated model's own names, which the debugger's dump host uses.
    x86 = X86,
    x64 = X64,
    arm = ARM,
    arm64 = ARM64
  }
}
