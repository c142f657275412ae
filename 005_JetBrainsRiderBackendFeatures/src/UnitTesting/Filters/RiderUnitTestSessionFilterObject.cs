/*
 * Adds the text search query to the persisted session filter state. Its marshaller writes the base
 * fields first and the query after them, and reads them back in the same order.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.MelbeTra.UnitTestFramework.Persistence.LevelDb.Marshalling;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.Filters;
using JetBrains.Serialization;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using JetBrains.Util.PersistentMap;

namespace JetBrains.Rider.Backend.Features.UnitTesting.Filters
{
  public class RiderUnitTestSessionFilterObject : UnitTestSessionFilterObject
  {
    public string SearchQuery { get; }

    /// <summary>
    /// searchQuery may be null, and it is kept exactly as given.
    /// </summary>
    public RiderUnitTestSessionFilterObject(UnitTestStatus status, [CanBeNull] [ItemNotNull] ISet<TargetFrameworkId> targetFrameworkIds,
      [CanBeNull] string searchQuery) : base(status, targetFrameworkIds)
    {
      SearchQuery = searchQuery;
    }

    [UnitTestingMarshaller]
    public class Marshaller : IUnsafeMarshaller<RiderUnitTestSessionFilterObject>
    {
      private UnitTestSessionFilterObject.Marshaller myBaseMarshaller = new UnitTestSessionFilterObject.Marshaller();

      public void Marshal(UnsafeWriter writer, RiderUnitTestSessionFilterObject value)
      {
        // Order matters: Unmarshal reads the base part before the string, so any new field has to
        // be appended after the query on both sides.
        myBaseMarshaller.Marshal(writer, value);
        writer.Write(value.SearchQuery);
      }

      public RiderUnitTestSessionFilterObject Unmarshal(UnsafeReader reader)
      {
        UnitTestSessionFilterObject value = myBaseMarshaller.Unmarshal(reader);
        string searchQuery = reader.ReadString();

        // Rebuilds a new object from the base fields plus the query, because the base unmarshaller
        // returns only the base type.
        return new RiderUnitTestSessionFilterObject(value.Status, value.TargetFrameworkIds, searchQuery);
      }
    }
  }
}
