namespace JetBrains.dotCover.Model.Interface.Presentation;

/// <summary>
/// Persisted by name through ToolWindowActivationModeSerializer. Unknown text falls back to
/// AfterFirstRun.
/// </summary>
public enum ToolWindowActivationMode
{
    /// <summary>
    /// Never activate existing tool window
    /// </summary>
    Never, 
    
    /// <summary>
    /// Activate existing tool window if there is any coverage data
    /// </summary>
    AfterFirstRun,
    
    /// <summary>
    /// Activate existing tool window every time when coverage data is refreshed
    /// </summary>
    AfterEachRun,
}
