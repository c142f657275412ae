/*
 * Creates three named task schedulers, Low, High and Urgent, through the task scheduler manager as
 * a solution component, all bound to one child lifetime of the component's lifetime.
 */
#region

using System;
using JetBrains.Annotations;
using JetBrains.Common.Util.Tasks;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Util;
using DPA.Core.Util.Tasks;
using IDisposable = System.IDisposable;

#endregion

namespace DPA.Core.SolutionComponents.DPA;

[UsedImplicitly]
[SolutionComponent(InstantiationEx.LegacyDefault)]
public class PrioritySchedulers
{
    public readonly ITaskScheduler Low;
    public readonly ITaskScheduler High;
    public readonly ITaskScheduler Urgent;

    public PrioritySchedulers(ITaskSchedulerManager manager, Lifetime lifetime)
    {
        // The child definition is never terminated here, so the schedulers end only when the
        // parent lifetime ends.
        var lt = Lifetime.Define(lifetime, "PrioritySchedulers");
        Low = AddSchedulerWithHighestPriority(lt.Lifetime, manager, "Low");
        High = AddSchedulerWithHighestPriority(lt.Lifetime, manager, "High");
        Urgent = AddSchedulerWithHighestPriority(lt.Lifetime, manager, "Urgent");
    }

    /// <summary>
    /// The moniker names both the scheduler and its async lifetime; the constructor never passes a
    /// brackets factory, so it stays null.
    /// </summary>
    private static ITaskScheduler AddSchedulerWithHighestPriority(
        Lifetime lifetime, ITaskSchedulerManager manager, string moniker,
        [CanBeNull] Func<IDisposable> taskBracketsFactory = null) =>
        manager.CreateTaskScheduler(new AsyncLifetime(lifetime, moniker), taskBracketsFactory, moniker);
}
