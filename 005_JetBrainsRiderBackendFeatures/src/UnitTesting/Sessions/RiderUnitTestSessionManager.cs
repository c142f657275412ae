/*
 * Opens a unit test session through the base manager. When a focus element is given, it also
 * selects that element's first node in the session's tree and queues a sync of the tree host.
 */
using System.Linq;
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.UnitTestFramework;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.UI.Session;

namespace JetBrains.Rider.Backend.Features.UnitTesting.Sessions
{
  [SolutionComponent]
  public class RiderUnitTestSessionManager : UnitTestSessionManager
  {
    [NotNull]
    private readonly RiderUnitTestSessionConductor myConductor;


    public RiderUnitTestSessionManager([NotNull] IUnitTestSessionRepository repository,
      [NotNull] IUnitTestSessionConductor conductor) : base(repository, conductor)
    {
      // The cast throws if the injected conductor is not a RiderUnitTestSessionConductor.
      myConductor = (RiderUnitTestSessionConductor) conductor;
    }

    public override void OpenSession(IUnitTestSession session, bool activate,
      IUnitTestElement focusElement = null)
    {
      base.OpenSession(session, activate, focusElement);

      if (focusElement == null)
        return;

      // Sessions without a Rider descriptor get only the base behaviour.
      if (myConductor.GetSession(session) is not RiderUnitTestSessionDescriptor descriptor)
        return;

      var node = descriptor.TreeModel.GetNodes(focusElement).FirstOrDefault();
      if (node == null)
        return;

      descriptor.SelectedNode.Value = node;
      descriptor.TreeHost.QueueSyncAll();
    }
  }
}
