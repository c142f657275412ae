// Stand-in for the vendor platform's GlobalLocationStyle: how an occurrence's location is shown.
namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  public enum GlobalLocationStyle
  {
    None,
    FileName,
    RelativePath
  }
}
