/*
 * Declares a daemon stage that must run after SmartResolverStage.
 */
using JetBrains.MelbeTra.Daemon.CSharp.Stages;
using JetBrains.MelbeTra.Feature.Services.Daemon;

namespace JetBrains.Rider.Backend.Features.MethodSeparators{
  [DaemonStage(StagesBefore = new[]
    {
      typeof(SmartResolverStage)
    })]
  public class MethodSeparatorDaemonStage : IDaemonStage
  {
  }
}
