using JetBrains.Application.changes;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Tasks;

namespace JetBrains.Rider.PMC.Plugin.Listeners;

/// <summary>
/// Tells the console's components when the solution has loaded, and before and after each change of
/// its projects; nothing fires before Setup, which the components call once they have subscribed.
/// </summary>
[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public class SolutionListener
{
    private readonly Lifetime _lifetime;
    private readonly ISolution _solution;
    private readonly ChangeManager _changeManager;
    private readonly ISolutionLoadTasksScheduler _loadTasksScheduler;

    public SolutionListener(Lifetime lifetime, ISolution solution, ChangeManager changeManager, ISolutionLoadTasksScheduler loadTasksScheduler)
    {
        _lifetime = lifetime;
        _solution = solution;
        _changeManager = changeManager;
        _loadTasksScheduler = loadTasksScheduler;
    }

    public IProperty<bool> IsSolutionLoaded { get; } = new Property<bool>("IsSolutionLoaded") { Value = false };
    public ISignal<Unit> AfterSolutionLoadSignal { get; } = new Signal<Unit>();
    public ISignal<Unit> BeforeUpdateProjectsSignal { get; } = new Signal<Unit>();
    public ISignal<Unit> AfterUpdateProjectsSignal { get; } = new Signal<Unit>();

    public void Setup()
    {
        _loadTasksScheduler.EnqueueTask(new SolutionLoadTask(GetType(), "Package manager console: solution loaded", SolutionLoadTaskKinds.Done, () =>
        {
            IsSolutionLoaded.Value = true;
            AfterSolutionLoadSignal.Fire(Unit.Instance);
        }));

        // A change of the solution's projects after loading is told before and after it is taken in.
        _changeManager.Changed.Advise(_lifetime, args =>
        {
            if (!IsSolutionLoaded.Value || args.ChangeMap.GetChange<ProjectModelChange>(_solution) == null)
                return;
            BeforeUpdateProjectsSignal.Fire(Unit.Instance);
            AfterUpdateProjectsSignal.Fire(Unit.Instance);
        });
    }
}
