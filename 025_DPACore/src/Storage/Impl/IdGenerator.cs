/*
 * Hands out increasing long ids for thirteen kinds of model entities, each from its own counter
 * that survives restarts through one persistent string-to-long map. A counter writes its value to
 * the map only once per thousand ids and again when the lifetime ends, so the stored value can
 * trail the last id issued. On construction, a counter therefore jumps at least one full period
 * past the stored value before issuing anything. This keeps new ids above any id that was handed
 * out but not yet stored. The counters share the map but each uses its own key.
 */
using DPA.Core.Model.Id;
using JetBrains.Annotations;
using JetBrains.Application.PersistentMap;
using JetBrains.Lifetimes;
using JetBrains.Util.PersistentMap;
using System;
using System.Collections.Generic;

namespace DPA.Core.Storage.Impl
{
  [UsedImplicitly]
  public class IdGenerator : IIdGenerator
  {
    /// <summary>
    /// A single persistent counter, whose key in the shared map is the name given to the
    /// constructor.
    /// </summary>
    private class Id
    {
      /// <summary>
      /// Number of ids issued between writes to storage.
      /// </summary>
      private const int WritePeriod = 1000;
      private readonly string myName;
      private readonly IPersistentSortedMap<string, long> myStorage;
      
      /// <summary>
      /// Last id issued, or the start point before the first call.
      /// </summary>
      private long myValue;

      public Id(Lifetime lifetime, [NotNull] string name, [NotNull] IPersistentSortedMap<string, long> storage)
      {
        myName = name;
        myStorage = storage;
        var storedValue = ((IDictionary<string, long>)storage).TryGetValue(name, out var existingValue) ? existingValue : 0;
        // Rounds the stored value down to a whole period and adds two periods. For example, stored
        // 3456 gives 3000 + 2000 = 5000, so the first id is 5001. A missing key counts as 0,
        // giving a start of 2000.
        myValue = (storedValue / WritePeriod + 2) * WritePeriod;
        // Records the new start point at once, so a later restart begins past it even if no id
        // reaches the next multiple of the period.
        Store();

        // Final write, so a normal shutdown keeps the exact last value.
        lifetime.OnTermination(Store);
      }

      private void Store()
      {
        ((IDictionary<string, long>)myStorage)[myName] = myValue;
      }

      public long GetNextId()
      {
        // Increments before returning, so ids begin at one above the start point.
        myValue++;
        // Writes only when the value lands on a multiple of the period, such as 6000, which bounds
        // how far storage can trail.
        if (myValue % WritePeriod == 0)
        {
          Store();
        }
        return myValue;
      }
    }

    private readonly Id myLastStringId;
    private readonly Id myLastModuleId;
    private readonly Id myLastMethodId;
    private readonly Id myLastDocumentId;
    private readonly Id myLastMethodNamePartsId;
    private readonly Id myLastSequencePointId;
    private readonly Id myLastSessionId;
    private readonly Id myLastStackFrameId;
    private readonly Id myLastStackTraceId;
    private readonly Id myLastSuspicionId;
    private readonly Id myLastIssueId;
    private readonly Id myLastModuleInstanceId;
    private readonly Id myLastMethodInstanceId;

    public IdGenerator(Lifetime lifetime, [NotNull] IStorageScope storageScope)
    {
      if (storageScope == null) throw new ArgumentNullException(nameof(storageScope));
      // One map named "IdGenerator" holds every counter, keyed by the strings below. Changing a
      // key string makes that counter start from zero on the next run.
      var map = storageScope.GetMap(
        "IdGenerator", UnsafeMarshallers.UnicodeStringMarshaller, UnsafeMarshallers.LongMarshaller, true);
      myLastStringId = new Id(lifetime, "StringId", map);
      myLastModuleId = new Id(lifetime, "ModuleId", map);
      myLastMethodId = new Id(lifetime, "MethodId", map);
      myLastDocumentId = new Id(lifetime, "DocumentId", map);
      myLastMethodNamePartsId = new Id(lifetime, "MethodNamePartsId", map);
      myLastSequencePointId = new Id(lifetime, "SequencePointId", map);
      myLastSessionId = new Id(lifetime, "SessionId", map);
      myLastStackFrameId = new Id(lifetime, "StackFrameId", map);
      myLastStackTraceId = new Id(lifetime, "StackTraceId", map);
      // The suspicion counter is stored under the key "OccurrenceId", not a key matching its field
      // name.
      myLastSuspicionId = new Id(lifetime, "OccurrenceId", map);
      myLastIssueId = new Id(lifetime, "IssueId", map);
      myLastModuleInstanceId = new Id(lifetime, "ModuleInstanceId", map);
      myLastMethodInstanceId = new Id(lifetime, "MethodInstanceId", map);
    }

    /// <summary>
    /// Each Next method takes the next value from its own counter and wraps it in the matching
    /// typed id. The counters do not share a sequence, so ids of different kinds can hold equal
    /// numbers.
    /// </summary>
    public StringId NextStringId()
    {
      return new StringId(myLastStringId.GetNextId());
    }

    public ModuleId NextModuleId()
    {
      return new ModuleId(myLastModuleId.GetNextId());
    }

    public MethodId NextMethodId()
    {
      return new MethodId(myLastMethodId.GetNextId());
    }

    public DocumentId NextDocumentId()
    {
      return new DocumentId(myLastDocumentId.GetNextId());
    }

    public MethodNamePartsId NextMethodNamePartsId()
    {
      return new MethodNamePartsId(myLastMethodNamePartsId.GetNextId());
    }

    public SequencePointId NextSequencePointId()
    {
      return new SequencePointId(myLastSequencePointId.GetNextId());
    }

    public SessionId NextSessionId()
    {
      return new SessionId(myLastSessionId.GetNextId());
    }

    public StackFrameId NextStackFrameId()
    {
      return new StackFrameId(myLastStackFrameId.GetNextId());
    }

    public StackTraceId NextStackTraceId()
    {
      return new StackTraceId(myLastStackTraceId.GetNextId());
    }

    public OccurrenceId NextSuspicionId()
    {
      return new OccurrenceId(myLastSuspicionId.GetNextId());
    }

    public IssueId NextIssueId()
    {
      return new IssueId(myLastIssueId.GetNextId());
    }

    public ModuleInstanceId NextModuleInstanceId()
    {
      return new ModuleInstanceId(myLastModuleInstanceId.GetNextId());
    }

    public MethodInstanceId NextMethodInstanceId()
    {
      return new MethodInstanceId(myLastMethodInstanceId.GetNextId());
    }
  }
}
