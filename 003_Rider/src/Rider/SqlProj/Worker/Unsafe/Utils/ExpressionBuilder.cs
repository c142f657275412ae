using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Linq.Expressions;
using JetBrains.Annotations;

namespace Rider.SqlProj.Worker.Unsafe.Utils;

/// <summary>
/// Builds compiled delegates for non-public members so that repeated calls avoid the cost of
/// reflection invoke. Compiling is expensive, so each result should be cached in a static field, as
/// the callers do.
/// </summary>
public static class ExpressionBuilder
{
  /// <exception cref="Exception">Thrown when property's type does not match <typeparamref name="T"/></exception>
  /// <param name="instanceType">Type of instance that has property</param>
  /// <param name="propertyName">Name of property</param>
  /// <param name="bindingAttr">Binding flags of searched <seealso cref="PropertyInfo"/></param>
  /// <typeparam name="T">Type of property</typeparam>
  [ContractAnnotation("propertyName:notnull => notnull")]
  public static InstanceProperty<T> InstanceProperty<T>(Type instanceType, string propertyName, BindingFlags bindingAttr = BindingFlags.Public | BindingFlags.NonPublic)
  {
    // Instance is always added, so callers pass only the visibility flags. Static members are
    // never matched.
    bindingAttr |= BindingFlags.Instance;
    var propertyInfo = instanceType.GetProperty(propertyName, bindingAttr);
    if (propertyInfo == null)
      throw new Exception($"Property property was not found in {instanceType.Name}");

    return CreateInstanceProperty<T>(propertyInfo);
  }

  private static InstanceProperty<T> CreateInstanceProperty<T>(PropertyInfo propertyInfo)
  {
    var instance = Expression.Parameter(typeof(object), "instance");
    // Instance is converted to the declaring type, so passing an object of another type throws
    // InvalidCastException when the delegate is called.
    var property = Expression.Property(Expression.Convert(instance, propertyInfo.DeclaringType), propertyInfo);
    Func<object, T>? @get = null;
    Action<object, T>? @set = null;
    if (propertyInfo.GetMethod != null)
    {
      // T may differ from the property type, for example object for an enum. The value is
      // converted with a cast, and a mismatch fails while the lambda is being compiled.
      var lambda = Expression.Lambda<Func<object, T>>(Expression.Convert(property, typeof(T)), instance); 
      @get = lambda.Compile();
    }

    // Read-only properties get no setter, and calling Set on one throws.
    if (propertyInfo.SetMethod != null)
    {
      var value = Expression.Parameter(typeof(T), "value");
      var castValue = Expression.Convert(value, propertyInfo.PropertyType);
      var lambda = Expression.Lambda<Action<object, T>>(Expression.Assign(property, castValue), instance, value);
      @set = lambda.Compile();
    }

    return new InstanceProperty<T>(@get, @set);
  }

  /// <exception cref="Exception">Thrown when <paramref name="methodName"/> or signature (<typeparamref name="T"/>) does not match <paramref name="methodName"/></exception>
  /// <param name="instanceType">Type of instance that has method</param>
  /// <param name="methodName">Name of searched method</param>
  /// <param name="bindingAttr">Binding flags of searched <seealso cref="MethodInfo"/></param>
  /// <typeparam name="T">Delegate that represents method signature</typeparam>
  [ContractAnnotation("methodName:notnull => notnull")]
  public static T InstanceMethod<T>(Type instanceType, string methodName, BindingFlags bindingAttr = BindingFlags.Public | BindingFlags.NonPublic) where T : Delegate
  {
    bindingAttr |= BindingFlags.Instance;
    // GetMethod throws AmbiguousMatchException when a name has several overloads. That is why
    // PartialResolve is looked up separately.
    var methodInfo = instanceType.GetMethod(methodName, bindingAttr);
    if (methodInfo == null)
      throw new Exception($"Method {methodName } was not found in {instanceType.Name}");

    return CreateInstanceMethod<T>(methodInfo);
  }

  /// <exception cref="Exception">Thrown when signature (<typeparamref name="T"/>) does not match <paramref name="method"/></exception>
  /// <param name="method">Method for unsafe call</param>
  /// <typeparam name="T">Delegate that represents method signature</typeparam>
  [ContractAnnotation("method:notnull => notnull")]
  public static T InstanceMethod<T>(MethodInfo method) where T : Delegate
  {
    if (method == null)
      throw new ArgumentException("Method can't be null");

    return CreateInstanceMethod<T>(method);
  }

  /// <exception cref="Exception">If indexar was not found</exception>
  /// <param name="instanceType">Type of instance that owns indexer</param>
  /// <typeparam name="TIn">Type of key</typeparam>
  /// <typeparam name="TOut">Type of value</typeparam>
  public static Indexer<TIn, TOut> Indexer<TIn, TOut>(Type instanceType)
  {
    var instanceIndexer = FindIndexer(instanceType, typeof(TIn));
    if (instanceIndexer == null)
      throw new Exception($"Indexer was not found in {instanceType.Name}");

    Func<object, TIn, TOut>? @get = null;
    Action<object, TIn, TOut>? @set = null;
    if (instanceIndexer.GetMethod != null)
      @get = CreateInstanceMethod<Func<object, TIn, TOut>>(instanceIndexer.GetMethod);
    
    if(instanceIndexer.SetMethod != null)
      @set = CreateInstanceMethod<Action<object, TIn, TOut>>(instanceIndexer.SetMethod);

    return new Indexer<TIn, TOut>(@get, @set);
  }

  [ContractAnnotation("method:notnull => notnull")]
  private static T CreateInstanceMethod<T>(MethodInfo method) where T : Delegate
  {
    var parameters = method.GetParameters()
      .Select(parameterInfo => Expression.Parameter(parameterInfo.ParameterType))
      .ToList();

    var instance = Expression.Parameter(typeof(object), "instance");
    // TypeAs yields null for an object of the wrong type, so the call then fails with
    // NullReferenceException rather than InvalidCastException.
    var call = Expression.Call(Expression.TypeAs(instance, method.DeclaringType), method, parameters.AsEnumerable());

    // This conversion lets a void method fit an Action and lets a result be widened into the
    // delegate's return type. The delegate's parameter types must still match the method's
    // parameter types exactly.
    var castResult = Expression.Convert(call, typeof(T).GetMethod("Invoke")!.ReturnType);

    var lambdaParameters = new List<ParameterExpression> {instance};
    lambdaParameters.AddRange(parameters);
    var lambda = Expression.Lambda<T>(castResult, lambdaParameters);
    return lambda.Compile();
  }

  [CanBeNull]
  private static PropertyInfo FindIndexer(Type instanceType, params Type[] parameterTypes)
  {
    // Only public properties are searched. The first property whose index parameter types match in
    // order is returned, and for a string key that is the this[string] indexer.
    return instanceType.GetProperties().FirstOrDefault(propertyInfo => propertyInfo.GetIndexParameters().Select(y => y.ParameterType).SequenceEqual(parameterTypes));
  }
}
