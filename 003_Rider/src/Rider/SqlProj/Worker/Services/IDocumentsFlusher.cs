using JetBrains.Lifetimes;

namespace Rider.Sqlproj.Worker.Services;

/// <summary>
/// Implementations are registered as a single shared instance.
/// </summary>
public interface IDocumentsFlusher
{
  /// <summary>
  /// Flushes all the documents in the project.
  /// </summary>
  Task FlushAllDocuments(Lifetime lifetime);
}
