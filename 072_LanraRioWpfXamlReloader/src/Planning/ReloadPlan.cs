using LanraRio.Wpf.XamlReloader.Execution.Actions;

namespace LanraRio.Wpf.XamlReloader.Planning;

/// <summary>
/// The actions of one reload, in the order they are executed.
/// </summary>
internal record ReloadPlan(IReloadAction[] Actions);
