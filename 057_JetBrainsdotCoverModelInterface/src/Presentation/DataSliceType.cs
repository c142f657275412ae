namespace JetBrains.dotCover.Model.Interface.Presentation;

/// <summary>
/// Defines options for filtering coverage data in the presentation layer.
/// </summary>
public enum DataSliceType
{
    /// <summary>
    /// Names are persisted by DataSliceTypeSerializer, so renaming one loses stored choices.
    /// </summary>
    AllTests, 
    AllTestsInActiveSession, 
    SelectedTestsInActiveSession,
    ContinuousTestingSession
}
