// Build step of the soft-debugger client library as Debian ships it: the library hands a command's
// reply and an invocation's result to their callbacks through delegate BeginInvoke, which .NET
// does not support. This copies the library, queueing each such callback on the thread pool
// instead (ThreadPool.QueueUserWorkItem), which is what BeginInvoke did on .NET Framework and Mono.
// It also gives ArrayMirror the indexer over one index per dimension that the IDE's build of the
// library has (an extension cannot add an indexer).
using System.Linq;
using Microsoft.Build.Utilities;
using Mono.Cecil;
using Mono.Cecil.Cil;

/// <summary>
/// Reads the Library assembly with Cecil, resolving its references from its own folder, and writes
/// the rewritten module to Output. Ahead of each callvirt of a three-parameter BeginInvoke in any
/// method body, new instructions pop the two trailing arguments, keep the first in a new local and
/// build an Action&lt;T&gt; over the delegate's Invoke, so the call becomes
/// QueueUserWorkItem&lt;T&gt;(callback, argument, false). ArrayMirror then gains FlatIndex, which
/// computes a row-major offset with an unsigned bounds check (lengths {2,3}, lower bounds 0 and
/// indices {1,2} give 1*3+2 = 5), and an int[] Item property that forwards to the one-index
/// indexer.
/// </summary>
public class RunCallbacksOnThreadPool : Task
{
  [Microsoft.Build.Framework.Required] public string Library { get; set; }
  [Microsoft.Build.Framework.Required] public string Output { get; set; }

  public override bool Execute()
  {
    var resolver = new DefaultAssemblyResolver();
    resolver.AddSearchDirectory(System.IO.Path.GetDirectoryName(Library));
    var module = ModuleDefinition.ReadModule(Library, new ReaderParameters { AssemblyResolver = resolver });
    var types = module.TypeSystem;
    var action = new TypeReference("System", "Action`1", module, types.CoreLibrary);
    action.GenericParameters.Add(new GenericParameter(action));
    var queue = new MethodReference("QueueUserWorkItem", types.Boolean, new TypeReference("System.Threading", "ThreadPool", module, types.CoreLibrary));
    var state = new GenericParameter(queue);
    queue.GenericParameters.Add(state);
    queue.Parameters.Add(new ParameterDefinition(new GenericInstanceType(action) { GenericArguments = { state } }));
    queue.Parameters.Add(new ParameterDefinition(state));
    queue.Parameters.Add(new ParameterDefinition(types.Boolean));

    foreach (var method in module.GetTypes().SelectMany(x => x.Methods).Where(x => x.HasBody))
    foreach (var call in method.Body.Instructions.Where(x => x.OpCode == OpCodes.Callvirt && x.Operand is MethodReference { Name: "BeginInvoke", Parameters.Count: 3 }).ToList())
    {
      // delegate.BeginInvoke(argument, null, null) becomes ThreadPool.QueueUserWorkItem(delegate.Invoke, argument, false)
      var beginInvoke = (MethodReference)call.Operand;
      var parameter = beginInvoke.Parameters[0].ParameterType;
      var argumentType = beginInvoke.DeclaringType is GenericInstanceType generic ? generic.GenericArguments[0] : parameter;
      var invoke = new MethodReference("Invoke", types.Void, beginInvoke.DeclaringType) { HasThis = true, Parameters = { new ParameterDefinition(parameter) } };
      var callback = new GenericInstanceType(action) { GenericArguments = { argumentType } };
      var callbackCtor = new MethodReference(".ctor", types.Void, callback) { HasThis = true, Parameters = { new ParameterDefinition(types.Object), new ParameterDefinition(types.IntPtr) } };
      var argument = new VariableDefinition(argumentType);
      method.Body.Variables.Add(argument);
      var il = method.Body.GetILProcessor();
      foreach (var instruction in new[] { il.Create(OpCodes.Pop), il.Create(OpCodes.Pop), il.Create(OpCodes.Stloc, argument), il.Create(OpCodes.Ldftn, invoke), il.Create(OpCodes.Newobj, callbackCtor), il.Create(OpCodes.Ldloc, argument), il.Create(OpCodes.Ldc_I4_0) })
        il.InsertBefore(call, instruction);
      call.OpCode = OpCodes.Call;
      call.Operand = new GenericInstanceMethod(queue) { GenericArguments = { argumentType } };
      Log.LogMessage("{0}: {1} queued on the thread pool", method.FullName, beginInvoke.DeclaringType.FullName);
    }
    AddIndexerOverIndices(module);
    var patched = new System.IO.MemoryStream();
    module.Write(patched);
    System.IO.File.WriteAllBytes(Output, patched.ToArray());
    return true;
  }

  /// <summary>
  /// ArrayMirror's this[int[] indices]: the indices (one per dimension, from its lower bound) name
  /// the element that the library's this[int index] reads and writes by its place in the array;
  /// an index outside its dimension throws IndexOutOfRangeException.
  /// </summary>
  private static void AddIndexerOverIndices(ModuleDefinition module)
  {
    var types = module.TypeSystem;
    var array = module.GetType("Mono.Debugger.Soft.ArrayMirror");
    var value = module.GetType("Mono.Debugger.Soft.Value");
    var indicesType = new ArrayType(types.Int32);
    MethodDefinition Method(string name, int parameters) => array.Methods.Single(x => x.Name == name && x.Parameters.Count == parameters);
    MethodReference Constructor(string exception) =>
      new MethodReference(".ctor", types.Void, new TypeReference("System", exception, module, types.CoreLibrary)) { HasThis = true };

    // int FlatIndex(int[] indices): flat = flat * GetLength(d) + (indices[d] - GetLowerBound(d)) over the dimensions
    var flatIndex = new MethodDefinition("FlatIndex", MethodAttributes.Private | MethodAttributes.HideBySig, types.Int32) { Parameters = { new ParameterDefinition(indicesType) } };
    var flat = new VariableDefinition(types.Int32);
    var dimension = new VariableDefinition(types.Int32);
    var index = new VariableDefinition(types.Int32);
    flatIndex.Body.Variables.Add(flat);
    flatIndex.Body.Variables.Add(dimension);
    flatIndex.Body.Variables.Add(index);
    flatIndex.Body.InitLocals = true;
    var il = flatIndex.Body.GetILProcessor();
    var loop = il.Create(OpCodes.Ldarg_1);
    var condition = il.Create(OpCodes.Ldloc, dimension);
    var inBounds = il.Create(OpCodes.Ldloc, flat);
    var rankFits = il.Create(OpCodes.Br, condition);
    foreach (var instruction in new[]
             {
               il.Create(OpCodes.Ldarg_1), il.Create(OpCodes.Ldlen), il.Create(OpCodes.Conv_I4), il.Create(OpCodes.Ldarg_0), il.Create(OpCodes.Call, Method("get_Rank", 0)),
               il.Create(OpCodes.Beq, rankFits), il.Create(OpCodes.Newobj, Constructor("ArgumentException")), il.Create(OpCodes.Throw),
               rankFits,
               loop, il.Create(OpCodes.Ldloc, dimension), il.Create(OpCodes.Ldelem_I4),
               il.Create(OpCodes.Ldarg_0), il.Create(OpCodes.Ldloc, dimension), il.Create(OpCodes.Call, Method("GetLowerBound", 1)), il.Create(OpCodes.Sub), il.Create(OpCodes.Stloc, index),
               il.Create(OpCodes.Ldloc, index), il.Create(OpCodes.Ldarg_0), il.Create(OpCodes.Ldloc, dimension), il.Create(OpCodes.Call, Method("GetLength", 1)),
               il.Create(OpCodes.Blt_Un, inBounds), il.Create(OpCodes.Newobj, Constructor("IndexOutOfRangeException")), il.Create(OpCodes.Throw),
               inBounds, il.Create(OpCodes.Ldarg_0), il.Create(OpCodes.Ldloc, dimension), il.Create(OpCodes.Call, Method("GetLength", 1)), il.Create(OpCodes.Mul),
               il.Create(OpCodes.Ldloc, index), il.Create(OpCodes.Add), il.Create(OpCodes.Stloc, flat),
               il.Create(OpCodes.Ldloc, dimension), il.Create(OpCodes.Ldc_I4_1), il.Create(OpCodes.Add), il.Create(OpCodes.Stloc, dimension),
               condition, il.Create(OpCodes.Ldarg_1), il.Create(OpCodes.Ldlen), il.Create(OpCodes.Conv_I4), il.Create(OpCodes.Blt, loop),
               il.Create(OpCodes.Ldloc, flat), il.Create(OpCodes.Ret)
             })
      il.Append(instruction);
    array.Methods.Add(flatIndex);

    // Value this[int[] indices] { get => this[FlatIndex(indices)]; set => this[FlatIndex(indices)] = value; }
    const MethodAttributes accessor = MethodAttributes.Public | MethodAttributes.HideBySig | MethodAttributes.SpecialName;
    var getter = new MethodDefinition("get_Item", accessor, value) { Parameters = { new ParameterDefinition("indices", ParameterAttributes.None, indicesType) } };
    il = getter.Body.GetILProcessor();
    foreach (var instruction in new[] { il.Create(OpCodes.Ldarg_0), il.Create(OpCodes.Ldarg_0), il.Create(OpCodes.Ldarg_1), il.Create(OpCodes.Call, flatIndex), il.Create(OpCodes.Call, Method("get_Item", 1)), il.Create(OpCodes.Ret) })
      il.Append(instruction);
    var setter = new MethodDefinition("set_Item", accessor, types.Void)
      { Parameters = { new ParameterDefinition("indices", ParameterAttributes.None, indicesType), new ParameterDefinition("value", ParameterAttributes.None, value) } };
    il = setter.Body.GetILProcessor();
    foreach (var instruction in new[] { il.Create(OpCodes.Ldarg_0), il.Create(OpCodes.Ldarg_0), il.Create(OpCodes.Ldarg_1), il.Create(OpCodes.Call, flatIndex), il.Create(OpCodes.Ldarg_2), il.Create(OpCodes.Call, Method("set_Item", 2)), il.Create(OpCodes.Ret) })
      il.Append(instruction);
    array.Methods.Add(getter);
    array.Methods.Add(setter);
    array.Properties.Add(new PropertyDefinition("Item", PropertyAttributes.None, value) { HasThis = true, GetMethod = getter, SetMethod = setter });
  }
}
