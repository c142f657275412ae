/*
 * Supplies the display key for return-value entries. IsApplicable accepts only
 * ReturnValueManager.ReturnValueReference instances, and PresentKey shows the called function's
 * presentation, falling back to the reference's default name.
 */
using System.Threading;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.Values.Render.KeyPresenters;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.Win32.Values;

namespace Mono.Debugging.Win32.Steppers.Impl
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class ReturnValueKeyPresenter :
    IValueKeyPresenter<ICorValue>
  {
    public IValueKeyPresentation PresentKey(
      IValueReference<ICorValue> valueReference,
      IPresentationOptions options,
      CancellationToken token)
    {
      // The cast depends on IsApplicable having accepted the reference; any other reference type
      // throws InvalidCastException.
      var returnValueReference = (ReturnValueManager.ReturnValueReference)
        valueReference;

      // The key is read-only and carries no type or value, only the name and the origin kind.
      return new
        ValueKeyPresentation(
          returnValueReference.TryGetFunctionPresentation(token) ??
          returnValueReference.DefaultName,
          valueReference.OriginKind,
          ValueFlags.ReadOnly,
          (IMetadataTypeLite)null,
          value: null);
    }

    public int Priority => 10;

    public bool IsApplicable(
      IValueReference<ICorValue> reference,
      IPresentationOptions options)
    {
      return reference is ReturnValueManager.ReturnValueReference;
    }
  }
}
