// Stand-in for the vendor platform's IGeneratorElement: an element a generate action offers for choice.
namespace JetBrains.MelbeTra.Feature.Services.Generate
{
  public interface IGeneratorElement
  {
    /// <summary>The group the element is shown under (null for none, a CascadeGroup for several levels).</summary>
    object GetGroupingObject();
  }
}
