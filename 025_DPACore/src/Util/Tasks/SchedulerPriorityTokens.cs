namespace DPA.Core.Util.Tasks
{
  /// <summary>The tags the processing scope's schedulers are registered under, one per priority.</summary>
  public static class SchedulerPriorityTokens
  {
    public static readonly object SchedulerLowPriorityToken = "SchedulerLowPriority";
    public static readonly object SchedulerHighPriorityToken = "SchedulerHighPriority";
    public static readonly object SchedulerUrgentPriorityToken = "SchedulerUrgentPriority";
  }
}
