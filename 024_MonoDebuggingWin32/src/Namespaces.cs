// Namespaces that files of these parts import but use no type of.
namespace Mono.Debugging.Client.Assemblies { }
namespace Mono.Debugging.Backend.Utils.CommandHandling { }
namespace Mono.Debugging.TypeSystem { }
