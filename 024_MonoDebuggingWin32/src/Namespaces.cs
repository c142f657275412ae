// Files that call the paths' helpers without importing their namespace find them too.
global using DebugPathsUtils = Debugger.Common.PathResolution.DebugPathsUtils;
// Files that name the delegate's source info as DelegateSubscribers.DelegateSourceInfo find the core's.
global using DelegateSubscribers = Mono.Debugging.Client.Values.DelegateSubscribers;
// Namespaces that files of these parts import but use no type of.
namespace Mono.Debugging.Client.Assemblies { }
namespace Mono.Debugging.Backend.Utils.CommandHandling { }
namespace Mono.Debugging.TypeSystem { }
namespace Mono.Debugging.Win32.MethodSemantics.Factories { }
namespace Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Implementations.Async { }
namespace Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Implementations.Closure { }
namespace JetBrains.Debugger.CorApi.Cache { }
namespace Mono.Debugging.Win32.Evaluation.NewGen.VirtualExecution { }
namespace Mono.Debugging.Client.Values.Managed { }
namespace Mono.Debugging.Client.Values.Managed.Array { }
namespace Mono.Debugging.Client.Values.Managed.Object { }
namespace Mono.Debugging.Client.Values.Managed.Pointers { }
namespace Mono.Debugging.Client.Values.Managed.Primitives { }
namespace Mono.Debugging.Client.Values.Managed.Primitives.Classed { }
namespace Mono.Debugging.ConversionXXX { }
namespace Mono.Debugging.MetadataLite.Invocation { }
namespace Mono.Debugging.Win32.CorFunEval { }
namespace Mono.Debugging.Win32.CorMethodCalls { }
// The core's metadata-lite namespaces as some files import them, from the root.
namespace MetadataLite.API { }
namespace MetadataLite.JetMetadataLite { }
namespace MetadataLite.Services { }
namespace Mono.Debugging.Client.Values.ValueRoles { }
