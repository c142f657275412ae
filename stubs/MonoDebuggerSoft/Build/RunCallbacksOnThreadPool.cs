// Build step of the soft-debugger client library as Debian ships it: the library hands a command's
// reply and an invocation's result to their callbacks through delegate BeginInvoke, which .NET
// does not support. This copies the library, queueing each such callback on the thread pool
// instead (ThreadPool.QueueUserWorkItem), which is what BeginInvoke did on .NET Framework and Mono.
using System.Linq;
using Microsoft.Build.Utilities;
using Mono.Cecil;
using Mono.Cecil.Cil;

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
    var patched = new System.IO.MemoryStream();
    module.Write(patched);
    System.IO.File.WriteAllBytes(Output, patched.ToArray());
    return true;
  }
}
