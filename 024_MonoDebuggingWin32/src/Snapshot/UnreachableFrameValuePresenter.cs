/*
 * Presenter registered for the Cor debugger session that handles only UnreachableFrameValueRole.
 * For such a role it ignores type, options and token, and returns an unreachable-error
 * presentation carrying the snapshot not-available message.
 */
using System.Threading;
using JetBrains.Annotations;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.Values.Render.ValuePresenters;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.Resources;

namespace Mono.Debugging.Win32.Snapshot
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class UnreachableFrameValuePresenter : IValuePresenter<ICorValue>
  {
    public IValuePresentation PresentValue(IValueRole valueRole, [CanBeNull] IMetadataTypeLite instanceType,
      IPresentationOptions options, IUserDataHolder dataHolder, CancellationToken token)
    {
      return SimplePresentation.CreateUnreachableError(Strings.SnapshotVariable_NotAvailableMessage);
    }

    public int Priority => 0;

    public bool IsApplicable(IValueRole role, IMetadataTypeLite instanceType, IPresentationOptions options, IUserDataHolder dataHolder)
    {
      // The role type alone decides applicability; instanceType, options and dataHolder are not
      // consulted.
      return role is UnreachableFrameValueRole;
    }
  }
}
