/*
 * Names return values in the variables view as "<function presentation> returned". It falls back
 * to the reference's default name when no function presentation is available. IsApplicable limits
 * it to ReturnValueManager.ReturnValueReference.
 */
using JetBrains.Debugger.CorApi.ComInterop;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.Values.Render.KeyPresenters;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.Values.Render;
using System.Threading;

namespace Mono.Debugging.Win32.Steppers.Impl
{
	[DebuggerSessionComponent(typeof(CorDebuggerType))]
	public class ReturnValueKeyPresenter : IValueKeyPresenter<ICorValue>
	{
		public IValueKeyPresentation PresentKey(IValueReference<ICorValue> valueReference, IPresentationOptions options, CancellationToken token)
		{
			// The cast depends on IsApplicable having accepted the reference; any other reference
			// type would throw here.
			var reference = (ReturnValueManager.ReturnValueReference) valueReference;
			var funcPresentstion = reference.TryGetFunctionPresentation(token);
			// For example, a presentation of "Foo()" yields the key "Foo() returned".
			if (funcPresentstion != null)
				return new ValueKeyPresentation(funcPresentstion + " returned", reference.OriginKind, ValueFlags.None, null, null);
			return new ValueKeyPresentation(reference.DefaultName + " returned", reference.OriginKind, ValueFlags.None, null, null);
		}

		public int Priority => 10;

		public bool IsApplicable(IValueReference<ICorValue> reference, IPresentationOptions options) => reference is ReturnValueManager.ReturnValueReference;
	}
}
