// Stand-in for the vendor platform's IInteractionContextCreator: makes the interaction context of
// an environment from its id.
using JetBrains.Util;

namespace JetBrains.Application.Interaction
{
  public interface IInteractionContextCreator
  {
    IInteractionContext Create(string id);
  }
}
