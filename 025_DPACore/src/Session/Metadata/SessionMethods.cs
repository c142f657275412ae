/*
 * Builds per-method tables from ETW managed function records, which are read from three streaming
 * sections in lockstep. Each record is turned into a MethodLoad, stored at its index with the
 * module's sequence points, and announced through OnMethodLoad. Method offsets and module loads
 * that arrive on their own fill the same tables. Lookups answer from the tables, and some of them
 * first read the rest of the stream. The readers stay null until SectionsLoaded fires; when
 * RundownFinished fires, every remaining record is read.
 */
using System;
using System.Collections.Generic;
using DPA.Core.DataCollector.Dal.Clr;
using DPA.Core.Model.Id;
using DPA.Core.Persistence.Util;
using DPA.Core.Session.Impl;
using DPA.Core.Storage.Dal;
using DPA.Core.Util;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Common.Util.MemoryMappedStorage;
using JetBrains.Diagnostics;
using JetBrains.DotTrace.Dal.Timeline.NewMetadata.Readers.ETW.Managed.Function;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Access;
using JetBrains.Util;
using JetBrains.Util.DataStructures;
using JetBrains.Util.DataStructures.Collections;
using JetBrains.Util.Logging;
using JoinedSequencePoint = DPA.Core.Model.Session.JoinedSequencePoint;
using MetadataMethod = DPA.Core.Model.Session.MetadataMethod;
using MetadataModule = DPA.Core.Model.Session.MetadataModule;
using SequencePoint = DPA.Core.Model.Session.SequencePoint;

namespace DPA.Core.Session.Metadata
{
  [UsedImplicitly]
  public class SessionMethods : ISessionMethods
  {
    [NotNull] private readonly IClrEvents myClrEvents;
    private readonly ISessionModules mySessionModules;
    /// <summary>
    /// The number of records read so far. It is passed as the first MethodLoad argument, so the
    /// first record gets 0, the second 1, and so on.
    /// </summary>
    private int myReadMethodsCount; 
    /// <summary>
    /// These three readers are advanced together, so the current record of each describes the same
    /// method.
    /// </summary>
    private IStreamingSectionEnumerator<ETWManagedFunction> myETWManagedFunctionReader;
    private IStreamingSectionEnumerator<ETWManagedFunctionResolveData> myETWManagedFunctionResolveDataReader;
    private IStreamingSectionEnumerator<ETWManagedFunctionData> myETWManagedFunctionDataReader;

    /// <summary>
    /// These tables are indexed by managed method index and grown with Extend before any slot is
    /// written. A null slot means no data for that method.
    /// </summary>
    private ChunkList<MetadataMethod> MetadataMethods { get; } = new();
    private ChunkList<SequencePoint[]> SequencePoints { get; } = new();
    private ChunkList<ILToNativeMap?> ILToNativeMaps { get; } = new();
    /// <summary>
    /// Maps a state machine's method index to the index of the method that declares it.
    /// </summary>
    private readonly Dictionary<int, int> myAsyncMethodDeclarations = new();
    /// <summary>
    /// Keyed by the persisted model method's Id rather than by index, so a hash can be looked up
    /// from a Model.Method alone.
    /// </summary>
    private readonly Dictionary<MethodId, MethodBodyHash> myIlHashByMethodId = new();
    private Dictionary<int, Model.Method> ModelMethods { get; } = new();

    public SessionMethods(Lifetime lifetime, [NotNull] IClrEvents clrEvents, [NotNull] ISessionModules sessionModules, IStreamingSections streamingSections)
    {
      myClrEvents = clrEvents;
      mySessionModules = sessionModules ?? throw new ArgumentNullException(nameof(sessionModules));
      mySessionModules.OnMetadataModuleLoad.Advise(lifetime, ProcessModuleLoad);
      clrEvents.OnMethodOffsets.Advise(lifetime, ProcessMethodOffsets);
      streamingSections.SectionsLoaded.Advise_RaisingFront(lifetime, () =>
      {
        myETWManagedFunctionReader = streamingSections.ETWManagedFunctionReader;
        myETWManagedFunctionResolveDataReader = streamingSections.ETWManagedFunctionResolveDataReader;
        myETWManagedFunctionDataReader = streamingSections.ETWManagedFunctionDataReader;
      });
      clrEvents.RundownFinished.Advise(lifetime, _ =>
      {
        // Reading is skipped if the sections have not been loaded yet.
        if (myETWManagedFunctionReader != null)
        {
          ourLogger.Verbose($"ProcessAllMethods on {nameof(clrEvents.RundownFinished)}");
          ProcessAllMethods();
        }
      });
    }

    /// <summary>
    /// Only the function reader's result ends the stream. The other two readers are moved to stay
    /// aligned with it, and their results are not checked.
    /// </summary>
    private bool MoveNextMethod()
    {
      if (!myETWManagedFunctionReader.MoveNext())
        return false;
      myETWManagedFunctionDataReader.MoveNext();
      myETWManagedFunctionResolveDataReader.MoveNext();
      return true;
    }

    /// <summary>
    /// The readers stream forward, so this resumes after the last record any earlier call consumed
    /// and reads to the end.
    /// </summary>
    public void ProcessAllMethods()
    {
      while (MoveNextMethod())
      {
        LoadCurrentMethod();
        myReadMethodsCount++;
      }
    }

    /// <summary>
    /// Reads forward until a record matches both the token and its module's MVID. Every record
    /// passed along the way stays loaded. If a token matches but the MVID differs, the search goes
    /// on, and when the stream runs out the index is -1.
    /// </summary>
    public bool ProcessMethodsUntilMetadataToken(Guid mvid, MetadataToken methodToken, out int managedMethodIndex)
    {
      while (MoveNextMethod())
      {
        var currentMethod = LoadCurrentMethod();
        ++myReadMethodsCount;
        if (currentMethod.Token == methodToken)
        {
          if (mySessionModules.GetMetadataModule(currentMethod.ManagedModuleIndex).Mvid == mvid)
          {
            managedMethodIndex = currentMethod.ManagedMethodIndex;
            return true;
          }
        }
      }

      managedMethodIndex = -1;
      return false;
    }

    /// <summary>
    /// The call tree node index is not used; all remaining methods are read.
    /// </summary>
    public void ProcessMethodsUntilCallTreeNodeIndex(int callTreeNodeIndex)
    {
      ProcessAllMethods();
    }
    
    private MethodLoad LoadCurrentMethod()
    {
      var function = myETWManagedFunctionReader.Current;        
      var metadata = myETWManagedFunctionDataReader.Current;
      var address = myETWManagedFunctionResolveDataReader.Current;
      ourLogger.Trace($"{nameof(LoadCurrentMethod)} Id: {myReadMethodsCount}, {function}, {metadata}, {address}");

      // Modules are read first so that the module index in this record can be resolved in
      // ProcessMethodLoad.
      mySessionModules.ReadModules();
      var methodLoad = new MethodLoad(
        myReadMethodsCount,
        (int)function.ModuleUID.Index,
        function.Token.Value,
        address.Size,
        address.StartAddress,
        metadata.NamespaceWithClass,
        metadata.Method,
        metadata.Signature,
        address.CallTreeOffset);
      // The tables are filled before OnMethodLoad fires, so subscribers can already query this
      // method.
      ProcessMethodLoad(methodLoad);
      ourLogger.Trace(methodLoad.ToString());
      myClrEvents.OnMethodLoad.Fire(methodLoad);
      return methodLoad;
    }
 
    private void ProcessMethodOffsets(MethodOffsets methodOffsets)
    {
      // Offsets can arrive before the method load, so the list is grown here. ProcessMethodLoad
      // only extends this list and leaves an existing map in place.
      if (ILToNativeMaps.Count <= methodOffsets.ManagedMethodIndex)
        ILToNativeMaps.Extend(methodOffsets.ManagedMethodIndex + 1);
      ILToNativeMaps[methodOffsets.ManagedMethodIndex] =
        new ILToNativeMap(methodOffsets.IlOffsets, methodOffsets.NativeOffsets);
    }
    
    private void ProcessModuleLoad(MetadataModule metadataModule)
    {
      // When module metadata arrives, sequence points are filled for every method already
      // registered in the module's Methods.
      foreach (var (methodToken, methodIndex) in metadataModule.Methods)
        SequencePoints[methodIndex] = metadataModule.ModulePdb.GetSequencePoints(methodToken);
    }

    private void ProcessMethodLoad(MethodLoad methodLoad)
    {
      var index = methodLoad.ManagedMethodIndex;
      // MetadataMethods and SequencePoints grow together, so their counts stay equal.
      if (MetadataMethods.Count <= index)
      {
        MetadataMethods.Extend(index + 1);
        SequencePoints.Extend(index + 1);
      }
      if (ILToNativeMaps.Count <= index)
        ILToNativeMaps.Extend(index + 1);

      MetadataMethods[index] = new MetadataMethod(methodLoad);
      var module = mySessionModules.GetMetadataModule(methodLoad.ManagedModuleIndex);
      // Registering the token here lets TryGetMetadataMethod and ProcessModuleLoad find this index
      // by token.
      module.Methods[methodLoad.Token] = index;
      SequencePoints[index] =  module.ModulePdb.GetSequencePoints(methodLoad.Token);
    }

    /// <summary>
    /// Only writes trace output and changes no state.
    /// </summary>
    public void LogStackFrameResolveInfo(int managedMethodIndex, int nativeOffset, int ilOffset, int? ilNextOffset, bool accurateNext, JoinedSequencePoint? joinedSequencePoint)
    {
      ourLogger.Trace($"{nativeOffset:x8} -> {ilOffset:x8} ({ilNextOffset ?? -1:x8}, {accurateNext}), {joinedSequencePoint}");

      if (MetadataMethods.Count <= managedMethodIndex)
      {
        ourLogger.Warn($"{nameof(managedMethodIndex)} {managedMethodIndex} is out of range {MetadataMethods.Count}");
        return;
      }
      ourLogger.Trace(MetadataMethods[managedMethodIndex].MethodNameParts.ToString());
      if (ILToNativeMaps.Count > managedMethodIndex &&
          ILToNativeMaps[managedMethodIndex] != null)
        for (var i = 0; i < ILToNativeMaps[managedMethodIndex].Value.NativeOffsets.Length; i++)
          ourLogger.Trace($"{ILToNativeMaps[managedMethodIndex].Value.NativeOffsets[i]:x8} {ILToNativeMaps[managedMethodIndex].Value.IlOffsets[i]:x8}");
      if (SequencePoints.Count > managedMethodIndex && SequencePoints[managedMethodIndex] != null)
        foreach (var sequencePoint in SequencePoints[managedMethodIndex])
          ourLogger.Trace($"{sequencePoint}");
    }

    public bool TryGetILToNativeMap(int managedMethodIndex, out ILToNativeMap iLToNativeMap)
    {
      iLToNativeMap = default;
      // Returns false both for an index past the end and for a loaded method that has no offsets
      // yet.
      if (ILToNativeMaps.Count <= managedMethodIndex)
        return false;
      var value = ILToNativeMaps[managedMethodIndex];
      if (!value.HasValue)
        return false;
      iLToNativeMap = value.Value;
      return true;
    }

    public bool TryGetSequencePoints(int managedMethodIndex, out SequencePoint[] sequencePoints)
    {
      sequencePoints = null;
      if (SequencePoints.Count <= managedMethodIndex)
        return false;

      sequencePoints = SequencePoints[managedMethodIndex];
      // Returns false if the slot is null, for example when the PDB gave no points.
      return sequencePoints != null;
    }

    public bool TryGetMetadataMethod(Guid mvid, MetadataToken methodToken, out int managedMethodIndex)
    {
      // The fast path uses already-registered tokens. On a miss, the whole stream is read and the
      // lookup is tried once more.
      if (mySessionModules.TryGetMetadataModule(mvid, out var metadataModule) && metadataModule.Methods.TryGetValue(methodToken, out managedMethodIndex))
        return true;

      ProcessAllMethods();

      if (mySessionModules.TryGetMetadataModule(mvid, out metadataModule) && metadataModule.Methods.TryGetValue(methodToken, out managedMethodIndex))
        return true;

      managedMethodIndex = -1;
      return false;
    }

    public void SetAsyncMethodDeclaration(int managedMethodIndex, int declarationManagedMethodIndex)
    {
      ourLogger.Trace($"{nameof(SetAsyncMethodDeclaration)} {managedMethodIndex}->{declarationManagedMethodIndex}");
      // A later call for the same index replaces the earlier declaration.
      myAsyncMethodDeclarations[managedMethodIndex] = declarationManagedMethodIndex;
    }

    public bool TryGetAsyncMethodDeclaration(int managedMethodIndex, out int declarationManagedMethodIndex) =>
      myAsyncMethodDeclarations.TryGetValue(managedMethodIndex, out declarationManagedMethodIndex);

    public bool IsMethodPersisted(int managedMethodIndex) => ModelMethods.ContainsKey(managedMethodIndex);

    public void SetMethodIlHash(int managedMethodIndex, MethodBodyHash hash) =>
      myIlHashByMethodId[ModelMethods[managedMethodIndex].Id] = hash;

    public bool TryGetMethodIlHash(Model.Method method, out MethodBodyHash hash) =>
      myIlHashByMethodId.TryGetValue(method.Id, out hash);

    public bool TryGetPersistedMethod(int managedMethodIndex, out Model.Method method) =>
      ModelMethods.TryGetValue(managedMethodIndex, out method);

    public void SetPersistedMethod(int managedMethodIndex, Model.Method method) => ModelMethods[managedMethodIndex] = method;

    public MetadataMethod GetMetadataMethod(int managedMethodIndex) => MetadataMethods[managedMethodIndex];
   
    private static readonly ILogger ourLogger = Logger.GetLogger<SessionMethods>();
  }
}
