// Stand-in for the vendor platform's TypeElementNodeType: the kind of the type of a type-dependency diagram's node.
namespace JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams.Graph
{
  public enum TypeElementNodeType
  {
    CLASS,
    STRUCT,
    INTERFACE,
    ENUM,
    DELEGATE,
    RECORD,
    UNKNOWN
  }
}
