/*
 * Role factory for unreachable frames that gives every value reference an
 * UnreachableFrameValueRole. That role carries the reified type fixed at construction, and any
 * per-value type is ignored. Object roles and validity checks throw NotSupportedException.
 */
using System;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.TypeSystem;

namespace Mono.Debugging.Win32.Snapshot
{
  public class UnreachableFrameValueRoleFactory : IValueRoleFactory<ICorValue>
  {
    private IReifiedType myReifiedType;

    public UnreachableFrameValueRoleFactory(IReifiedType reifiedType)
    {
      myReifiedType = reifiedType;
    }

    public IValueRole GetPrimaryRole(IValueReference<ICorValue> value, IValueFetchOptions options)
    {
      // The stored type is used for every reference, whatever value it points to.
      return new UnreachableFrameValueRole(value, options, myReifiedType);
    }

    public IObjectValueRole<ICorValue> CreateObjectRole(IValueReference<ICorValue> reference, IReifiedType<ICorValue> type, IValueFetchOptions creationOptions, bool boxing)
    {
      throw new NotSupportedException();
    }

    public bool IsValid(ICorValue value)
    {
      throw new NotSupportedException();
    }
  }
}
