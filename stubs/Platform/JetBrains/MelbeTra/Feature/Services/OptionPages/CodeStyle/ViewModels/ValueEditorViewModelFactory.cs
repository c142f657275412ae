// Stand-in for the vendor platform's ValueEditorViewModelFactory: creates the editors of the code
// style pages' values.
namespace JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle.ViewModels
{
  public class ValueEditorViewModelFactory
  {
  }
}
