/*
 * Stores stack traces and everything they point to as deduplicated records in one table per kind.
 * Children are persisted before parents, so each record can hold its children's ids: frames before
 * their trace; owner method, name parts and module before a method; document before a sequence
 * point. A table returns the existing id for a record it already holds, including records from
 * earlier runs, and draws a new id only for a new record. Loading walks the same chain back.
 * Traces and methods are cached by id, so repeated persists and loads return one shared object.
 */
using System.Collections.Generic;
using System.Linq;
using DPA.Core.Model;
using DPA.Core.Model.Id;
using DPA.Core.Storage.CollectorStorage;
using DPA.Core.Storage.Impl.Util;
using JetBrains.Serialization;
using JetBrains.Util.PersistentMap;

namespace DPA.Core.Storage.Impl
{
  /// <summary>
  /// Keeps the stack traces of the suspicions and all they refer to (frames, methods, their name
  /// parts, modules, sequence points, documents) and the sessions, in the storage's maps: each
  /// record once, under the id it was first stored with. Records stored in an earlier run are read
  /// back when asked for.
  /// </summary>
  public class SuspicionCache : ISuspicionCache, IMetadataCache
  {
    private readonly IIdGenerator myIds;
    private readonly IStringStorage myStrings;
    private readonly Table<StackTraceId, Dal.StackTrace> myStackTraces;
    private readonly Table<StackFrameId, Dal.StackFrame> myStackFrames;
    private readonly Table<MethodId, Dal.Method> myMethods;
    private readonly Table<MethodNamePartsId, Dal.MethodNameParts> myNameParts;
    private readonly Table<ModuleId, Dal.Module> myModules;
    private readonly Table<SequencePointId, Dal.SequencePoint> mySequencePoints;
    private readonly Table<DocumentId, Dal.Document> myDocuments;
    private readonly Table<SessionId, Dal.SessionInfo> mySessions;
    /// <summary>
    /// Traces and methods built or loaded so far, keyed by id; persisting or loading an id that is
    /// already here returns this object instead of a new one.
    /// </summary>
    private readonly Dictionary<StackTraceId, StackTrace> myLoadedStackTraces = new Dictionary<StackTraceId, StackTrace>();
    private readonly Dictionary<MethodId, Method> myLoadedMethods = new Dictionary<MethodId, Method>();
    /// <summary>
    /// Guards the tables and the two caches. Table does no locking of its own, so every path into a
    /// table takes this lock first; the private helpers run only under it.
    /// </summary>
    private readonly object myLock = new object();

    public SuspicionCache(IStorageScope storage, IIdGenerator ids, IStringStorage strings)
    {
      myIds = ids;
      myStrings = strings;
      // A trace record holds an array of frame ids, so it uses its own marshaller instead of the
      // blittable one.
      myStackTraces = new Table<StackTraceId, Dal.StackTrace>(storage.GetMap("stack_traces", StackTraceId.UnsafeMarshaller, Dal.StackTrace.UnsafeMarshaller, true));
      myStackFrames = Table.Of(storage, "stack_frames", StackFrameId.UnsafeMarshaller, BlittableMarshaller<Dal.StackFrame>.Instance);
      myMethods = Table.Of(storage, "methods", MethodId.UnsafeMarshaller, BlittableMarshaller<Dal.Method>.Instance);
      myNameParts = Table.Of(storage, "method_name_parts", MethodNamePartsId.UnsafeMarshaller, BlittableMarshaller<Dal.MethodNameParts>.Instance);
      myModules = Table.Of(storage, "modules", ModuleId.UnsafeMarshaller, BlittableMarshaller<Dal.Module>.Instance);
      mySequencePoints = Table.Of(storage, "sequence_points", SequencePointId.UnsafeMarshaller, BlittableMarshaller<Dal.SequencePoint>.Instance);
      myDocuments = new Table<DocumentId, Dal.Document>(storage.GetMap("documents", DocumentId.UnsafeMarshaller, Dal.Document.UnsafeMarshaller, true));
      mySessions = Table.Of(storage, "sessions", SessionId.UnsafeMarshaller, BlittableMarshaller<Dal.SessionInfo>.Instance);
    }

    public StackTrace PersistStackTrace(StackTrace stackTrace)
    {
      lock (myLock)
      {
        // Frames are stored first because the trace record is made of their ids; a null frame
        // stays null and is stored as the empty frame id.
        var frames = stackTrace.StackFrames.Select(PersistFrame).ToArray();
        // When an equal record is already held, GetOrAdd returns that record's id without drawing
        // a new one.
        var id = myStackTraces.GetOrAdd(new Dal.StackTrace(frames.Select(frame => frame?.Id ?? StackFrameId.Empty).ToArray()), myIds.NextStackTraceId);
        // If this id is already cached, the cached trace is returned and the frames just built are
        // dropped.
        if (!myLoadedStackTraces.TryGetValue(id, out var persisted))
          myLoadedStackTraces[id] = persisted = new StackTrace(id, frames);
        return persisted;
      }
    }

    public StackTrace GetStackTrace(StackTraceId id)
    {
      lock (myLock)
      {
        if (myLoadedStackTraces.TryGetValue(id, out var loaded)) return loaded;
        // Empty frame ids come back as null frames, which reverses what PersistStackTrace stores.
        var frames = myStackTraces.Load(id).StackFrames.Select(frameId => frameId.IsEmpty ? null : LoadFrame(frameId)).ToArray();
        return myLoadedStackTraces[id] = new StackTrace(id, frames);
      }
    }

    public SessionInfo PersistSession(SessionInfo sessionInfo)
    {
      // A session that already has an id is returned as it is, without taking the lock.
      if (!sessionInfo.Id.IsEmpty) return sessionInfo;
      lock (myLock)
      {
        var dal = new Dal.SessionInfo(myStrings.PersistString(sessionInfo.ProcessName).Id, myStrings.PersistString(sessionInfo.ProcessPath).Id, sessionInfo.StartTimestamp);
        var id = mySessions.GetOrAdd(dal, myIds.NextSessionId);
        // The caller's SessionInfo is not changed; only the returned copy carries the id.
        return new SessionInfo(id, sessionInfo.ProcessName, sessionInfo.ProcessPath, sessionInfo.StartTimestamp);
      }
    }

    public SessionInfo GetSession(SessionId id)
    {
      lock (myLock)
      {
        var dal = mySessions.Load(id);
        return new SessionInfo(id, myStrings.LoadString(dal.ProcessName), myStrings.LoadString(dal.ProcessPath), dal.StartTimestamp);
      }
    }

    public Method PersistMethod(Method method)
    {
      if (method == null) return null;
      lock (myLock)
      {
        // A method that already has an id is taken as stored and returned unchanged.
        if (!method.Id.IsEmpty) return method;
        // The method record holds its owner's id, so the owner is persisted first. This recurses
        // up the owner chain until it reaches a null owner, and the lock is reentrant for that
        // recursion.
        var owner = PersistMethod(method.OwnerMethod);
        var nameParts = method.NameParts;
        var namePartsId = myNameParts.GetOrAdd(new Dal.MethodNameParts(myStrings.PersistString(nameParts.NamespaceAndType).Id,
          myStrings.PersistString(nameParts.Name).Id, myStrings.PersistString(nameParts.EtwSignature).Id), myIds.NextMethodNamePartsId);
        // No module gives the empty id, a module without an id is stored by its name, and a module
        // that already has an id keeps it.
        var moduleId = method.Module == null ? ModuleId.Empty
          : method.Module.Id.IsEmpty ? myModules.GetOrAdd(new Dal.Module(myStrings.PersistString(method.Module.Name).Id), myIds.NextModuleId) : method.Module.Id;
        var id = myMethods.GetOrAdd(new Dal.Method(namePartsId, owner?.Id ?? MethodId.Empty, moduleId), myIds.NextMethodId);
        if (!myLoadedMethods.TryGetValue(id, out var persisted))
        {
          var module = method.Module == null ? null : new Module(moduleId, method.Module.Name);
          myLoadedMethods[id] = persisted = new Method(id, nameParts, owner, module) { AsyncDeclarationMethod = method.AsyncDeclarationMethod };
        }
        return persisted;
      }
    }

    /// <summary>
    /// Frames are not cached: each call builds a new frame object, even when its record already
    /// exists.
    /// </summary>
    private StackFrame PersistFrame(StackFrame frame)
    {
      if (frame == null) return null;
      var method = PersistMethod(frame.Method);
      var sequencePoint = PersistSequencePoint(frame.SequencePoint);
      // A missing method or a missing sequence point is stored as the empty id next to the IL
      // offset.
      var id = myStackFrames.GetOrAdd(new Dal.StackFrame(method?.Id ?? MethodId.Empty, sequencePoint?.Id ?? SequencePointId.Empty, frame.IlOffset), myIds.NextStackFrameId);
      return new StackFrame(id, method, sequencePoint, frame.IlOffset);
    }

    private SequencePoint PersistSequencePoint(SequencePoint sequencePoint)
    {
      if (sequencePoint == null || !sequencePoint.Id.IsEmpty) return sequencePoint;
      var document = sequencePoint.Document;
      // A document record is the id of its URL string together with its checksum algorithm and
      // checksum.
      var documentId = document == null ? DocumentId.Empty
        : myDocuments.GetOrAdd(new Dal.Document(myStrings.PersistString(document.Url).Id, document.ChecksumAlgorithmId, document.Checksum), myIds.NextDocumentId);
      var id = mySequencePoints.GetOrAdd(new Dal.SequencePoint(sequencePoint.Position, documentId), myIds.NextSequencePointId);
      var persistedDocument = document == null ? null : new Document(documentId, document.Url, document.ChecksumAlgorithmId, document.Checksum);
      return new SequencePoint(id, persistedDocument, sequencePoint.Position);
    }

    /// <summary>
    /// Rebuilds a frame from its record. The sequence point and the document are built only when
    /// their ids are not empty, and the method comes through the method cache.
    /// </summary>
    private StackFrame LoadFrame(StackFrameId id)
    {
      var dal = myStackFrames.Load(id);
      SequencePoint sequencePoint = null;
      if (!dal.SequencePointId.IsEmpty)
      {
        var dalPoint = mySequencePoints.Load(dal.SequencePointId);
        Document document = null;
        if (!dalPoint.DocumentId.IsEmpty)
        {
          var dalDocument = myDocuments.Load(dalPoint.DocumentId);
          document = new Document(dalPoint.DocumentId, myStrings.LoadString(dalDocument.Url), dalDocument.ChecksumAlgorithmId, dalDocument.Checksum);
        }
        sequencePoint = new SequencePoint(dal.SequencePointId, document, dalPoint.DocumentPosition);
      }
      return new StackFrame(id, LoadMethod(dal.MethodId), sequencePoint, dal.IlOffset);
    }

    /// <summary>
    /// Shares myLoadedMethods with PersistMethod, so a method persisted in this run comes back as
    /// that same object.
    /// </summary>
    private Method LoadMethod(MethodId id)
    {
      if (id.IsEmpty) return null;
      if (myLoadedMethods.TryGetValue(id, out var loaded)) return loaded;
      var dal = myMethods.Load(id);
      var parts = myNameParts.Load(dal.NamePartsId);
      var nameParts = new MethodNameParts(myStrings.LoadString(parts.NamespaceAndType), myStrings.LoadString(parts.Name), myStrings.LoadString(parts.Signature));
      var module = dal.ModuleId.IsEmpty ? null : new Module(dal.ModuleId, myStrings.LoadString(myModules.Load(dal.ModuleId).NameId));
      // The owner is loaded first; an empty owner id returns null, which ends the recursion.
      return myLoadedMethods[id] = new Method(id, nameParts, LoadMethod(dal.OwnerMethodId), module);
    }

    /// <summary>
    /// A non-generic holder, so that Of can infer its type arguments from the marshallers passed to
    /// it.
    /// </summary>
    private static class Table
    {
      public static Table<TId, TValue> Of<TId, TValue>(IStorageScope storage, string name, IUnsafeMarshaller<TId> ids, IUnsafeMarshaller<TValue> values) =>
        new Table<TId, TValue>(storage.GetMap(name, ids, values, true));
    }

    /// <summary>A map of records by id, with the ids of the records it holds, so that each is stored once.</summary>
    private sealed class Table<TId, TValue>
    {
      private readonly IPersistentSortedMap<TId, TValue> myMap;
      /// <summary>
      /// Filled from the whole map when the table is built, so records from earlier runs are found
      /// by value; if two ids hold equal values, the one enumerated last wins.
      /// </summary>
      private readonly Dictionary<TValue, TId> myIdsByValue = new Dictionary<TValue, TId>();

      public Table(IPersistentSortedMap<TId, TValue> map)
      {
        myMap = map;
        foreach (var pair in map) myIdsByValue[pair.Value] = pair.Key;
      }

      /// <summary>
      /// nextId is called only for a value the table does not hold yet; the value is then written
      /// to the map and to the index.
      /// </summary>
      public TId GetOrAdd(TValue value, System.Func<TId> nextId)
      {
        if (myIdsByValue.TryGetValue(value, out var id)) return id;
        id = nextId();
        myMap[id] = value;
        myIdsByValue.Add(value, id);
        return id;
      }

      public TValue Load(TId id) => myMap[id];
    }
  }
}
