/*
 * Supplies the `this` value, locals and arguments of a managed frame, hiding compiler-generated
 * helper types unless the options ask for them. Each method casts the frame's physical adapter to
 * `IFramePhysicalAdapter<TValue>`, so a frame whose adapter is not of that type throws
 * `InvalidCastException`. When the current method belongs to a generated type, or a local's type
 * is a generated closure type, its hoisted members are listed in place of the generated instance.
 * Arguments whose names match such hoisted members are left out of the argument list. The two list
 * methods are iterators, so no adapter call happens until the result is enumerated.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.Util;
using JetBrains.Util.Logging;

using MetadataLite.API;

using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Utils;

namespace Mono.Debugging.Backend.CallStacks
{
    public abstract class GenericFrameValuesProvider<TFrame, TValue> : StackFrameValuesProviderBase<TFrame, TValue> where TValue : class
    {

        protected GenericFrameValuesProvider(ILogger logger) : base(logger) { }

        /// <summary>After the native and async providers, which take the frames they know first.</summary>
        public override int Priority => 10;

        /// <summary>
        /// The test only checks the frame's runtime type and not whether it is managed, so native
        /// frames built as `StackFrame&lt;TFrame&gt;` match it too.
        /// </summary>
        public override bool IsApplicable([NotNull] IStackFrame<TFrame> frame) => frame is StackFrame<TFrame>;

        protected override IValueReference<TValue> GetThisReference([NotNull] IStackFrame<TFrame> frame, IPresentationOptions options)
        {
            var physical = (IFramePhysicalAdapter<TValue>) frame.PhysicalAdapter;
            var method = physical.Method;
            // With no method there is nothing to tell whether `this` is a generated instance, so
            // no reference is given.
            if (method == null)
                return null;
            var thisReference = physical.GetThis();
            if (!method.DeclaringType.IsGeneratedType()) return thisReference;
            if (options.ShowCompilerGeneratedMembers) return thisReference;
            if (thisReference == null) return null;
            // Inside a generated type, with compiler-generated members hidden, the hoisted `this`
            // taken from that instance is shown in place of the raw instance; a null raw `this`
            // yields null.
            return thisReference.GetHoistedThisReference<TValue>(options);
        }

        public override IEnumerable<IValueReference<TValue>> GetLocalVariablesReferences([NotNull] IStackFrame<TFrame> frame, [NotNull] IPresentationOptions options)
        {
            var method = frame.PhysicalAdapter.Method;
            var physicalAdapter = (IFramePhysicalAdapter<TValue>) frame.PhysicalAdapter;
            var variables = physicalAdapter.GetLocalVariables();

            if (method == null)
            {
                // Execution goes on: every owner-type check below fails on a null method, so no
                // hoisted variables come from `this` and the ignore set starts out null.
                Logger.Trace()?.Log("Hoisted variables may be processed incorrectly as there is no information about a method of the current frame");
            }

            var thisReference = physicalAdapter.GetThis();

            if (method != null && method.OwnerType.IsGeneratedType() && thisReference != null)
            {
                foreach (var hoistedVariable in thisReference.GetHoistedVariables(options))
                    yield return hoistedVariable;
            }

            // The set passed to each expansion grows as the loop runs. For example, with generated
            // owner G and closure locals of types A then B, the first expansion gets {G, A} and
            // the second gets {G, A, B}.
            var typesToIgnore = method != null && method.OwnerType.IsGeneratedType() ?
                new HashSet<IMetadataTypeLite> { method.OwnerType } : null;

            foreach (var variable in variables)
            {
                if (variable.IsReferenceLocalOfGeneratedClosureType(options))
                {
                    typesToIgnore ??= new HashSet<IMetadataTypeLite>();
                    typesToIgnore.Add(variable.DeclaredType);

                    foreach (var hoistedVariable in variable.GetHoistedVariables(options, typesToIgnore))
                        yield return hoistedVariable;
                }
                else if (variable.IsGeneratedTemporaryLocal())
                {
                    // Generated temporaries are always dropped, whatever the value of
                    // `ShowCompilerGeneratedMembers`.
                    continue;
                }
                else
                {
                    yield return variable;
                }
            }

            // These are appended after every other local, so they come last in the result.
            if (options.ShowCompilerGeneratedMembers)
            {
                var compilerGeneratedVariables = physicalAdapter.GetCompilerGeneratedVariables();
                foreach (var compilerVariable in compilerGeneratedVariables)
                    yield return compilerVariable;
            }
        }

        public override IEnumerable<IValueReference<TValue>> GetArgumentReferences([NotNull] IStackFrame<TFrame> frame, [NotNull] IValueFetchOptions options)
        {
            var rawValuesAdapter = (IFramePhysicalAdapter<TValue>) frame.PhysicalAdapter;
            List<string> hoistedVariableNames = null;
            // Builds the set of hoisted names once, on the first argument checked, and caches it
            // in `hoistedVariableNames`. An empty argument list therefore never reads the locals
            // at all.
            bool CheckNameIsHoistedVariable(IValueReference argument)
            {
                if (hoistedVariableNames != null)
                    return hoistedVariableNames.Contains(argument.DefaultName);
                using (Logger.PerformanceCookie("Getting hoisted variables/argument names"))
                {
                    var locals = rawValuesAdapter.GetLocalVariables();
                    hoistedVariableNames = new List<string>();
                    foreach (var local in locals)
                    {
                        if (local.IsReferenceLocalOfGeneratedClosureType(options))
                        {
                            foreach (var hoistedMemberName in HoistedValuesExtractor.GetHoistedMemberNamesOf(local, options))
                                hoistedVariableNames.Add(hoistedMemberName);
                        }
                    }
                }

                // Matching is by `DefaultName` with a linear `Contains`. For example, with
                // arguments x and y and a closure local that holds x, only y is yielded.
                return hoistedVariableNames.Contains(argument.DefaultName);
            }

            var arguments = rawValuesAdapter.GetArguments();
            foreach (var argument in arguments)
            {
                if(CheckNameIsHoistedVariable(argument))
                    continue;
                yield return argument;
            }
        }
    }
}
