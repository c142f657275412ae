/*
 * Unix tracing uses EmptyNode where Tracing uses TracingMeterKinds as its type argument.
 */
namespace JetBrains.Profiler.Configurations
{
  internal class TracingUnix : TracingBase<EmptyNode>
  {
  }
}
