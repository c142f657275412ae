// Namespaces that files of these parts import but use no type of.
namespace Mono.Debugging.Client.Assemblies { }
namespace Mono.Debugging.Backend.Utils.CommandHandling { }
namespace Mono.Debugging.TypeSystem { }
namespace Mono.Debugging.Win32.MethodSemantics.Factories { }
namespace Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Implementations.Async { }
namespace Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Implementations.Closure { }
namespace JetBrains.Debugger.CorApi.Cache { }
namespace Mono.Debugging.Win32.Evaluation.NewGen.VirtualExecution { }
