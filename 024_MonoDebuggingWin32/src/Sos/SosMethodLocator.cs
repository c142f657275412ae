/*
 * Maps a native instruction pointer to the ClrType and metadata token of the method containing it.
 * It reaches ClrMD's non-public method locator by reflection and, through that locator, the SOSDac
 * object, whose GetMethodDescData is compiled once into a delegate. A lookup finds the method
 * handle and its type, then tries three sources for the token in turn: the type's method list, the
 * locator's method info, and the SOSDac call. If the locator cannot be obtained, every lookup
 * returns null.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.Util.Logging;
using Microsoft.Diagnostics.Runtime;
using Microsoft.Diagnostics.Runtime.AbstractDac;
using Microsoft.Diagnostics.Runtime.DacInterface;
using MethodInfo = System.Reflection.MethodInfo;

namespace Mono.Debugging.Win32.Sos
{
  public class SosMethodLocator
  {
    [NotNull] private readonly ClrRuntime myRuntime;
    [CanBeNull] private readonly IAbstractMethodLocator myLocator;
    [CanBeNull] private readonly SosDac mySosDac;

    public SosMethodLocator([NotNull] ClrRuntime runtime)
    {
      myRuntime = runtime;

      // Either field may end up null: a null locator disables all lookups, and a null SosDac
      // disables only the last fallback.
      myLocator = GetLocator(runtime);
      mySosDac = SosDac.Create(myLocator);
    }

    public (ClrType type, int token)? GetMethodMetadataTokenFromMethodPointer(IntPtr methodPointer)
    {
      if (myLocator is null) return null;

      var nativePointer = (ulong)methodPointer.ToInt64();
      var methodHandle = myLocator.GetMethodHandleByInstructionPointer(nativePointer);
      var typeHandle = myLocator.GetMethodHandleContainingType(methodHandle);
      var type = myRuntime.GetTypeByMethodTable(typeHandle);
      // A method handle whose containing type the runtime does not know gives no result at all,
      // since the returned pair needs the type.
      if (type is null) return null;

      var clrMethod = type.Methods.FirstOrDefault(m => m.MethodDesc == methodHandle);
      if (clrMethod is not null) return (type, clrMethod.MetadataToken);

      if (myLocator.GetMethodInfo(methodHandle, out var info))
      {
        return (type, info.Token);
      }

      // The last source is used only when SosDac was created; a null token yields null, and the
      // uint token is cast to int.
      return mySosDac?.GetMethodMetadataTokenFromMethodDesc(methodHandle) is { } token ? (type, (int)token) : null;
    }

    [CanBeNull]
    private static IAbstractMethodLocator GetLocator([NotNull] ClrRuntime runtime)
    {
      // The private instance method is looked up by name; if it is absent or returns something
      // else, no locator is used.
      var method = runtime.GetType().GetMethod("TryGetMethodLocator", BindingFlags.NonPublic | BindingFlags.Instance);
      return method?.Invoke(runtime, null) as IAbstractMethodLocator;
    }

    /// <summary>
    /// Wraps the SOSDac API object held by an <see cref="IAbstractMethodLocator"/>.
    /// </summary>
    private class SosDac
    {
      private static readonly ILog ourLogger = Logger.GetLogger<SosDac>();

      private object mySosDacInstance;
      private Func<object, ulong, ulong, uint?> myMethod;

      public SosDac([NotNull] object sosDacInstance, [NotNull] Func<object, ulong, ulong, uint?> lambda)
      {
        mySosDacInstance = sosDacInstance;
        myMethod = lambda;
      }

      /// <summary>
      /// Attempts to get the SOSDac API object from the <see cref="IAbstractMethodLocator"/>.
      /// </summary>
      [CanBeNull]
      public static SosDac Create([CanBeNull] IAbstractMethodLocator locator)
      {
        const string sosDacInstanceField = "_sos";

        // sosDacInstance = locator._sos;
        var sosDacInstance = locator?.GetType()
                             .GetField(sosDacInstanceField, BindingFlags.Instance | BindingFlags.NonPublic)
                             ?.GetValue(locator);
        if (sosDacInstance == null) return null;

        // method = SOSDac.GetMethodDescData;
        var method = sosDacInstance.GetType()
                                   .GetMethod(nameof(Microsoft.Diagnostics.Runtime.DacInterface.SOSDac.GetMethodDescData),
                                     BindingFlags.Instance | BindingFlags.Public);
        if (method == null) return null;


        if (TryCompileMethod(method) is { } lambda)
        {
          return new SosDac(sosDacInstance, lambda);
        }

        return null;
      }

      /// <summary>
      /// The instruction pointer is passed as 0, so the lookup relies on the method desc alone.
      /// </summary>
      public uint? GetMethodMetadataTokenFromMethodDesc(ulong methodDesc) => myMethod(mySosDacInstance, methodDesc, 0);

      [CanBeNull]
      private static Func<object, ulong, ulong, uint?> TryCompileMethod([NotNull] MethodInfo method)
      {
        try
        {
          return CompileMethod(method);
        }
        catch (Exception e)
        {
          // A compilation failure is logged and turns into a null delegate, so Create returns null
          // instead of throwing.
          ourLogger.Warn(e, "Failed to compile lambda for accessing SOSDac.GetMethodDescData");
          return null;
        }
      }

      [NotNull]
      private static Func<object, ulong, ulong, uint?> CompileMethod([NotNull] MethodInfo method)
      {
        var target = Expression.Parameter(typeof(object), "target");
        var md = Expression.Parameter(typeof(ulong), "md");
        var ip = Expression.Parameter(typeof(ulong), "ip");

        var @params = method.GetParameters();
        var type = method.DeclaringType;
        // The third parameter is taken to be by-reference; its element type is the struct that
        // receives the method data, and MDToken is read from it.
        var dataType = @params[2].ParameterType.GetElementType();
        var token = dataType.GetField(nameof(MethodDescData.MDToken), BindingFlags.Instance | BindingFlags.Public);

        // This block-scoped local is filled by the call through its by-reference parameter.
        var data = Expression.Variable(dataType, "data");
        var callExpression = Expression.Convert(Expression.Call(
          Expression.Convert(target, type),
          method,
          md,
          ip,
          data
        ), typeof(int));

        var memberExpression = Expression.Field(data, token);

        // Only a call result that converts to 0 counts as success; any other value yields null
        // instead of the token.
        var condition = Expression.NotEqual(callExpression, Expression.Constant(0));

        var @if = Expression.Condition(condition,
          Expression.Constant(null, typeof(uint?)), // null
          Expression.Convert(memberExpression, typeof(uint?))); // data.MDToken

        var body = Expression.Block(new[] { data }, @if);

        // The delegate is compiled once per SosDac, so each token lookup is a direct delegate call
        // rather than a reflective invoke.
        return Expression.Lambda<Func<object, ulong, ulong, uint?>>(body, target, md, ip).Compile();
      }
    }
  }
}
