// Stand-in for the vendor platform's ExtCreationInfoEx: an extension's creation, and whether this
// side made it.
namespace JetBrains.Rd
{
  public readonly struct ExtCreationInfoEx
  {
    public ExtCreationInfoEx(ExtCreationInfo info, bool isLocal)
    {
      Info = info;
      IsLocal = isLocal;
    }

    public ExtCreationInfo Info { get; }
    public bool IsLocal { get; }
  }
}
