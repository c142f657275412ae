/*
 * Contract that produces a summary string for a single PSI source file.
 */
using JetBrains.MelbeTra.Psi;

namespace JetBrains.Rider.Backend.Features.AI.Chat.Summarization;

public interface IRiderFileSummarizer
{
  string GetSummary(IPsiSourceFile file);
}
