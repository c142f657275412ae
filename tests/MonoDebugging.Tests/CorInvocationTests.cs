/*
 * Checks the CLR debugger's method resolver against the real core library. The assembly that
 * defines object is loaded through the metadata loader. For each case, a type's static methods of
 * one name become the candidates, and the resolver picks among them for the given argument types,
 * with no type arguments.
 */
using System;
using System.Linq;
using JetBrains.Metadata.Reader.API;
using JetBrains.Util;
using Mono.Debugging.Evaluation.OverloadResolution;
using Mono.Debugging.Win32.OverloadResolution;
using Mono.Debugging.Win32.RuntimeInvocation;
using Xunit;

// Which method of the debuggee's metadata the CLR debugger calls for arguments of given types.
public sealed class CorInvocationTests
{
  [Fact]
  public void OverloadsAreChosenByTheArgumentsImplicitConversions()
  {
    using var loader = new MetadataLoader();
    var corLib = loader.LoadFrom(FileSystemPath.Parse(typeof(object).Assembly.Location));
    IMetadataType Type(string name) => corLib.GetTypeInfoFromQualifiedName(name, true).ToClassType();
    ResolutionResult<IMetadataType, IMetadataMethod> Resolve(string typeName, string methodName, params IMetadataType[] arguments)
    {
      var owner = Type(typeName);
      // Only static methods with exactly this name are candidates, each paired with its owner
      // type.
      var candidates = ((IMetadataClassType)owner).Type.GetMethods().Where(x => x.Name == methodName && x.IsStatic).Select(x => ResolutionMethodInfo.Create(x, owner));
      return new CorDebuggerMethodResolver(new CorDebuggerEntityProperties()).Resolve(candidates, Array.Empty<IMetadataType>(), arguments);
    }

    // For an int and a long, Max(long, long) is chosen: int converts implicitly to long, but long
    // does not convert to int.
    var intLong = Resolve("System.Math", "Max", Type("System.Int32"), Type("System.Int64"));
    Assert.Equal(ResolutionResultKind.Success, intLong.Kind);
    Assert.All(intLong.SelectedCandidate.Method.Parameters, x => Assert.Equal("System.Int64", x.Type.FullName));

    // Four ints after the format string are more than the fixed overloads take, so the params
    // array form is chosen.
    var format = Resolve("System.String", "Format", Type("System.String"), Type("System.Int32"), Type("System.Int32"), Type("System.Int32"), Type("System.Int32"));
    Assert.Equal(ResolutionResultKind.Success, format.Kind);
    Assert.True(format.ParamsInvocation);

    // With a single null argument type, no Abs overload is applicable.
    Assert.Equal(ResolutionResultKind.NoApplicableMethods, Resolve("System.Math", "Abs", new IMetadataType[] { null }).Kind);
  }
}
