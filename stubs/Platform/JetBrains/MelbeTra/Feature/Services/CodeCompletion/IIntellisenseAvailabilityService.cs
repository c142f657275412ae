// Stand-in for the vendor platform's IIntellisenseAvailabilityService: whether the code completion works in a place.
namespace JetBrains.MelbeTra.Feature.Services.CodeCompletion
{
  public interface IIntellisenseAvailabilityService
  {
  }
}
