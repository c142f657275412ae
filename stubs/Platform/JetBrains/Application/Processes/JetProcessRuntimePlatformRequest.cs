// Stand-in for the vendor platform's JetProcessRuntimePlatformRequest: the processor platform a program is to run on.
namespace JetBrains.Application.Processes
{
  public enum JetProcessRuntimePlatformRequest
  {
    PlatformDefault
  }
}
