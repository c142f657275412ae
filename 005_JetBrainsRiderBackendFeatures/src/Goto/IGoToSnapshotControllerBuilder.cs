/*
 * Creates a go-to-by-name controller whose life is bound to the given lifetime.
 */
using JetBrains.Application.UI.Controls.GotoByName;
using JetBrains.Lifetimes;

namespace JetBrains.Rider.Backend.Features.Goto;

public interface IGoToSnapshotControllerBuilder
{
  GotoByNameController Create(Lifetime lifetime);
}
