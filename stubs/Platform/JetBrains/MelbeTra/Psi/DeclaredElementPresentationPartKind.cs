// Stand-in for the vendor platform's DeclaredElementPresentationPartKind: the kinds of the parts of an element's presentation.
namespace JetBrains.MelbeTra.Psi
{
  public enum DeclaredElementPresentationPartKind
  {
    Keyword,
    Class,
    Namespace,
    Method,
    Field,
    Property,
    Event,
    Parameter,
    Variable,
    Identifier,
    MethodName,
    NamespaceName,
    TypeName,
    FieldName,
    RemarkElement,
    TypeParameterName,
    ExceptionReference
  }
}
