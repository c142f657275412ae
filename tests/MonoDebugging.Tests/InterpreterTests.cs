/*
 * Runs methods of InterpretedCode through ILCodeInterpreter instead of the CLR. It loads this test
 * assembly with the metadata reader and builds a context on the core library's known types. Each
 * method runs in a fresh interpreter with its arguments as interpreter stack values. The checks
 * then read the results as primitive, object or array stack values.
 */
using System;
using System.IO;
using System.Linq;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Reader.API;
using JetBrains.Util;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues.Interfaces;
using Xunit;

public class InterpreterTests
{
  // The IL interpreter runs methods of this assembly, read through the metadata reader, on its own
  // values: a loop, and calls the method hooks emulate (Activator.CreateInstance<T> interpreting
  // the constructor, Array.Copy, typeof(int).IsValueType).
  [Fact]
  public void InterpretsMethodsWithTheRuntimesHooks()
  {
    var runtimeFolder = FileSystemPath.Parse(Path.GetDirectoryName(typeof(object).Assembly.Location));
    // The loader gets the runtime's folder and the test's output folder as places to find
    // assemblies.
    using var loader = new MetadataLoader(runtimeFolder, FileSystemPath.Parse(AppContext.BaseDirectory));
    var assembly = loader.LoadFrom(FileSystemPath.Parse(typeof(InterpretedCode).Assembly.Location));
    var code = assembly.GetTypeInfoFromQualifiedName(nameof(InterpretedCode), true);
    var context = new InterpreterContext(new MetadataKnownTypesProvider(loader.CorLib));
    var int32 = context.KnownTypesProvider.GetKnownType(ElementType.I4);

    // Single needs the name to be unique in InterpretedCode. Each run gets a new interpreter and a
    // new static-members holder, so static state is not shared between runs.
    IInterpreterStackValue Run(string name, params IInterpreterStackValue[] arguments)
    {
      var method = code.GetMethods().Single(x => x.Name == name);
      var interpreter = new ILCodeInterpreter(context, new InterpreterStaticMembersHolder(), Lifetime.Eternal, new InterpreterDiagnostics());
      return interpreter.Execute(new MethodInstantiation(new MethodSpecification(method)), arguments);
    }

    // 1 + 4 + 9 + 16 + 25 = 55 for n = 5, so the loop must run exactly five times.
    Assert.Equal(55, ((PrimitiveStackValue)Run(nameof(InterpretedCode.SumOfSquares), new PrimitiveStackValue(5, int32))).Value);

    var counter = (ObjectStackValue)Run(nameof(InterpretedCode.MakeCounter));
    Assert.Equal("Counter", counter.ClassType.FullName);
    var valueField = new FieldSpecification(counter.ClassType.Type.GetFields().Single(x => x.Name == nameof(Counter.Value)), counter.ClassType);
    // The field initializer sets 41 and the constructor adds one. A value of 42 shows that
    // CreateInstance<Counter> ran the interpreted constructor.
    Assert.Equal(42, ((PrimitiveStackValue)counter.GetField(valueField)).Value);

    // The source array holds 10, 20, 30, 40, built as 10 * (i + 1).
    var source = new SZArrayStackValue(int32, 4);
    for (var i = 0; i < 4; i++)
      source.SetElementValue(i, new PrimitiveStackValue(10 * (i + 1), int32));
    // Copying a count of 3 must give a new three-element array holding the first three source
    // elements.
    var copy = (SZArrayStackValue)Run(nameof(InterpretedCode.FirstOf), source, new PrimitiveStackValue(3, int32));
    Assert.Equal(new[] { 10, 20, 30 }, Enumerable.Range(0, (int)copy.Length).Select(i => ((PrimitiveStackValue)copy.GetElementValue(i)).GetPrimitiveValue<int>()));

    Assert.Equal(true, ((PrimitiveStackValue)Run(nameof(InterpretedCode.IntIsValueType))).Value);
  }

  /// <summary>
  /// The minimal context the interpreter needs: the host's pointer size and the known types from
  /// the core library.
  /// </summary>
  private sealed class InterpreterContext : IInterpreterContext
  {
    public InterpreterContext(IInterpreterKnownTypesProvider knownTypes) => KnownTypesProvider = knownTypes;

    public int PointerSize => IntPtr.Size;

    public IInterpreterKnownTypesProvider KnownTypesProvider { get; }

    /// <summary>
    /// Reads elements start through start + length - 1 one by one from the array value; the
    /// lifetime is not needed for these in-memory arrays.
    /// </summary>
    public IInterpreterStackValue[] GetSZArrayElements(RealSZArrayBase array, int start, int length, Lifetime lifetime) =>
      Enumerable.Range(start, length).Select(array.GetElementValue).ToArray();
  }
}

/// <summary>
/// Plain C# compiled into the test assembly. The interpreter reads these methods' IL from the
/// assembly file, not the loaded types.
/// </summary>
public static class InterpretedCode
{
  public static int SumOfSquares(int n)
  {
    var total = 0;
    for (var i = 1; i <= n; i++)
      total += i * i;
    return total;
  }

  public static Counter MakeCounter() => Activator.CreateInstance<Counter>();

  public static int[] FirstOf(int[] source, int count)
  {
    var result = new int[count];
    Array.Copy(source, result, count);
    return result;
  }

  public static bool IntIsValueType() => typeof(int).IsValueType;
}

/// <summary>
/// Its starting value of 41 and the increment in its constructor let the test tell whether the
/// constructor ran.
/// </summary>
public class Counter
{
  public int Value = 41;

  public Counter()
  {
    Value++;
  }
}
