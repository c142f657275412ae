using System;

namespace Debugger.Common
{
  /// <summary>Where the symbols of a module may be read from when a frame or a method is presented.</summary>
  [Flags]
  public enum SymbolsSourceType
  {
    None = 0,
    /// <summary>The module's image and its metadata.</summary>
    ImageAndMetadata = 1 << 0,
    /// <summary>A pdb file found for the module.</summary>
    PdbFile = 1 << 1,
    /// <summary>Symbols the runtime's debug loader hands over.</summary>
    DbgLoader = 1 << 2,
    /// <summary>Symbols found by reading files from disk.</summary>
    FileIO = 1 << 3,
    /// <summary>Only modules already loaded are looked at; none is loaded for it.</summary>
    OnlyAvailableModules = 1 << 4,
    MetadataAndSymbols = ImageAndMetadata | PdbFile,
    FullDebugSymbols = PdbFile | DbgLoader | FileIO,
    AllSyms = ImageAndMetadata | FullDebugSymbols,
    /// <summary>What is available now, without loading anything.</summary>
    Actual = AllSyms | OnlyAvailableModules
  }
}
