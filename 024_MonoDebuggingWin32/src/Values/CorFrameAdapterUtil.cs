using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.MetadataLite.JetMetadataLite;

namespace Mono.Debugging.Win32.Values {
    public static class CorFrameAdapterUtil {
        /// <summary>
        /// Extracts generic type substitution map from a given frame adapter to use in expression evaluation
        /// </summary>
        [NotNull]
        public static IDictionary<IMetadataTypeParameter, IMetadataType> GetFrameSubstitution([NotNull] this IFramePhysicalAdapter frameAdapter) {
            var result = new Dictionary<IMetadataTypeParameter, IMetadataType>();

            var method = frameAdapter.Method.AsJetMetadataLite()?.Method;
            // A method that isn't backed by JetMetadataLite yields an empty map instead of an
            // error.
            if (method == null)
                return result;

            // Only the declaring type's own parameters are mapped here; parameters of enclosing
            // types are left out, unlike GetFrameSubstitutionRecursive.
            ProcessType(method.DeclaringType, idx => Resolve(idx, frameAdapter), result);
            // Method parameters are added after type parameters, so on a shared key the method
            // argument wins.
            ProcessMethod(method, frameAdapter, result);
            return result;
        }

        /// <summary>
        /// We have to build a full type substitution map because this Expression Evaluator is able to properly evaluate expressions like:
        ///
        /// class Foo`1[T1] {
        ///   class Bar`1[T2] {
        ///     void Blah() {}
        ///   }
        ///
        ///   void Baz() {}
        /// }
        ///
        /// If there's some value of type Foo`1.Bar`1 — say, foo.Bar.Blah() — this Expression Evaluator is able to 
        /// evaluate expressions like `T1.AssemblyQualifiedName`, 
        /// but can fail evaluate `T2.AssemblyQualifiedName`,
        /// But if we have another value — foo.Baz() — the opposite will be the case. 
        /// </summary>
        [NotNull]
        public static IDictionary<IMetadataTypeParameter, IMetadataType> GetFrameSubstitutionRecursive([NotNull] this IFramePhysicalAdapter frameAdapter) {
            var result = new Dictionary<IMetadataTypeParameter, IMetadataType>();

            var method = frameAdapter.Method.AsJetMetadataLite()?.Method;
            if (method == null)
                return result;

            SubstituteTypeParametersRecursively(method.DeclaringType, idx => Resolve(idx, frameAdapter), result);
            ProcessMethod(method, frameAdapter, result);
            return result;
        }

        /// <summary>
        /// Recursively substitutes type parameters for this type and all it's declaring types
        /// </summary>
        public static void SubstituteTypeParametersRecursively([NotNull] this IMetadataTypeInfo typeInfo,
                                                               [NotNull] Func<int, IMetadataType> typeParameterSubstitutor, 
                                                               [NotNull] Dictionary<IMetadataTypeParameter, IMetadataType> map) {
            // Walks outward from the innermost type, so parameters of enclosing types are added
            // after the nested type's own ones.
            for (IMetadataTypeInfo current = typeInfo; current != null; current = current.DeclaringType)
                ProcessType(current, typeParameterSubstitutor, map);
        }
        
        private static void ProcessType([NotNull] IMetadataTypeInfo typeInfo,
                                        [NotNull] Func<int, IMetadataType> typeParameterSubstitutor, 
                                        [NotNull] Dictionary<IMetadataTypeParameter, IMetadataType> map) {
            var typeParameters = typeInfo.TypeParameters;
            for (int i = 0; i < typeParameters.Length; i++) {
                var typeParameter = typeParameters[i];
                // Substitution is positional: parameter i takes whatever the substitutor returns
                // for index i, which may be null; a parameter seen again overwrites its earlier
                // entry.
                map[typeParameter] = typeParameterSubstitutor(i);
            }
        }
        
        [CanBeNull]
        private static IMetadataType Resolve(int index, [NotNull] IFramePhysicalAdapter frameAdapter) {
            var typeGenericArguments = frameAdapter.TypeGenericArguments;
            // Indexes past the frame's type arguments map to null rather than throwing, so surplus
            // parameters stay present in the map with a null value.
            if (index >= typeGenericArguments.Count)
                return null;

            // Assumes every type generic argument wraps a JetMetadataTypeLite; any other
            // implementation throws InvalidCastException here.
            return ((JetMetadataTypeLite)(object)typeGenericArguments[index].MetadataType).MetadataType;
        }
        
        private static void ProcessMethod([NotNull] IMetadataMethod method,
                                          [NotNull] IFramePhysicalAdapter frameAdapter,
                                          [NotNull] Dictionary<IMetadataTypeParameter, IMetadataType> result) {
            var typeParameters = method.TypeParameters;
            // Driven by the frame's argument count, not the method's parameter count; more frame
            // arguments than method parameters throws IndexOutOfRangeException.
            for (int i = 0; i < frameAdapter.MethodGenericArguments.Count; i++) {
                var generic = frameAdapter.MethodGenericArguments[i];
                // For example, a method with parameters [TKey, TValue] and frame arguments [int,
                // string] maps TKey to int and TValue to string.
                var typeParameter = typeParameters[i];
                result[typeParameter] = ((JetMetadataTypeLite)(object)generic.MetadataType).MetadataType;
            }
        }
    }
}
