/*
 * Supports table views of collections in the debugger: it finds a collection's element type,
 * builds the table's columns and the cells of each row from that type's members, and filters a
 * collection with a user expression evaluated in the stack frame. The element type comes from the
 * collection's debugger type proxy when there is one, and otherwise from the collection's own
 * IEnumerable<T>, its array element type, or object. ShowRowValueAsIs and
 * GetMembersForTablePresentation are used by both the column and the cell builders, so each row
 * has as many cells as there are columns, in the same order. Filtering evaluates a Func<T, bool>
 * in the frame and then calls Enumerable.Where through the type universe's known types.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.MetadataLite.API.Formatting;
using Mono.Debugging.MetadataLite.JetMetadataLite;
using Mono.Debugging.Backend.Values.Render.ChildrenRenderers.ChildrenRenderingUtil;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains.Util.Special;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.TypeSystem;
using Mono.Debugging.TypeSystem.KnownTypes.Predefined;

namespace Mono.Debugging.Backend.Values.Render.TablePresenters
{
  public static class TablePresentersUtils
  {
    /// <summary>
    /// Only logs and never throws: a generic type that is not constructed (an open definition) is
    /// logged as an error, and any exception raised while inspecting the type is caught and logged
    /// as well.
    /// </summary>
    public static void CheckTypeIsSubstituted(IMetadataTypeLite typeLite)
    {
      var log = Logger.GetLogger("TablePresentersUtils.LogError");
      try
      {
        if (!typeLite.IsGenericType || typeLite.IsConstructedGenericType) 
          return;

        log.Error("Error. Type should be substituted");
      }
      catch (Exception e)
      {
        log.Error(e, "Exception on func execution");
      }
    }
    
    public static IMetadataTypeLite GetElementType<TValue>([NotNull] IStackFrame stackFrame, [NotNull] IValueRole<TValue> valueRole) where TValue : class =>
      GetElementType(stackFrame, valueRole, out _, out _);

    /// <summary>
    /// The type proxy is tried first, and typeProxyUsed is set only when it yields an element type.
    /// onlyNonGenericEnumerableImplemented can become true only on the path that uses the value's
    /// own type. The proxy lookup throws when it cannot pick a single content property, so it runs
    /// under CatchAsAlgorithmError.
    /// </summary>
    public static IMetadataTypeLite GetElementType<TValue>([NotNull] IStackFrame stackFrame, [NotNull] IValueRole<TValue> valueRole, out bool onlyNonGenericEnumerableImplemented, out bool typeProxyUsed) where TValue : class
    {
      onlyNonGenericEnumerableImplemented = false;
      typeProxyUsed = false;
      var logger = Logger.GetLogger("TablePresentersUtils.GetElementType");
      var typeProxy = logger.CatchAsAlgorithmError(() => GetTypeProxyElement(stackFrame, valueRole));
      if (typeProxy != null)
      {
        typeProxyUsed = true;
        return typeProxy.With(CheckTypeIsSubstituted);
      }
      var typeOfValue = valueRole.ReifiedType.MetadataType;
      return GetEnumerableElementType<TValue>(stackFrame, typeOfValue, out onlyNonGenericEnumerableImplemented);   
    }
    
    /// <summary>
    /// Resolution order is the first IEnumerable`1 among all base types and interfaces, then the
    /// array element type, and finally object. For example, List&lt;int&gt; gives int, while a type
    /// that implements only the non-generic IEnumerable gives object with the flag set to true.
    /// </summary>
    private static IMetadataTypeLite GetEnumerableElementType<TValue>([NotNull] IStackFrame stackFrame, IMetadataTypeLite type, out bool onlyNonGenericEnumerableImplemented) where TValue : class
    {
      onlyNonGenericEnumerableImplemented = false;
      var enumerable = type.GetBaseTypesAndInterfacesRecursively().FirstOrDefault(t => t.Is("System.Collections.Generic.IEnumerable`1"));
      if (enumerable != null)
        return enumerable.GenericArguments[0].With(CheckTypeIsSubstituted);

      if (type.IsArray)
        return type.ElementType.With(CheckTypeIsSubstituted);
      
      onlyNonGenericEnumerableImplemented = true;
      // The cast assumes that the session's type universe is a TypeUniverseBase<TValue>. Object is
      // taken from the known types of the frame's app domain.
      return ((TypeUniverseBase<TValue>) stackFrame.DebuggerSession.TypeUniverse).KnownTypes.ForDomain(stackFrame.GetAppDomainId()).Object.ReifiedType.MetadataType;
    }
    
    /// <summary>
    /// Returns null when the value's type has no proxy type. Otherwise the content property is the
    /// first property marked DebuggerBrowsable RootHidden. Failing that, it must be the only
    /// property that is an array or implements System.Collections.IEnumerable; zero or several such
    /// properties throw.
    /// </summary>
    [CanBeNull]
    public static IMetadataTypeLite GetTypeProxyElement<TValue>([NotNull] IStackFrame stackFrame, [NotNull] IValueRole<TValue> collection) where TValue : class
    {
      var type = collection.ReifiedType.MetadataType.GetProxyType(stackFrame, Logger.GetLogger("TablePresentationUtils"));
      if (type == null)
        return null;
      var properties = type.GetProperties();
      var rootProperty = properties.FirstOrDefault(x => x.GetKnownAttributes().OfType<DebuggerBrowsableAttribute>().FirstOrDefault()?.State == DebuggerBrowsableState.RootHidden);
      
      if (rootProperty == null) 
      {
        var propertiesWithArray = properties.Where(x => x.Type.IsArray || x.Type.GetBaseTypesAndInterfacesRecursively().Any(t => t.Is("System.Collections.IEnumerable"))).ToArray();
        if(propertiesWithArray.Length != 1)
          throw new InvalidOperationException($"We can't find a property in the proxy to list its content");
        rootProperty = propertiesWithArray.First();
      }

        // A non-array property reuses the enumerable resolution, and its flag is dropped, so a
        // proxy property that is only a non-generic enumerable yields object.
        return rootProperty.Type.IsArray ? rootProperty.Type.ElementType : GetEnumerableElementType<TValue>(stackFrame, rootProperty.Type, out _);
    }

    /// <summary>
    /// The resulting name is placed into the Func&lt;...&gt; expression in
    /// ApplyFilterToEnumerable2. Simple types come out as aliases, such as int, while other types
    /// are fully qualified.
    /// </summary>
    public static string GetCollectionElementTypeFullName<TValue>([NotNull] IStackFrame stackFrame, [NotNull] IValueRole<TValue> valueRole) where TValue : class
    {
      var collectionElementType = GetElementType(stackFrame, valueRole);
      return collectionElementType.FormatCSharp(new TypeFormattingOptions { FullyQualifiedNames = !ShowRowValueAsIs(collectionElementType), UseTypeAliases = true });
    }
    
    public static string GetCollectionElementTypeFullName(IMetadataTypeLite collectionElementType) =>
      collectionElementType.FormatCSharp(new TypeFormattingOptions { FullyQualifiedNames = !ShowRowValueAsIs(collectionElementType), UseTypeAliases = true });

    /// <summary>
    /// On any exception, this asks the session's DebuggingHelper to LoadLinq for the frame and
    /// retries once. A failure on the second attempt propagates to the caller.
    /// </summary>
    public static IObjectValueRole<TValue> ApplyFilterToEnumerable<TValue>([NotNull] IStackFrame stackFrame, [NotNull] IValueRole<TValue> valueRole, [NotNull] string filterExpression, [NotNull] IPresentationOptions options) where TValue : class
    {
      try
      {
        return ApplyFilterToEnumerable2(stackFrame, valueRole, filterExpression, options);
      }
      catch
      {
        ((IDebuggerSessionInternal<TValue>) stackFrame.DebuggerSession).DebuggingHelper.LoadLinq(stackFrame);
        return ApplyFilterToEnumerable2(stackFrame, valueRole, filterExpression, options);
      }
    }

    /// <summary>
    /// For element type int and filter "x =&gt; x &gt; 3", the frame evaluates "new
    /// System.Func&lt;int, bool&gt;(x =&gt; x &gt; 3)". The delegate value is then passed to
    /// Enumerable.Where, made generic over the element type, together with the collection value.
    /// </summary>
    private static IObjectValueRole<TValue> ApplyFilterToEnumerable2<TValue>([NotNull] IStackFrame stackFrame, [NotNull] IValueRole<TValue> valueRole, [NotNull] string filterExpression,
      [NotNull] IPresentationOptions options) where TValue : class
    {
      var collectionTypeName = GetCollectionElementTypeFullName(stackFrame, valueRole);
      var evaluationResult = stackFrame.EvaluateExpression($"new System.Func<{collectionTypeName}, bool>({filterExpression})");
      var predicateLambdaValue = ((IValueRole<TValue>) evaluationResult.GetPrimaryRole(options)).ValueReference.GetValue(options);
      
      var typeUniverse = (TypeUniverseBase<TValue>) stackFrame.DebuggerSession.TypeUniverse;
      var valueServices = typeUniverse.ValueServices;
      var valueRoleFactory = valueServices.RoleFactory;
      var predefinedTypes = typeUniverse.KnownTypes.ForDomain(stackFrame.GetAppDomainId());
      var enumerable = predefinedTypes.Enumerable;
      IMetadataTypeLite wherePredicateGenericArgument = GetElementType(stackFrame, valueRole, out bool castElementsToObject, out _);
      var val = valueRole.ValueReference.GetValue(options);
        
      // For a collection that is only a non-generic IEnumerable, the element type is already
      // object, so Cast<object> first produces an IEnumerable<object> that Where<object> can
      // accept.
      if (castElementsToObject)
      {
        var typeLiteObject = typeUniverse.KnownTypes.ForDomain(stackFrame.GetAppDomainId()).Object.ReifiedType.MetadataType;
        val = enumerable.Cast(val).MakeGeneric(typeLiteObject).Call(stackFrame, options);
      }
      
      var resultValueReference = enumerable.Where(val, predicateLambdaValue).MakeGeneric(wherePredicateGenericArgument).Call(stackFrame, options);
      
      // The Where result is wrapped in a SimpleValueReference. The `as` cast returns null if its
      // primary role is not an object role.
      return valueRoleFactory.GetPrimaryRole(new SimpleValueReference<TValue>(resultValueReference, stackFrame, valueRoleFactory), options)
        as IObjectValueRole<TValue>;
    }
    
    
    /// <summary>
    /// Returns a single cell holding the element itself when the element type is shown as is or has
    /// no table members, which matches the single column. Otherwise it returns one cell per member.
    /// A null element gives NullRowStubValue cells typed by each member's type. An exception stub
    /// is repeated in every cell. Any other kind of IValue throws NotSupportedException.
    /// </summary>
    public static IEnumerable<IValue> GetOneDimensionCollectionCellValues<TValue>(IValue value, IMetadataTypeLite collectionElementType, IStackFrame stackFrame, IPresentationOptions options, CancellationToken token, 
      IValueServicesFacade<TValue> facade, ILogger logger, bool typeProxyTypeCanBePassed = false) where TValue : class
    {
      if (ShowRowValueAsIs(collectionElementType)) return new[] {value};
      var members = GetMembersForTablePresentation(collectionElementType, stackFrame, options, token, logger, typeProxyTypeCanBePassed,
        out _).ToArray();
      if (!members.Any()) return new[] {value};
      switch (value)
      {
        case IValue<TValue> {ValueReference: { } valueReference}:
          var objectValueRole = valueReference.AsObjectSafe(options);
          if (objectValueRole == null && valueReference.IsNull(options))
            return members.Select(x => new NullRowStubValue(x switch
            {
              IMetadataFieldLite field => field.Type,
              IMetadataPropertyLite property => property.Type,
              _ => throw new InvalidOperationException()
            })).ToArray();
          return valueReference.ToValues(CollectValueReferences(objectValueRole, members), facade);
        case IExceptionStubValue exceptionStubValue:
          return members.Select(x => exceptionStubValue).ToArray();
      }

      throw new NotSupportedException();
    }

    /// <summary>
    /// The output keeps the order of shownInTableMembers. Each member is matched by metadata token
    /// against the references collected from the object's whole base chain, and a member with no
    /// match throws InvalidOperationException.
    /// </summary>
    public static IEnumerable<IValueReference<TValue>> CollectValueReferences<TValue>(IObjectValueRole<TValue> objectValueRole, 
      IEnumerable<IMetadataTypeMemberLite> shownInTableMembers)
      where TValue : class
    {
      var allFields = GetAllFields(objectValueRole).ToArray();
      var allProperties = GetAllProperties(objectValueRole).ToArray();
      var enumerable = new List<IValueReference<TValue>>();
      foreach (var typeMemberBase in shownInTableMembers)
      switch (typeMemberBase)
      {
        case IMetadataFieldLite fieldLite:
          var fieldReference = allFields.FirstOrDefault(x => x.Field.MetadataToken == fieldLite.MetadataToken) ?? 
                               throw new InvalidOperationException($"Can't find a \"{fieldLite.Name}\" field on {objectValueRole.Type}");
          enumerable.Add((IValueReference<TValue>) fieldReference);
          break;
        case IMetadataPropertyLite prop:
          // A property whose getter is virtual is first resolved to its override on the object's
          // runtime type, so that the token comparison finds the reference that is actually
          // present.
          var resolvedProperty = Assertion.NotNull(prop.Getter, "We wouldn't show the property with no getter").IsVirtual ? prop.LookupVirtualPropertyLite(objectValueRole.Type) : prop;
          var propertyReference = allProperties.FirstOrDefault(x => x.Property.MetadataToken == resolvedProperty.MetadataToken) ?? 
                                  throw new InvalidOperationException($"We were unable to find \"{resolvedProperty}\" property on {objectValueRole.Type} type");
          enumerable.Add((IValueReference<TValue>) propertyReference);
          break;
      }

      return enumerable;
    }
    
    /// <summary>
    /// Walks from the object's role up through Base until it reaches null, so properties of the
    /// most derived type come first.
    /// </summary>
    private static IEnumerable<IPropertyValueReference> GetAllProperties(IObjectValueRole objectValueRole)
    {
      var enumerable = new List<IPropertyValueReference>();
      while(objectValueRole != null)
      {
        enumerable.AddRange(objectValueRole.GetInstancePropertyReferences());
        objectValueRole = objectValueRole.Base;
      }

      return enumerable;
    }
    
    /// <summary>
    /// Walks the chain in the same way as GetAllProperties, but collects instance field references.
    /// </summary>
    private static IEnumerable<IFieldValueReference> GetAllFields(IObjectValueRole objectValueRole)
    {
      var enumerable = new List<IFieldValueReference>();
      while(objectValueRole != null)
      {
        enumerable.AddRange(objectValueRole.GetInstanceFieldReferences());
        objectValueRole = objectValueRole.Base;
      }

      return enumerable;
    }

    /// <summary>
    /// A type shown as is, or one with no table members, yields one column with an empty name and
    /// the element type's name. Otherwise there is one column per member, giving its name and its
    /// C# type with aliases.
    /// </summary>
    public static IEnumerable<ColumnNameType> GetOneDimensionCollectionColumnNameType(IMetadataTypeLite collectionElementType, IStackFrame stackFrame, IPresentationOptions options, CancellationToken token, ILogger logger, bool typeProxyTypeCanBePassed = false)
    {
      if (ShowRowValueAsIs(collectionElementType)) return new[] {new ColumnNameType(string.Empty, GetCollectionElementTypeFullName(collectionElementType))};
      var members = GetMembersForTablePresentation(collectionElementType, stackFrame, options, token, logger, typeProxyTypeCanBePassed, out var membersThatHideInfo).ToArray();
      if (!members.Any()) return new []{new ColumnNameType(string.Empty, GetCollectionElementTypeFullName(collectionElementType))};
      
      return members.Select(x =>
      {
        return x switch
        {
          IMetadataFieldLite field => new ColumnNameType(GetColumnName(field), field.Type.With(CheckTypeIsSubstituted).FormatCSharp(new TypeFormattingOptions
          {
            UseTypeAliases = true,
          })),
          IMetadataPropertyLite property => new ColumnNameType(GetColumnName(property), property.Type.With(CheckTypeIsSubstituted).FormatCSharp(new TypeFormattingOptions
          {
            UseTypeAliases = true,
          })),
          _ => throw new InvalidOperationException(),
        };
        // A member listed in membersThatHideInfo gets its declaring type appended, for example "Id
        // (Base)" for a field Id declared in Base. Every other member keeps its plain name.
        string GetColumnName(IMetadataTypeMemberLite lite)
        {
          foreach(var tuple in membersThatHideInfo)
            if (Equals(tuple.Item1, lite))
              return $"{lite.Name} ({lite.DeclaringType.FormatCSharp(options)})";
            
          return lite.Name;
        }
      }).ToArray();
    }
    
    /// <summary>
    /// These element types are shown as one value per row instead of being split into member
    /// columns.
    /// </summary>
    private static bool ShowRowValueAsIs(IMetadataTypeLite collectionElementType) =>
      collectionElementType.IsPrimitive() || collectionElementType.IsDecimal() || collectionElementType.IsNullable() || 
      collectionElementType.IsString() || collectionElementType.IsDateTime() || collectionElementType.IsTimeSpan() || 
      collectionElementType.IsArray;

    /// <summary>
    /// Static members are excluded by overriding the options. When typeProxyTypeCanBePassed is
    /// true, elementType is used unchanged. Otherwise its debugger proxy type replaces it whenever
    /// one exists, so only the proxy's members become columns.
    /// </summary>
    public static IEnumerable<IMetadataTypeMemberLite> GetMembersForTablePresentation(
      IMetadataTypeLite elementType, IStackFrame stackFrame, IPresentationOptions options,
      CancellationToken token, ILogger logger, bool typeProxyTypeCanBePassed,
      out IReadOnlyList<(IMetadataTypeMemberLite ProxiedMember, IMetadataTypeLite Type )> membersThatHideInfo)
    {
      options = options.WithOverridden(x => x.StaticMembers = false);
      
      //type may be proxied. If it is proxied we show only the proxy part (that's what we do with collections). Otherwise we show all the members
      var type = typeProxyTypeCanBePassed
        ? elementType
        : elementType.GetProxyType(stackFrame, logger) ?? elementType;
      return type.EnumerateMembersForDataTable(options, token, out membersThatHideInfo); 
    }
  }
}
