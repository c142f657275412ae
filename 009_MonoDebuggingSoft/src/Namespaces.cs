// Namespaces that files of the soft debugger import and whose types are not built yet (the
// mirrors' metadata-lite view, the soft values) or that they use no type of.
namespace Mono.Debugging.Soft.Values { }
namespace Mono.Debugging.Soft.MetadataLite { }
namespace Mono.Debugging.Soft.MetadataLite.SoftMetadataLite { }
namespace Debugger.Common.FormatCodeModel { }
namespace Mono.Debugging.Client.Values.ValuesFormatting { }
