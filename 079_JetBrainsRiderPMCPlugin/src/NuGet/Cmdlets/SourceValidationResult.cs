using JetBrains.Rider.PMC.Plugin.NuGet.Exceptions;

namespace JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets;

/// <summary>
/// What the check of a cmdlet's -Source found: no source given, a valid one (a feed's id, a path or
/// an address), a local path that does not exist, or an address of a kind that is not supported.
/// </summary>
public sealed class SourceValidationResult
{
    private SourceValidationResult(SourceValidity validity, string source)
    {
        Validity = validity;
        Source = source;
    }

    public SourceValidity Validity { get; }
    public string Source { get; }

    public static SourceValidationResult None { get; } = new(SourceValidity.None, null);
    public static SourceValidationResult Valid(string source) => new(SourceValidity.Valid, source);
    public static SourceValidationResult UnknownSource(string source) => new(SourceValidity.UnknownSource, source);
    public static SourceValidationResult UnknownSourceType(string source) => new(SourceValidity.UnknownSourceType, source);

    /// <summary>Throws for a source that does not exist or is of an unsupported kind.</summary>
    public static void ThrowIfInvalid(SourceValidationResult result)
    {
        switch (result.Validity)
        {
            case SourceValidity.UnknownSource:
                throw new PackageSourceException($"Source '{result.Source}' not found. Please provide an HTTP or local source.");
            case SourceValidity.UnknownSourceType:
                throw new PackageSourceException($"Unsupported type of source '{result.Source}'. Please provide an HTTP or local source.");
        }
    }
}
