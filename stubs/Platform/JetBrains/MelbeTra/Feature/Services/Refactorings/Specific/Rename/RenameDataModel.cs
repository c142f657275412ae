// Stand-in for the vendor platform's options of a rename.
namespace JetBrains.MelbeTra.Feature.Services.Refactorings.Specific.Rename
{
  public class RenameDataModel
  {
    public bool HasUI { get; set; } = true;
    public bool ChangeTextOccurrences { get; set; }
    public bool CreateRenameConfirmationPage { get; set; } = true;
    public bool RenameDerived { get; set; } = true;
    public bool RenameDependantFiles { get; set; } = true;
  }
}
