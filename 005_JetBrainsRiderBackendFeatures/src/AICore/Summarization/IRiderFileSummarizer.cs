using JetBrains.MelbeTra.Psi;

namespace JetBrains.Rider.Backend.Features.AICore.Summarization;

/// <summary>
/// Used for summarization of particular files.
/// </summary>
public interface IRiderFileSummarizer
{
    /// <summary>
    /// Default is the zero value, so an unset flavor means Default.
    /// </summary>
    public string GetSummary(IPsiSourceFile file, SummarizationFlavor flavor);
}

public enum SummarizationFlavor
{
    Default,
    Junie,
}
