// Stand-in for the vendor platform's typing handlers of the backend's editors (the typing assistance of each language is the editor engine's, not here: no handler is registered).
using System.Collections.Generic;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.TypingAssist
{
  [SolutionComponent]
  public class RiderTextControlTypingHandlers
  {
    /// <summary>The editors whose typing sessions the backend follows.</summary>
    public ICollection<TextControlId> EditorsWithSessions { get; } = new HashSet<TextControlId>();
  }
}
