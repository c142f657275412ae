// Stand-in for the vendor IDE's code model: the symbols of a solution, by name.
namespace JetBrains.MelbeTra.Psi.Caches
{
  public interface ISymbolCache
  {
    ISymbolScope GetSymbolScope(LibrarySymbolScope librarySymbolScope, bool caseSensitive);

    /// <summary>The modules of the assemblies that an assembly forwards the type to (none: the stand-in reads no assembly's forwarders).</summary>
    System.Collections.Generic.IEnumerable<JetBrains.MelbeTra.Psi.Modules.IPsiAssemblyModule> GetForwardedToAssemblies(JetBrains.Metadata.Utils.AssemblyNameInfo assemblyName, JetBrains.Metadata.Reader.API.IClrTypeName typeName) =>
      System.Array.Empty<JetBrains.MelbeTra.Psi.Modules.IPsiAssemblyModule>();

    /// <summary>The symbols of a module (with those of its references, where asked).</summary>
    ISymbolScope GetSymbolScope(JetBrains.MelbeTra.Psi.Modules.IPsiModule module, bool withReferences, bool caseSensitive) =>
      GetSymbolScope(withReferences ? LibrarySymbolScope.FULL : LibrarySymbolScope.NONE, caseSensitive);

    /// <summary>The types and namespaces that a file declares (none where the code model parses no file).</summary>
    System.Collections.Generic.IEnumerable<IClrDeclaredElement> GetTypesAndNamespacesInFile(IPsiSourceFile sourceFile) =>
      System.Array.Empty<IClrDeclaredElement>();
  }
}
