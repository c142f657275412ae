// Stand-in for the vendor platform's ContainerDisplayStyle: what container an occurrence's row names.

namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  public enum ContainerDisplayStyle
  {
    OnlyElement,
    File,
    ContainingType
  }
}
