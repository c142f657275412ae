// Stand-in for the vendor platform's PE reader: the kind of a module's debug information (the
// values of the PE debug directory's entry types).
namespace JetBrains.Metadata.Utils.PE.Directories
{
  public enum DebugInfoType
  {
    IMAGE_DEBUG_TYPE_UNKNOWN = 0,
    /// <summary>A Windows (MSF) pdb.</summary>
    IMAGE_DEBUG_TYPE_CODEVIEW = 2,
    /// <summary>A portable pdb.</summary>
    IMAGE_DEBUG_TYPE_EMBEDDED_PORTABLE_PDB = 17,
    Windows = IMAGE_DEBUG_TYPE_CODEVIEW,
    Portable = IMAGE_DEBUG_TYPE_EMBEDDED_PORTABLE_PDB
  }
}
