/*
 * Builds table views of collections in the debugged process. GetElementType finds the element type
 * by checking for a debugger type proxy first, then a generic IEnumerable base, then an array, and
 * falls back to object. GetMembersForTablePresentation picks the element members that become
 * columns. GetOneDimensionCollectionColumnNameType turns them into headers, and
 * GetOneDimensionCollectionCellValues turns each element into one cell per member, matched through
 * CollectValueReferences. ApplyFilterToEnumerable compiles a filter lambda in the debuggee and
 * calls Enumerable.Where on the collection. If that fails, it loads Linq and tries once more.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Mono.Debugging.Backend.Values.Render.ChildrenRenderers.ChildrenRenderingUtil;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.MetadataLite.API.Formatting;
using Mono.Debugging.MetadataLite.JetMetadataLite;
using Mono.Debugging.Client;
using Mono.Debugging.TypeSystem;
using Mono.Debugging.TypeSystem.KnownTypes;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains.Util.Special;

namespace Mono.Debugging.Backend.Values.Render.TablePresenters
{
    public static class TablePresentersUtils
    {
        /// <summary>
        /// Only logs and never throws: an open generic definition here is reported as an error, and
        /// any exception raised by the check itself is logged too. Callers run it through With as a
        /// side check on types they go on to return or compare.
        /// </summary>
        public static void CheckTypeIsSubstituted(IMetadataTypeLite typeLite)
        {
            var logger = Logger.GetLogger("TablePresentersUtils.LogError");
            try
            {
                // Non-generic types and constructed generics such as List<int> pass silently, so
                // only a generic definition such as List<T> reaches the error.
                if (!typeLite.IsGenericType || typeLite.IsConstructedGenericType)
                    return;
                logger.Error("Error. Type should be substituted"); //we need to substitute generic types in debugged runtime. See other supported runtimes for examples.
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Exception on func execution");
            }
        }

        /// <summary>
        /// Overload for callers that need only the type and not the two flags the longer overload
        /// reports.
        /// </summary>
        public static IMetadataTypeLite GetElementType<TValue>(IStackFrame stackFrame, IValueRole<TValue> valueRole) where TValue : class
        {
            bool onlyNonGenericEnumerableImplemented;
            bool typeProxyUsed;
            return GetElementType(stackFrame, valueRole, out onlyNonGenericEnumerableImplemented, out typeProxyUsed);
        }

        /// <summary>
        /// The flags say where the type came from: typeProxyUsed when a debugger type proxy
        /// supplied it, onlyNonGenericEnumerableImplemented when the type had no generic
        /// IEnumerable and no array shape, so object was returned.
        /// </summary>
        public static IMetadataTypeLite GetElementType<TValue>(IStackFrame stackFrame, IValueRole<TValue> valueRole, out bool onlyNonGenericEnumerableImplemented, out bool typeProxyUsed) where TValue : class
        {
            onlyNonGenericEnumerableImplemented = false;
            typeProxyUsed = false;
            // The proxy lookup runs inside CatchAsAlgorithmError, so a failure there, including
            // the ambiguous-property exception from GetTypeProxyElement, is reported through this
            // logger instead of surfacing here.
            var typeProxy = Logger.GetLogger("TablePresentersUtils.GetElementType").CatchAsAlgorithmError(() => GetTypeProxyElement(stackFrame, valueRole));
            if (typeProxy != null)
            {
                typeProxyUsed = true;
                return typeProxy.With(CheckTypeIsSubstituted);
            }
            // No proxy: the element type comes from the collection's own reified type.
            var collectionType = valueRole.ReifiedType.MetadataType;
            return GetEnumerableElementType<TValue>(stackFrame, collectionType, out onlyNonGenericEnumerableImplemented);
        }

        /// <summary>
        /// The first IEnumerable`1 found among all bases and interfaces gives the element type; for
        /// a List&lt;int&gt; that is int. A string would likewise give char.
        /// </summary>
        private static IMetadataTypeLite GetEnumerableElementType<TValue>(IStackFrame stackFrame, IMetadataTypeLite type, out bool onlyNonGenericEnumerableImplemented) where TValue : class
        {
            onlyNonGenericEnumerableImplemented = false;
            var genericEnumerableBase = type.GetBaseTypesAndInterfacesRecursively().FirstOrDefault(t => t.Is("System.Collections.Generic.IEnumerable`1"));
            if (genericEnumerableBase != null)
                return genericEnumerableBase.GenericArguments[0].With(CheckTypeIsSubstituted);
            // Arrays are checked only after the generic interface search finds nothing.
            if (type.IsArray)
                return type.ElementType.With(CheckTypeIsSubstituted);
            // Only the non-generic IEnumerable remains, so elements are typed as object of the
            // frame's app domain; the flag tells ApplyFilterToEnumerable2 to insert a Cast first.
            onlyNonGenericEnumerableImplemented = true;
            // Assumes the session's type universe is a TypeUniverseBase of the same TValue;
            // otherwise this cast throws.
            return ((TypeUniverseBase<TValue>)stackFrame.DebuggerSession.TypeUniverse).KnownTypes.ForDomain(stackFrame.GetAppDomainId()).Object.ReifiedType.MetadataType;
        }

        [CanBeNull]
        public static IMetadataTypeLite GetTypeProxyElement<TValue>(IStackFrame stackFrame, IValueRole<TValue> collection) where TValue : class
        {
            var typeProxy = collection.ReifiedType.MetadataType.GetProxyType(stackFrame, Logger.GetLogger("TablePresentationUtils"), true);
            if (typeProxy == null)
                return null;

            // A property marked DebuggerBrowsable(RootHidden) wins outright, because its contents
            // are what the proxy shows in place of the collection.
            var property = typeProxy.GetProperties().FirstOrDefault(x => CustomAttributeInfo.GetKnownAttributes(x).OfType<DebuggerBrowsableAttribute>().FirstOrDefault()?.State == DebuggerBrowsableState.RootHidden);

            if (property == null)
            {
                // Without such a marker there must be exactly one property that is an array or
                // implements System.Collections.IEnumerable. None, or two or more, throws, since
                // the choice would be a guess.
                var possibleProperties = typeProxy.GetProperties().Where(x => x.Type.IsArray || x.Type.GetBaseTypesAndInterfacesRecursively().Any(t => t.Is("System.Collections.IEnumerable"))).ToArray();
                if (possibleProperties.Length != 1)
                    throw new InvalidOperationException("We can't find a property in the proxy to list its content");
                property = possibleProperties.First();
            }

            // The substituted type is used so that generic arguments of the proxy are already
            // filled in for this collection.
            var proxyTypeAsArray = property.SubstitutedType;
            if (!proxyTypeAsArray.IsArray)
            {
                bool onlyNonGenericEnumerableImplemented;
                // A non-array property goes through the same IEnumerable rules, so it may also end
                // up as object.
                return GetEnumerableElementType<TValue>(stackFrame, proxyTypeAsArray, out onlyNonGenericEnumerableImplemented);
            }
            return proxyTypeAsArray.ElementType;
        }

        public static string GetCollectionElementTypeFullName<TValue>(IStackFrame stackFrame, IValueRole<TValue> valueRole) where TValue : class
        {
            // Element type names are fully qualified unless the element is shown as is, and
            // aliases apply. A primitive thus prints as int, while a class prints with its
            // namespace, e.g. MyNs.Person.
            var collectionElementType = GetElementType(stackFrame, valueRole);
            return collectionElementType.FormatCSharp(new TypeFormattingOptions { FullyQualifiedNames = !ShowRowValueAsIs(collectionElementType), UseTypeAliases = true });
        }

        public static string GetCollectionElementTypeFullName(IMetadataTypeLite collectionElementType)
        {
            // Same formatting as the overload above, for a type already resolved.
            return collectionElementType.FormatCSharp(new TypeFormattingOptions { FullyQualifiedNames = !ShowRowValueAsIs(collectionElementType), UseTypeAliases = true });
        }

        public static IObjectValueRole<TValue> ApplyFilterToEnumerable<TValue>(IStackFrame stackFrame, IValueRole<TValue> valueRole, string filterExpression, IPresentationOptions options) where TValue : class
        {
            // Only one retry: any exception from the first attempt triggers LoadLinq in the
            // debuggee, and an exception from the second attempt propagates to the caller.
            try
            {
                return ApplyFilterToEnumerable2(stackFrame, valueRole, filterExpression, options);
            }
            catch
            {
                ((IDebuggerSessionInternal<TValue>)stackFrame.DebuggerSession).DebuggingHelper.LoadLinq(stackFrame);
                return ApplyFilterToEnumerable2(stackFrame, valueRole, filterExpression, options);
            }
        }

        private static IObjectValueRole<TValue> ApplyFilterToEnumerable2<TValue>(IStackFrame stackFrame, IValueRole<TValue> valueRole, string filterExpression, IPresentationOptions options) where TValue : class
        {
            var elTypeName = GetCollectionElementTypeFullName(stackFrame, valueRole);
            // The filter text is wrapped in a delegate constructor and evaluated in the frame.
            // With element name MyNs.Person and filter "p => p.Age > 30", the debuggee evaluates
            // new System.Func<MyNs.Person, bool>(p => p.Age > 30), and value holds the resulting
            // delegate.
            TValue value = ((IValueRole<TValue>)stackFrame.EvaluateExpression("new System.Func<" + elTypeName + ", bool>(" + filterExpression + ")").GetPrimaryRole(options)).ValueReference.GetValue(options);

            var typeUniverse = (TypeUniverseBase<TValue>)stackFrame.DebuggerSession.TypeUniverse;
            var factory = typeUniverse.ValueServices.RoleFactory;
            var linqEnumerable = typeUniverse.KnownTypes.ForDomain(stackFrame.GetAppDomainId()).Enumerable;
            var collectionElementType = GetElementType(stackFrame, valueRole, out var onlyNonGenericEnumerableImplemented, out var typeProxyUsed);
            var collection = valueRole.ValueReference.GetValue(options);
            // Enumerable.Where needs an IEnumerable<T>, so a collection that only implements the
            // non-generic IEnumerable first goes through Cast<object>. That matches the object
            // element type GetElementType returned in that case.
            if (onlyNonGenericEnumerableImplemented)
            {
                var objectType = typeUniverse.KnownTypes.ForDomain(stackFrame.GetAppDomainId()).Object.ReifiedType.MetadataType;
                collection = linqEnumerable.Cast(collection).MakeGeneric(objectType).Call(stackFrame, options);
            }
            // Where is instantiated with the same element type used to build the delegate, so both
            // generic arguments agree.
            var result = linqEnumerable.Where(collection, value).MakeGeneric(collectionElementType).Call(stackFrame, options);

            // The result is wrapped as a plain reference; if its primary role is not an object
            // role, the as cast gives null.
            return factory.GetPrimaryRole(new SimpleValueReference<TValue>(result, stackFrame, factory), options) as IObjectValueRole<TValue>;
        }

        public static IEnumerable<IValue> GetOneDimensionCollectionCellValues<TValue>(IValue value, IMetadataTypeLite collectionElementType, IStackFrame stackFrame, IPresentationOptions options, CancellationToken token, IValueServicesFacade<TValue> facade, ILogger logger) where TValue : class
        {
            // Primitives, strings, arrays and similar element types fill a single cell with the
            // whole value, matching the single column from
            // GetOneDimensionCollectionColumnNameType.
            if (ShowRowValueAsIs(collectionElementType))
            {
                return new[] { value };
            }
            // Same member query and arguments as the column builder, so cells come out in column
            // order.
            var shownInTableMembers = GetMembersForTablePresentation(collectionElementType, stackFrame, options, token, logger, out _).ToArray();
            if (!shownInTableMembers.Any())
            {
                return new[] { value };
            }
            switch (value)
            {
                // A value without a reference matches none of the cases that follow except the
                // default, and so throws NotSupportedException.
                case IValue<TValue> rs when rs.ValueReference != null:
                {
                    var valueReference = rs.ValueReference;
                    var objectValueRole = valueReference.AsObjectSafe(options);
                    if (objectValueRole == null && valueReference.IsNull(options))
                    {
                        //null object is still might be listed in the table, for example user (via debugger capabilities) might want to see all properties and fields assigned on this null object.
                        //Just show null stubs in this case
                        return shownInTableMembers.Select(x =>
                        {
                            // Fields give their declared type and properties their substituted
                            // type, the same sources the column headers use.
                            IMetadataTypeLite type;
                            switch (x)
                            {
                                case IMetadataFieldLite lite:
                                    type = lite.Type;
                                    break;
                                case IMetadataPropertyLite substitutedType:
                                    type = substitutedType.SubstitutedType;
                                    break;
                                default:
                                    throw new InvalidOperationException();
                            }
                            return new NullRowStubValue(type);
                        }).ToArray();
                    }

                    // Maps the member list to references on this object, then to values through
                    // the facade.
                    return CollectValueReferences(objectValueRole, shownInTableMembers).ToValues(facade);
                }
                case IExceptionStubValue exceptionStubValue:
                    // An element whose evaluation failed repeats the same exception stub in every
                    // column of its row.
                    return shownInTableMembers.Select(x => exceptionStubValue).ToArray();
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Gathers instance fields and properties over the whole base chain, then resolves each
        /// member in order. An exact match needs the same name and an equal declaring type. Failing
        /// that, the match falls back to the same name and the same metadata token. A member with
        /// neither throws. Members that are neither fields nor properties are skipped, so the
        /// result may be shorter than the input.
        /// </summary>
        public static IEnumerable<IValueReference<TValue>> CollectValueReferences<TValue>(IObjectValueRole<TValue> objectValueRole, IEnumerable<IMetadataTypeMemberLite> shownInTableMembers) where TValue : class
        {
            var fieldReferences = GetAllFields(objectValueRole).ToArray();
            var propertyReferences = GetAllProperties(objectValueRole).ToArray();
            var results = new List<IValueReference<TValue>>();

            foreach (var member in shownInTableMembers)
            {
                if (member is IMetadataFieldLite memberLite)
                {
                    var memberLiteDeclaringTypeChain = memberLite.DeclaringType.With(CheckTypeIsSubstituted);

                    IFieldValueReference<TValue> fieldReferenceToken = null;
                    IValueReference<TValue> fieldReferenceDeclaringType = null;

                    foreach (var fieldReference in fieldReferences)
                    {
                        // Names are compared first; a hidden field such as Derived.x and Base.x
                        // shares the name, so the declaring-type check below tells them apart.
                        if (memberLite.Name != fieldReference.Field.Name)
                            continue;
                        if (fieldReference.Field.DeclaringType.With(CheckTypeIsSubstituted).Equals(memberLiteDeclaringTypeChain))
                        {
                            fieldReferenceToken = (IFieldValueReference<TValue>)fieldReference;
                            break;
                        }
                        // When several references match by token, the last in scan order is kept.
                        // The scan goes from the most derived type toward the base.
                        if (fieldReference.Field.MetadataToken == memberLite.MetadataToken)
                        {
                            fieldReferenceDeclaringType = (IFieldValueReference<TValue>)fieldReference;
                        }
                    }

                    IValueReference<TValue> exactFieldReference = fieldReferenceToken;
                    var fallbackFieldReference = fieldReferenceDeclaringType;
                    var fieldRef = exactFieldReference ?? fallbackFieldReference;
                    if (fieldRef == null)
                    {
                        throw new InvalidOperationException(
                            $"Can't find a \"{memberLite.Name}\" field on {objectValueRole.Type}");
                    }

                    results.Add(fieldRef);
                    continue;
                }

                if (!(member is IMetadataPropertyLite propertyLiteOriginRaw))
                    continue;
                //we want to resolve virtual property data only for properties. Not for fields
                var propertyLiteOrigin = Assertion.NotNull(propertyLiteOriginRaw.Getter, "We wouldn't show the property with no getter").IsVirtual ? MethodResolutionUtil.LookupVirtualPropertyLite(propertyLiteOriginRaw, objectValueRole.Type) : propertyLiteOriginRaw;
                var propertyLiteDeclaringTypeChain = propertyLiteOrigin.DeclaringType.With(CheckTypeIsSubstituted);

                IValueReference<TValue> propertyReferenceToken = null;
                IValueReference<TValue> propertyReferenceDeclaringType = null;

                foreach (var propertyReference in propertyReferences)
                {
                    // References whose property has no getter are skipped, as they cannot be read
                    // into a cell.
                    if (propertyLiteOrigin.Name != propertyReference.Property.Name || propertyReference.Property.Getter == null)
                        continue;

                    if (propertyReference.Property.DeclaringType.With(CheckTypeIsSubstituted).Equals(propertyLiteDeclaringTypeChain))
                    {
                        propertyReferenceToken = (IValueReference<TValue>)propertyReference;
                        break;
                    }
                    if (propertyReference.Property.MetadataToken == propertyLiteOrigin.MetadataToken)
                    {
                        propertyReferenceDeclaringType = (IValueReference<TValue>)propertyReference;
                    }
                }

                IValueReference<TValue> valueRef = propertyReferenceToken ?? propertyReferenceDeclaringType;
                if (valueRef == null)
                {
                    throw new InvalidOperationException($"We were unable to find \"{propertyLiteOrigin}\" property on {objectValueRole.Type} type");
                }

                results.Add(valueRef);
            }
            return results;
        }

        /// <summary>
        /// Lists the most derived type's properties first, then each base in turn, until Base
        /// returns null.
        /// </summary>
        private static IEnumerable<IPropertyValueReference> GetAllProperties(IObjectValueRole objectValueRole)
        {
            var result = new List<IPropertyValueReference>();
            while (objectValueRole != null)
            {
                result.AddRange(objectValueRole.GetInstancePropertyReferences());
                objectValueRole = objectValueRole.Base;
            }

            return result;
        }

        /// <summary>
        /// Same walk as GetAllProperties, for instance fields; this order decides which token match
        /// CollectValueReferences keeps.
        /// </summary>
        private static IEnumerable<IFieldValueReference> GetAllFields(IObjectValueRole objectValueRole)
        {
            var result = new List<IFieldValueReference>();
            while (objectValueRole != null)
            {
                result.AddRange(objectValueRole.GetInstanceFieldReferences());
                objectValueRole = objectValueRole.Base;
            }

            return result;
        }

        public static IEnumerable<ColumnNameType> GetOneDimensionCollectionColumnNameType(IMetadataTypeLite collectionElementType, IStackFrame stackFrame, IPresentationOptions options, CancellationToken token, ILogger logger)
        {
            if (ShowRowValueAsIs(collectionElementType))
            {
                // A single column with an empty name whose type is the element type; it pairs with
                // the single cell from GetOneDimensionCollectionCellValues.
                return new[] { new ColumnNameType(string.Empty, GetCollectionElementTypeFullName(collectionElementType)) };
            }
            var members = GetMembersForTablePresentation(collectionElementType, stackFrame, options, token, logger, out var membersThatHideInfo).ToArray();
            if (!members.Any())
            {
                return new[] { new ColumnNameType(string.Empty, GetCollectionElementTypeFullName(collectionElementType)) };
            }

            // Column types use aliases but not fully qualified names, unlike the single-column
            // header above.
            string FormatTypeName(IMetadataTypeLite typeLite) => typeLite.FormatCSharp(new TypeFormattingOptions { UseTypeAliases = true });

            // One column per member, in member order, which is the order cells are produced in.
            return members.Select<IMetadataTypeMemberLite, ColumnNameType>(x =>
            {
                switch (x)
                {
                    case IMetadataFieldLite memberLite:
                        return new ColumnNameType(GetColumnName(memberLite), FormatTypeName((memberLite.Type).With(CheckTypeIsSubstituted)));
                    case IMetadataPropertyLite lite:
                        return new ColumnNameType(GetColumnName(lite), FormatTypeName((lite.SubstitutedType).With(CheckTypeIsSubstituted)));
                    default:
                        throw new InvalidOperationException();
                }
            }).ToArray();

            //only members having the same name in the same collection element type could be presented in ambiguous form like "aaa (GrandParent)" or "aaa (Parent)".
            //Inheritance chain can differ. In some cases inheritance chain could have a length that is greater then 2: Parent has parent GrandParent2 has parent GrandParent.
            //In this case we still could distinguish them in a meaningful way:  "aaa (GrandParent2)" or "aaa (Parent)". We can't predict collection element type, so we should always use fully qualified names in this case 
            string GetColumnName(IMetadataTypeMemberLite lite)
            {
                // Only members listed as hidden ones get a qualified name. For example, field aaa
                // on Parent that hides aaa on GrandParent becomes "aaa (Parent)", while other
                // members keep their bare name.
                foreach (var typeMember in membersThatHideInfo)
                {
                    if (Equals(typeMember.Item1, lite))
                    {
                        return $"{lite.Name} ({lite.DeclaringType.FormatCSharp(options)})";
                    }
                }

                return lite.Name;
            }
        }

        private static bool ShowRowValueAsIs(IMetadataTypeLite collectionElementType)
        {
            // These element types are shown as one value per row and never split into member
            // columns.
            return collectionElementType.IsPrimitive() || collectionElementType.IsDecimal() || collectionElementType.IsNullable() || collectionElementType.IsString() || collectionElementType.IsDateTime() || collectionElementType.IsTimeSpan() || collectionElementType.IsArray;
        }

        public static IEnumerable<IMetadataTypeMemberLite> GetMembersForTablePresentation(IMetadataTypeLite elementType, IStackFrame stackFrame, IPresentationOptions options, CancellationToken token, ILogger logger, out IReadOnlyList<(IMetadataTypeMemberLite Member, IMetadataTypeLite DeclaringType)> membersThatHideInfo)
        {
            // Static members are turned off, so every column is an instance member;
            // CollectValueReferences looks up only instance fields and properties.
            options = options.WithOverridden(x => x.StaticMembers = false);
            //we could not alter elementType here via GetTypeProxy. We would have different problems with properties of member objects of the collection
            var type = elementType;
            return DataTableChildrenPresentationUtils.EnumerateMembersForDataTable(type, options, token, out membersThatHideInfo);
        }
    }
}
