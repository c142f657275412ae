/*
 * Plain holder of a value reference, its fetch options and reified type for a value from an
 * unreachable frame; it offers no way to read the value. UnreachableFrameValueRoleFactory creates
 * it, and UnreachableFrameValuePresenter recognizes it by type to show the not-available message.
 */
using System;
using JetBrains.Util;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Win32.Snapshot;

namespace Mono.Debugging.Win32.Snapshot
{
  public class UnreachableFrameValueRole : IValueRole<ICorValue>
  {
    public UnreachableFrameValueRole(
      IValueReference<ICorValue> valueReference,
      IValueFetchOptions creationOptions,
      global::TypeSystem.IReifiedType reifiedType)
    {
      ReifiedType = reifiedType;
      ValueReference = valueReference;
      CreationOptions = creationOptions;
    }

    public global::TypeSystem.IReifiedType ReifiedType { get; }
    public IValueReference<ICorValue> ValueReference { get; }
    [Obsolete("Please pass IValueFetchOptions to the method explicitly. Using CreationOptions may break NSE scenarios.")]
    public IValueFetchOptions CreationOptions { get; }
  }
}
