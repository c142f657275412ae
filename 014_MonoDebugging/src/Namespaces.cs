// Part 022 declares some of this library's namespaces at the root (TypeSystem, Threading, ...),
// while other files import them under the library's own prefix (Mono.Debugging.TypeSystem, ...),
// and the metadata-lite namespaces the other way round. Every namespace exists in both forms, and
// the one that holds the types is imported everywhere, so either kind of import resolves.
global using Threading;

namespace Mono.Debugging.Threading { }
