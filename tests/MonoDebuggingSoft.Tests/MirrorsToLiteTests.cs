/*
 * Starts the test debuggee through a SoftSessionTests helper and never resumes it, then checks
 * that corlib types and methods read through the debugger's mirrors convert to lite views with the
 * right names, flags, hierarchy and nesting.
 */
using System;
using System.Linq;
using Mono.Debugger.Soft;
using Mono.Debugging.Soft.CallStacks;
using Mono.Debugging.Soft.MetadataLite.SoftMetadataLite;
using Xunit;

// The soft debugger's metadata-lite view of the debuggee's types and methods, on which the core's
// formatting works.
public sealed class MirrorsToLiteTests : IDisposable
{
  /// <summary>
  /// Used here only as a helper; its Dispose kills the debuggee and disposes its session.
  /// </summary>
  private readonly SoftSessionTests myDebuggee = new();
  private readonly AssemblyMirror myCorLib;

  public MirrorsToLiteTests() => myCorLib = myDebuggee.StartDebuggee().RootDomain.Corlib;

  public void Dispose() => myDebuggee.Dispose();

  [Fact]
  public void TypesOfTheDebuggeeMapToTheirLiteViews()
  {
    var list = myCorLib.GetType("System.Collections.Generic.List`1").ToLite();
    Assert.Equal("System.Collections.Generic", list.Namespace);
    Assert.True(list.IsGenericType && !list.IsConstructedGenericType && list.IsCorLibType);
    Assert.Equal(1, list.GenericParameterCount);
    Assert.Equal("System.Object", list.GetBaseType()!.FullName);
    Assert.Contains(list.GetInterfaces(), x => x.FullName.StartsWith("System.Collections.Generic.IList`1"));
    // Converting the same mirror twice yields equal lite views, which the nested type's
    // DeclaringType check below also relies on.
    Assert.Equal(list, myCorLib.GetType("System.Collections.Generic.List`1").ToLite());

    var enumerator = myCorLib.GetType("System.Collections.Generic.List`1+Enumerator").ToLite();
    Assert.Equal(list, enumerator.DeclaringType);
    Assert.True(enumerator.IsValueType);
    Assert.True(myCorLib.GetType("System.DayOfWeek").ToLite().IsEnum);
    Assert.Null(list.DeclaringType);
  }

  [Fact]
  public void MethodsAreNamedTheWayTheMonoRuntimeNamesThem()
  {
    // Picks the Concat overload whose two parameters are both String; Single fails the test unless
    // exactly one matches.
    var concat = myCorLib.GetType("System.String").GetMethods()
      .Single(x => x.Name == "Concat" && x.GetParameters().Select(p => p.ParameterType.FullName).SequenceEqual(new[] { "System.String", "System.String" }));
    var lite = concat.ToLite();
    Assert.Equal(new[] { "System.String", "System.String" }, lite.Parameters.Select(x => x.Type.FullName));
    Assert.True(lite.IsStatic && lite.IsPublic);
    Assert.Equal("System.String", lite.ReturnType.FullName);
    // Mono runtime style writes the declaring type and the parameter types with C# keywords, puts
    // a colon before the method name and a space before the parameter list.
    Assert.Equal("string:Concat (string,string)", SoftMixedModeUtils.CreateStackFrameExtension(concat).MethodNameInMonoRuntimeStyle);
  }
}
