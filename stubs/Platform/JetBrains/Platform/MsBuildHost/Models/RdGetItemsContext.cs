// Stand-in for the vendor platform's RdGetItemsContext: which items of a project file to read (the
// item types), and whether with their metadata.
using System.Collections.Generic;

namespace JetBrains.Platform.MsBuildHost.Models
{
  public sealed class RdGetItemsContext
  {
    public RdGetItemsContext(List<string> itemTypes, string condition, bool fillInMetadata)
    {
      ItemTypes = itemTypes;
      Condition = condition;
      FillInMetadata = fillInMetadata;
    }

    public List<string> ItemTypes { get; }
    public string Condition { get; }
    public bool FillInMetadata { get; }
  }
}
