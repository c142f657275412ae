// Namespaces that files of the soft debugger import and whose types are not built yet (the
// soft values) or that they use no type of.
namespace MetadataLite.API { }
namespace Debugger.Common.FormatCodeModel { }
namespace Mono.Debugging.Client.Values.ValuesFormatting { }
