/*
 * Keeps the frontend model's PowerShell instance in step with the console settings and the
 * installed dotnet tools. The constructor binds three live settings properties to the solution
 * context. Their changes, together with the tool manager's global and local tool changes, are
 * routed into a grouping event that merges bursts arriving within 5 ms. Each grouped firing runs
 * UpdateInstance, which picks a custom instance, a validated tool instance or a no-valid-instance
 * marker. It then queues the model write onto the protocol dispatcher. An initial FireIncoming
 * gives the model a value at startup without waiting for any change.
 */
using System;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading.Tasks;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.Rd.Base;
using JetBrains.Rider.PMC.Plugin.Model.Frontend;
using JetBrains.Rider.PMC.Plugin.Options;
using JetBrains.Rider.PMC.Plugin.Protocol;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Platform.RdFramework.Impl;

namespace JetBrains.Rider.PMC.Plugin.PowerShell;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public class PowerShellInstanceSynchronizer : IStartupActivity
{
    private readonly PowerShellToolManager _toolManager;
    private readonly ShellRdDispatcher _dispatcher;
    private readonly RdFrontendBackendModel _model;

    private readonly IProperty<bool> _useCustomExecutableProperty;
    private readonly IProperty<DotNetToolScope> _toolScopeProperty;
    private readonly IProperty<string> _customExecutablePathProperty;

    public PowerShellInstanceSynchronizer(Lifetime lifetime, ISolution solution, PowerShellToolManager toolManager,
        ISettingsStore settingsStore, ShellRdDispatcher dispatcher)
    {
        _toolManager = toolManager;
        _dispatcher = dispatcher;
        _model = solution.GetProtocolSolution().GetRdFrontendBackendModel();

        var priority = ApartmentForNotifications.Primary(solution.Locks);
        // The binding is live for the component's lifetime, so later edits to PMCOptions raise
        // Change on the properties created below.
        var contextBinding = settingsStore.BindToContextLive(lifetime,
            ContextRange.Smart(solution.ToDataContext()));

        _useCustomExecutableProperty = contextBinding.GetValueProperty2(lifetime,
            (PMCOptions o) => o.UseCustomExecutable, priority);
        _toolScopeProperty =
            contextBinding.GetValueProperty2(lifetime, (PMCOptions o) => o.ToolScope, priority);
        _customExecutablePathProperty = contextBinding.GetValueProperty2(lifetime,
            (PMCOptions o) => o.CustomExecutablePath, priority);

        // Collapses signals that arrive close together into one outgoing firing, so switching
        // several settings at once triggers a single UpdateInstance.
        var groupingEvent = new FreeThreadedGroupingEvent(lifetime, solution.Locks.Tasks,
            GroupingEventProlongation.ToLast, TimeSpan.FromMilliseconds(5));

        // Listen for settings and installed tools update, throtling requests in short amounts of time
        _useCustomExecutableProperty.Change.FlowInto(lifetime, groupingEvent.Incoming);
        _toolScopeProperty.Change.FlowInto(lifetime, groupingEvent.Incoming);
        _customExecutablePathProperty.Change.FlowInto(lifetime, groupingEvent.Incoming);
        toolManager.GlobalTool.Change.FlowInto(lifetime, groupingEvent.Incoming);
        toolManager.LocalTool.Change.FlowInto(lifetime, groupingEvent.Incoming);

        groupingEvent.Outgoing.Advise(lifetime, UpdateInstance);
        // Fire once up front so the model receives an instance even if no setting or tool ever
        // changes.
        groupingEvent.FireIncoming();
    }

    private void UpdateInstance()
    {
        var useCustomExecutable = _useCustomExecutableProperty.GetValue((PMCOptions o) => o.UseCustomExecutable);
        var toolScope = _toolScopeProperty.GetValue((PMCOptions o) => o.ToolScope);
        var customExecutablePath = _customExecutablePathProperty.GetValue((PMCOptions o) => o.CustomExecutablePath);

        // Kept when the selected tool is missing, outdated or not restored.
        PSInstance psInstance = new PSNoValidInstance();
        if (useCustomExecutable)
        {
            // The custom path wins over any installed tool and is not validated here.
            psInstance = new PSCustomInstance(customExecutablePath);
        }
        else
        {
            var tool = _toolManager.GetSelectedToolInstance(toolScope);
            if (_toolManager.ValidateToolSelection(toolScope, tool).IsValid)
            {
                // The tool cannot be null here, because ValidateToolSelection returns
                // Invalid(Install) for a null tool, so the ?. never produces null in this branch.
                psInstance = tool?.ToRd();
            }
        }

        // The instance is computed on the grouping event's thread, and only the model write is
        // handed to the dispatcher; the closure captures the already chosen value.
        _dispatcher.Queue(() =>
        {
            _model.PowerShellInstance.SetValue(psInstance);
        });
    }
}
