namespace JetBrains.Rider.PMC.Plugin.NuGet;

/// <summary>
/// Unknown comes first, so a default-initialized value reads as Unknown.
/// </summary>
public enum LoadingStatus
{
    /// <summary>
    /// The loading status has not yet been set
    /// </summary>
    Unknown,

    /// <summary>
    /// The user cancelled the load operation while it was in progress
    /// </summary>
    Cancelled,

    /// <summary>
    /// An error occurred while loading the list
    /// </summary>
    ErrorOccurred,

    /// <summary>
    /// Items are being loaded
    /// </summary>
    Loading,

    /// <summary>
    /// No items were found while performing search
    /// </summary>
    NoItemsFound,

    /// <summary>
    /// All matching items have already been loaded into the ui.
    /// That does not necessarily mean that there are no further results,
    /// Packages that do not meet the filter criteria are filtered out in the
    /// NuGet client and not by server-side filtering
    /// </summary>
    NoMoreItems,

    /// <summary>
    /// Items were loaded successfully
    /// </summary>
    Ready
}
