// Stand-in for the vendor platform's IPresentableStructureElement: an element of a structure, with the object that presents it.
namespace JetBrains.Util
{
  public interface IPresentableStructureElement
  {
    object PresentationObject { get; }
  }
}
