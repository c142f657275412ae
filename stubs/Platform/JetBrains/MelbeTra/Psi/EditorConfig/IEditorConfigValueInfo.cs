// Stand-in for the vendor platform's IEditorConfigValueInfo: a value of an EditorConfig property,
// its alias and the value's name in its type.
namespace JetBrains.MelbeTra.Psi.EditorConfig
{
  public interface IEditorConfigValueInfo
  {
    string Alias { get; }
    string Description { get; }
    string Value { get; }
  }
}
