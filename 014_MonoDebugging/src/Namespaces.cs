// Part 022 declares some of this library's namespaces at the root (TypeSystem, Threading, ...),
// while other files import them under the library's own prefix (Mono.Debugging.TypeSystem, ...),
// and the metadata-lite namespaces the other way round. Every namespace exists in both forms, and
// the one that holds the types is imported everywhere, so either kind of import resolves.
global using Threading;
global using TypeSystem;
global using TypeSystem.KnownTypes;
global using TypeSystem.KnownTypes.Predefined;
global using Mono.Debugging.MetadataLite.API;
global using Mono.Debugging.MetadataLite.API.Formatting;
global using Mono.Debugging.MetadataLite.JetMetadataLite;
global using Mono.Debugging.MetadataLite.Services;
// Files that name types as JetMetadataLite.X (from Mono.Debugging.MetadataLite) find them too.
global using JetMetadataLite = Mono.Debugging.MetadataLite.JetMetadataLite;
// Files that name the platform's logger as Logging.Logger find it too.
global using Logging = JetBrains.Util.Logging;
// The value errors stand under the backend's name and the client's; files that import both mean the backend's.
global using ValueErrors = Mono.Debugging.Backend.Values.ValueReferences.ValueErrors;
// The tasks' ids stand where the CLR debugger's task processor imports them; the core's task processor finds them too.
global using Mono.Debugging.Client.TasksView.Tasks;

namespace Mono.Debugging.Threading { }
namespace Mono.Debugging.TypeSystem { }
namespace Mono.Debugging.TypeSystem.KnownTypes { }
namespace Mono.Debugging.TypeSystem.KnownTypes.Predefined { }
namespace MetadataLite.API { }
namespace MetadataLite.API.Formatting { }
namespace MetadataLite.JetMetadataLite { }
namespace MetadataLite.Services { }

// Namespaces that files of these parts import but use no type of.
namespace Mono.Debugging.Frames.Classification { }
namespace Mono.Debugging.Frames.Processing.Stack { }
namespace Mono.Debugging.Async.Parser.Processors.Continuations.Utils { }
namespace Mono.Debugging.Client.Values.Roles.Typed { }
namespace Mono.Debugging.Backend.Evaluation { }
namespace Mono.Debugging.Backend.Evaluation.Expressions { }
namespace Mono.Debugging.Backend.EvaluateData { }
namespace Mono.Debugging.Soft { }
namespace Mono.Debugging.Soft.Interpreter { }
namespace JetBrains.Debugger.Model.Plugins.Mono { }
namespace JetBrains.Core.Actions { }
namespace Mono.Debugging.Commons.Exceptions { }
namespace JetBrains.Diagnostics.StringInterpolation { }
namespace JetBrains.Util.DataStructures { }
namespace Mono.Debugging.Backend.Values.FrameServices { }
namespace Mono.Debugging.Client.TypeValues { }
namespace JetBrains.Util.Extension { }
namespace JetBrains.Metadata.EditAndContinue { }
