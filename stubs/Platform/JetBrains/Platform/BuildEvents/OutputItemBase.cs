// Stand-in for the vendor platform's OutputItemBase: an item of a build's output, of a project (by its id) or of none.
namespace JetBrains.Platform.BuildEvents
{
  public abstract class OutputItemBase
  {
    protected OutputItemBase(OutputKind outKind, int? projectId)
    {
      OutKind = outKind;
      ProjectId = projectId;
    }

    public OutputKind OutKind { get; }
    public int? ProjectId { get; }
  }
}
