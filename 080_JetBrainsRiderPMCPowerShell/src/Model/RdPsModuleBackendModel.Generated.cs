/*
 * Declares one side of an Rd protocol model for PowerShell module work. It holds remote calls that
 * open cmdlet processing sessions, complete package sources, ids, versions, projects and items,
 * and read package, project and environment data. It also holds one signal and several
 * synchronized properties. The static delegates at the top combine list, nullable and polymorphic
 * serializers, and the private parameterless constructor hands them to each call, signal and
 * property. The main private constructor checks and stores every entity, sets its flags and
 * registers it under a wire name. The public constructor then identifies the model from a fixed
 * root id and binds it to a protocol for a lifetime.
 */
#pragma warning disable
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;
using System.Dynamic;
namespace JetBrains.Rider.PMC.PowerShell.Model
{
  /// <summary>
  /// <p>Model for communication between front-end and back-end PowerShell modules.</p>
  /// </summary>
  public class RdPsModuleBackendModel : RdExtBase
  {
    //custom serializers

    public static CtxReadDelegate<CompletionArguments> ReadCompletionArguments = Polymorphic<CompletionArguments>.ReadAbstract(CompletionArguments_Unknown.Read);
    /// <summary>
    /// Reads a length-prefixed list by applying RdCompletionResult.Read to each element. This
    /// reader is the response deserializer for all eight completion calls below, so a change to
    /// RdCompletionResult's wire shape affects every one of them at once.
    /// </summary>
    public static CtxReadDelegate<List<RdCompletionResult>> ReadRdCompletionResultList = SerializersEx.List<RdCompletionResult>(RdCompletionResult.Read);
    /// <summary>
    /// Polymorphic readers first read a type id, then dispatch to the serializer registered for
    /// that id in RegisterDeclaredTypesSerializers. An id with no registration is handed to the
    /// matching _Unknown reader, so an unrecognized subtype still yields an object instead of
    /// breaking the stream. CompletionArguments and RemotePackageIdCompletionArguments are read the
    /// same way.
    /// </summary>
    public static CtxReadDelegate<InstalledPackageIdCompletionArguments> ReadInstalledPackageIdCompletionArguments = Polymorphic<InstalledPackageIdCompletionArguments>.ReadAbstract(InstalledPackageIdCompletionArguments_Unknown.Read);
    public static CtxReadDelegate<RemotePackageIdCompletionArguments> ReadRemotePackageIdCompletionArguments = Polymorphic<RemotePackageIdCompletionArguments>.ReadAbstract(RemotePackageIdCompletionArguments_Unknown.Read);
    /// <summary>
    /// String list reader. It is used as the response deserializer of GetPackageAssemblyReferences
    /// and of GetProjectTypeGuids, so both calls answer with zero or more plain strings.
    /// </summary>
    public static CtxReadDelegate<List<string>> ReadStringList = SerializersEx.List<string>(JetBrains.Rd.Impl.Serializers.ReadString);
    /// <summary>
    /// Decodes the response of GetPackageFiles, which is a list of RdScriptPackageFile values read
    /// one by one with that type's own reader.
    /// </summary>
    public static CtxReadDelegate<List<RdScriptPackageFile>> ReadRdScriptPackageFileList = SerializersEx.List<RdScriptPackageFile>(RdScriptPackageFile.Read);
    /// <summary>
    /// Wraps the string reader so that a null value can travel on the wire. It is paired with
    /// ValueCanBeNull in the constructor for GetEnvironmentVariable and GetProjectProperty, whose
    /// answers may therefore be null.
    /// </summary>
    public static CtxReadDelegate<string> ReadStringNullable = SerializersEx.NullableClass<string>(JetBrains.Rd.Impl.Serializers.ReadString);
    /// <summary>
    /// Nullable wrapper around RdProject.Read. GetProjectByUniqueName uses it as its response
    /// reader, so a lookup may answer null instead of a project.
    /// </summary>
    public static CtxReadDelegate<RdProject> ReadRdProjectNullable = SerializersEx.NullableClass<RdProject>(RdProject.Read);
    /// <summary>
    /// Reads the project list returned by GetLoadedProjects. An empty list is a valid answer.
    /// </summary>
    public static CtxReadDelegate<List<RdProject>> ReadRdProjectList = SerializersEx.List<RdProject>(RdProject.Read);
    /// <summary>
    /// Shared by GetAvailableSourceItems and GetAvailableProjectItems as their response reader.
    /// Both calls return RdSelectableItem lists in the same format.
    /// </summary>
    public static CtxReadDelegate<List<RdSelectableItem>> ReadRdSelectableItemList = SerializersEx.List<RdSelectableItem>(RdSelectableItem.Read);
    /// <summary>
    /// Nullable struct wrapper over the enum reader. It lets the PmcMode property hold null as well
    /// as any RdPmcMode member.
    /// </summary>
    public static CtxReadDelegate<RdPmcMode?> ReadRdPmcModeNullable = SerializersEx.NullableStruct<RdPmcMode>(JetBrains.Rd.Impl.Serializers.ReadEnum<RdPmcMode>);
    /// <summary>
    /// Polymorphic writers emit the runtime type's id before its body, which is what lets the
    /// matching ReadAbstract readers above dispatch. Each writer here must stay symmetric with its
    /// reader, because the receiving side consumes exactly the bytes written.
    /// </summary>
    public static CtxWriteDelegate<CompletionArguments> WriteCompletionArguments = Polymorphic<CompletionArguments>.Write;
    /// <summary>
    /// Writes the completion result list in the same element-by-element form that
    /// ReadRdCompletionResultList reads back.
    /// </summary>
    public static CtxWriteDelegate<List<RdCompletionResult>> WriteRdCompletionResultList = SerializersEx.List<RdCompletionResult>(RdCompletionResult.Write);
    public static CtxWriteDelegate<InstalledPackageIdCompletionArguments> WriteInstalledPackageIdCompletionArguments = Polymorphic<InstalledPackageIdCompletionArguments>.Write;
    public static CtxWriteDelegate<RemotePackageIdCompletionArguments> WriteRemotePackageIdCompletionArguments = Polymorphic<RemotePackageIdCompletionArguments>.Write;
    /// <summary>
    /// Mirror of ReadStringList. It serializes the string lists answered by
    /// GetPackageAssemblyReferences and GetProjectTypeGuids.
    /// </summary>
    public static CtxWriteDelegate<List<string>> WriteStringList = SerializersEx.List<string>(JetBrains.Rd.Impl.Serializers.WriteString);
    public static CtxWriteDelegate<List<RdScriptPackageFile>> WriteRdScriptPackageFileList = SerializersEx.List<RdScriptPackageFile>(RdScriptPackageFile.Write);
    /// <summary>
    /// Writes the null-aware form of a string that ReadStringNullable expects. Without it, a null
    /// answer from GetEnvironmentVariable or GetProjectProperty could not be encoded.
    /// </summary>
    public static CtxWriteDelegate<string> WriteStringNullable = SerializersEx.NullableClass<string>(JetBrains.Rd.Impl.Serializers.WriteString);
    /// <summary>
    /// Null-aware writer for a single RdProject, used when answering GetProjectByUniqueName.
    /// </summary>
    public static CtxWriteDelegate<RdProject> WriteRdProjectNullable = SerializersEx.NullableClass<RdProject>(RdProject.Write);
    public static CtxWriteDelegate<List<RdProject>> WriteRdProjectList = SerializersEx.List<RdProject>(RdProject.Write);
    public static CtxWriteDelegate<List<RdSelectableItem>> WriteRdSelectableItemList = SerializersEx.List<RdSelectableItem>(RdSelectableItem.Write);
    /// <summary>
    /// Null-aware enum writer for PmcMode. The property's value type is RdPmcMode?, so both the
    /// null case and each enum value must be writable.
    /// </summary>
    public static CtxWriteDelegate<RdPmcMode?> WriteRdPmcModeNullable = SerializersEx.NullableStruct<RdPmcMode>(JetBrains.Rd.Impl.Serializers.WriteEnum<RdPmcMode>);
    
    //fields
    [NotNull] private readonly RdCall<Unit, CmdletProcessingSession> _CreateFindPackageProcessingSession;
    /// <summary>
    /// The ten session-creating calls each take Unit, meaning no request data, and each answer with
    /// a CmdletProcessingSession. Each readonly RdCall field is exposed through IRdCall, which
    /// gives callers the starting side of the call and hides the concrete type.
    /// </summary>
    [NotNull]public IRdCall<Unit, CmdletProcessingSession> CreateFindPackageProcessingSession {get {return _CreateFindPackageProcessingSession;}}
    [NotNull] private readonly RdCall<Unit, CmdletProcessingSession> _CreateGetPackageProcessingSession;
    [NotNull]public IRdCall<Unit, CmdletProcessingSession> CreateGetPackageProcessingSession {get {return _CreateGetPackageProcessingSession;}}
    [NotNull] private readonly RdCall<Unit, CmdletProcessingSession> _CreateSyncPackageProcessingSession;
    [NotNull]public IRdCall<Unit, CmdletProcessingSession> CreateSyncPackageProcessingSession {get {return _CreateSyncPackageProcessingSession;}}
    [NotNull] private readonly RdCall<Unit, CmdletProcessingSession> _CreateInstallPackageProcessingSession;
    [NotNull]public IRdCall<Unit, CmdletProcessingSession> CreateInstallPackageProcessingSession {get {return _CreateInstallPackageProcessingSession;}}
    [NotNull] private readonly RdCall<Unit, CmdletProcessingSession> _CreateUpdatePackageProcessingSession;
    [NotNull]public IRdCall<Unit, CmdletProcessingSession> CreateUpdatePackageProcessingSession {get {return _CreateUpdatePackageProcessingSession;}}
    [NotNull] private readonly RdCall<Unit, CmdletProcessingSession> _CreateAddBindingRedirectProcessingSession;
    [NotNull]public IRdCall<Unit, CmdletProcessingSession> CreateAddBindingRedirectProcessingSession {get {return _CreateAddBindingRedirectProcessingSession;}}
    [NotNull] private readonly RdCall<Unit, CmdletProcessingSession> _CreateUninstallPackageProcessingSession;
    [NotNull]public IRdCall<Unit, CmdletProcessingSession> CreateUninstallPackageProcessingSession {get {return _CreateUninstallPackageProcessingSession;}}
    [NotNull] private readonly RdCall<Unit, CmdletProcessingSession> _CreateGetProjectProcessingSession;
    [NotNull]public IRdCall<Unit, CmdletProcessingSession> CreateGetProjectProcessingSession {get {return _CreateGetProjectProcessingSession;}}
    [NotNull] private readonly RdCall<Unit, CmdletProcessingSession> _CreateCompleteRemotePackageIdProcessingSession;
    [NotNull]public IRdCall<Unit, CmdletProcessingSession> CreateCompleteRemotePackageIdProcessingSession {get {return _CreateCompleteRemotePackageIdProcessingSession;}}
    [NotNull] private readonly RdCall<Unit, CmdletProcessingSession> _CreateCompleteRemotePackageVersionProcessingSession;
    [NotNull]public IRdCall<Unit, CmdletProcessingSession> CreateCompleteRemotePackageVersionProcessingSession {get {return _CreateCompleteRemotePackageVersionProcessingSession;}}
    /// <summary>
    /// Takes the base CompletionArguments type. Its request serializer is polymorphic, so any
    /// registered subtype can be passed and will arrive as that subtype.
    /// </summary>
    [NotNull] private readonly RdCall<CompletionArguments, List<RdCompletionResult>> _CompletePackageSource;
    [NotNull]public IRdCall<CompletionArguments, List<RdCompletionResult>> CompletePackageSource {get {return _CompletePackageSource;}}
    [NotNull] private readonly RdCall<InstalledPackageIdCompletionArguments, List<RdCompletionResult>> _CompleteInstalledPackageId;
    [NotNull]public IRdCall<InstalledPackageIdCompletionArguments, List<RdCompletionResult>> CompleteInstalledPackageId {get {return _CompleteInstalledPackageId;}}
    /// <summary>
    /// CompleteInstalledPackageVersion and CompleteRemotePackageVersion take argument types that
    /// have no polymorphic reader here. The constructor wires them with those types' own Read and
    /// Write directly.
    /// </summary>
    [NotNull] private readonly RdCall<InstalledPackageVersionCompletionArguments, List<RdCompletionResult>> _CompleteInstalledPackageVersion;
    [NotNull]public IRdCall<InstalledPackageVersionCompletionArguments, List<RdCompletionResult>> CompleteInstalledPackageVersion {get {return _CompleteInstalledPackageVersion;}}
    [NotNull] private readonly RdCall<RemotePackageIdCompletionArguments, List<RdCompletionResult>> _CompleteRemotePackageId;
    [NotNull]public IRdCall<RemotePackageIdCompletionArguments, List<RdCompletionResult>> CompleteRemotePackageId {get {return _CompleteRemotePackageId;}}
    [NotNull] private readonly RdCall<RemotePackageVersionCompletionArguments, List<RdCompletionResult>> _CompleteRemotePackageVersion;
    [NotNull]public IRdCall<RemotePackageVersionCompletionArguments, List<RdCompletionResult>> CompleteRemotePackageVersion {get {return _CompleteRemotePackageVersion;}}
    [NotNull] private readonly RdCall<CompletionArguments, List<RdCompletionResult>> _CompleteProjectName;
    [NotNull]public IRdCall<CompletionArguments, List<RdCompletionResult>> CompleteProjectName {get {return _CompleteProjectName;}}
    /// <summary>
    /// Both package queries take an RdScriptPackage. One answers with assembly reference strings
    /// and the other with package file descriptions.
    /// </summary>
    [NotNull] private readonly RdCall<RdScriptPackage, List<string>> _GetPackageAssemblyReferences;
    [NotNull]public IRdCall<RdScriptPackage, List<string>> GetPackageAssemblyReferences {get {return _GetPackageAssemblyReferences;}}
    [NotNull] private readonly RdCall<RdScriptPackage, List<RdScriptPackageFile>> _GetPackageFiles;
    [NotNull]public IRdCall<RdScriptPackage, List<RdScriptPackageFile>> GetPackageFiles {get {return _GetPackageFiles;}}
    [NotNull] private readonly RdCall<RdInitScriptExecutionRequest, Unit> _ExecuteInitScript;
    /// <summary>
    /// ExecuteInitScript, GetEnvironmentVariable and SetEnvironmentVariable are exposed as
    /// IRdEndpoint rather than IRdCall. On this side they are meant to have a handler set that
    /// answers incoming requests, not to be started.
    /// </summary>
    [NotNull]public IRdEndpoint<RdInitScriptExecutionRequest, Unit> ExecuteInitScript {get {return _ExecuteInitScript;}}
    [NotNull] private readonly RdCall<string, string> _GetEnvironmentVariable;
    /// <summary>
    /// The request is a plain non-null string, while the response reader is nullable and
    /// ValueCanBeNull is set. As a result, a handler may return null for a missing variable.
    /// </summary>
    [NotNull]public IRdEndpoint<string, string> GetEnvironmentVariable {get {return _GetEnvironmentVariable;}}
    [NotNull] private readonly RdCall<SetEnvironmentVariableArgs, Unit> _SetEnvironmentVariable;
    [NotNull]public IRdEndpoint<SetEnvironmentVariableArgs, Unit> SetEnvironmentVariable {get {return _SetEnvironmentVariable;}}
    [NotNull] private readonly RdCall<GetProjectNameArgs, string> _GetProjectName;
    /// <summary>
    /// GetProjectName's response uses the plain string serializer and gets no ValueCanBeNull flag.
    /// GetProjectProperty below does get both.
    /// </summary>
    [NotNull]public IRdCall<GetProjectNameArgs, string> GetProjectName {get {return _GetProjectName;}}
    [NotNull] private readonly RdCall<GetProjectPropertyArgs, string> _GetProjectProperty;
    [NotNull]public IRdCall<GetProjectPropertyArgs, string> GetProjectProperty {get {return _GetProjectProperty;}}
    [NotNull] private readonly RdCall<string, RdProject> _GetProjectByUniqueName;
    /// <summary>
    /// Looks up a project by a string key. The answer may be null because both the response
    /// serializer and ValueCanBeNull allow it.
    /// </summary>
    [NotNull]public IRdCall<string, RdProject> GetProjectByUniqueName {get {return _GetProjectByUniqueName;}}
    [NotNull] private readonly RdCall<RdProject, List<string>> _GetProjectTypeGuids;
    [NotNull]public IRdCall<RdProject, List<string>> GetProjectTypeGuids {get {return _GetProjectTypeGuids;}}
    /// <summary>
    /// Takes no input and answers with every project the other side reports as loaded, as a list.
    /// </summary>
    [NotNull] private readonly RdCall<Unit, List<RdProject>> _GetLoadedProjects;
    [NotNull]public IRdCall<Unit, List<RdProject>> GetLoadedProjects {get {return _GetLoadedProjects;}}
    [NotNull] private readonly RdCall<RdProject, string> _GetProjectFullPath;
    [NotNull]public IRdCall<RdProject, string> GetProjectFullPath {get {return _GetProjectFullPath;}}
    [NotNull] private readonly RdCall<RdProject, bool> _IsCPSProject;
    /// <summary>
    /// Answers a single bool for the given project.
    /// </summary>
    [NotNull]public IRdCall<RdProject, bool> IsCPSProject {get {return _IsCPSProject;}}
    /// <summary>
    /// A signal carries no reply. It only notifies subscribers on the other side when fired.
    /// </summary>
    [NotNull] private readonly RdSignal<Unit> _ShowPMC;

    /// <summary>
    /// Fires the signal with Unit. Unlike the calls, nothing is awaited and no result comes back.
    /// </summary>
    [NotNull] public void ShowPMC()
    {
      _ShowPMC.Fire();
    }

    /// <summary>
    /// Takes no input and answers with an int.
    /// </summary>
    [NotNull] private readonly RdCall<Unit, int> _StartEnvDteHost;
    [NotNull]public IRdCall<Unit, int> StartEnvDteHost {get {return _StartEnvDteHost;}}
    [NotNull] private readonly RdProperty<RdSelectedItemPair> _SelectedSourceItem;
    /// <summary>
    /// The two RdSelectedItemPair properties are synchronized values. Unlike the primitive-valued
    /// properties further down, they do not get OptimizeNested in the constructor.
    /// </summary>
    [NotNull]public IViewableProperty<RdSelectedItemPair> SelectedSourceItem {get {return _SelectedSourceItem;}}
    [NotNull] private readonly RdProperty<RdSelectedItemPair> _SelectedProjectItem;
    [NotNull]public IViewableProperty<RdSelectedItemPair> SelectedProjectItem {get {return _SelectedProjectItem;}}
    [NotNull] private readonly RdCall<Unit, List<RdSelectableItem>> _GetAvailableSourceItems;
    [NotNull]public IRdCall<Unit, List<RdSelectableItem>> GetAvailableSourceItems {get {return _GetAvailableSourceItems;}}
    [NotNull] private readonly RdCall<Unit, List<RdSelectableItem>> _GetAvailableProjectItems;
    [NotNull]public IRdCall<Unit, List<RdSelectableItem>> GetAvailableProjectItems {get {return _GetAvailableProjectItems;}}
    [NotNull] private readonly RdCall<CompletionArguments, List<RdCompletionResult>> _CompleteSourceItem;
    [NotNull]public IRdCall<CompletionArguments, List<RdCompletionResult>> CompleteSourceItem {get {return _CompleteSourceItem;}}
    [NotNull] private readonly RdCall<CompletionArguments, List<RdCompletionResult>> _CompleteProjectItem;
    [NotNull]public IRdCall<CompletionArguments, List<RdCompletionResult>> CompleteProjectItem {get {return _CompleteProjectItem;}}
    [NotNull] private readonly RdProperty<RdPmcMode?> _PmcMode;
    /// <summary>
    /// Holds a nullable enum, so null is a legal synchronized value (ValueCanBeNull is set for it
    /// below).
    /// </summary>
    [NotNull]public IViewableProperty<RdPmcMode?> PmcMode {get {return _PmcMode;}}
    [NotNull] private readonly RdProperty<int> _SessionId;
    /// <summary>
    /// The int and bool properties below are plain synchronized values. Each change is sent to the
    /// other side once the model is bound.
    /// </summary>
    [NotNull]public IViewableProperty<int> SessionId {get {return _SessionId;}}
    [NotNull] private readonly RdProperty<bool> _PowerShellInitialized;
    [NotNull]public IViewableProperty<bool> PowerShellInitialized {get {return _PowerShellInitialized;}}
    [NotNull] private readonly RdProperty<bool> _InitialScriptExecutionComplete;
    [NotNull]public IViewableProperty<bool> InitialScriptExecutionComplete {get {return _InitialScriptExecutionComplete;}}
    [NotNull] private readonly RdProperty<bool> _SelectableItemsAvailable;
    [NotNull]public IViewableProperty<bool> SelectableItemsAvailable {get {return _SelectableItemsAvailable;}}
    
    /// <summary>
    /// Takes all 41 entities in one fixed positional order and stores them. It then sets their
    /// flags and registers each one as a named bindable child. Several parameters share a type,
    /// such as the ten session calls and the three bool properties, so swapping two arguments at
    /// the call site would compile yet wire the wrong entity to a name.
    /// </summary>
    private RdPsModuleBackendModel([NotNull] RdCall<Unit, CmdletProcessingSession> createFindPackageProcessingSession, [NotNull] RdCall<Unit, CmdletProcessingSession> createGetPackageProcessingSession, [NotNull] RdCall<Unit, CmdletProcessingSession> createSyncPackageProcessingSession, [NotNull] RdCall<Unit, CmdletProcessingSession> createInstallPackageProcessingSession, [NotNull] RdCall<Unit, CmdletProcessingSession> createUpdatePackageProcessingSession, [NotNull] RdCall<Unit, CmdletProcessingSession> createAddBindingRedirectProcessingSession, [NotNull] RdCall<Unit, CmdletProcessingSession> createUninstallPackageProcessingSession, [NotNull] RdCall<Unit, CmdletProcessingSession> createGetProjectProcessingSession, [NotNull] RdCall<Unit, CmdletProcessingSession> createCompleteRemotePackageIdProcessingSession, [NotNull] RdCall<Unit, CmdletProcessingSession> createCompleteRemotePackageVersionProcessingSession, [NotNull] RdCall<CompletionArguments, List<RdCompletionResult>> completePackageSource, [NotNull] RdCall<InstalledPackageIdCompletionArguments, List<RdCompletionResult>> completeInstalledPackageId, [NotNull] RdCall<InstalledPackageVersionCompletionArguments, List<RdCompletionResult>> completeInstalledPackageVersion, [NotNull] RdCall<RemotePackageIdCompletionArguments, List<RdCompletionResult>> completeRemotePackageId, [NotNull] RdCall<RemotePackageVersionCompletionArguments, List<RdCompletionResult>> completeRemotePackageVersion, [NotNull] RdCall<CompletionArguments, List<RdCompletionResult>> completeProjectName, [NotNull] RdCall<RdScriptPackage, List<string>> getPackageAssemblyReferences, [NotNull] RdCall<RdScriptPackage, List<RdScriptPackageFile>> getPackageFiles, [NotNull] RdCall<RdInitScriptExecutionRequest, Unit> executeInitScript, [NotNull] RdCall<string, string> getEnvironmentVariable, [NotNull] RdCall<SetEnvironmentVariableArgs, Unit> setEnvironmentVariable, [NotNull] RdCall<GetProjectNameArgs, string> getProjectName, [NotNull] RdCall<GetProjectPropertyArgs, string> getProjectProperty, [NotNull] RdCall<string, RdProject> getProjectByUniqueName, [NotNull] RdCall<RdProject, List<string>> getProjectTypeGuids, [NotNull] RdCall<Unit, List<RdProject>> getLoadedProjects, [NotNull] RdCall<RdProject, string> getProjectFullPath, [NotNull] RdCall<RdProject, bool> isCPSProject, [NotNull] RdSignal<Unit> showPMC, [NotNull] RdCall<Unit, int> startEnvDteHost, [NotNull] RdProperty<RdSelectedItemPair> selectedSourceItem, [NotNull] RdProperty<RdSelectedItemPair> selectedProjectItem, [NotNull] RdCall<Unit, List<RdSelectableItem>> getAvailableSourceItems, [NotNull] RdCall<Unit, List<RdSelectableItem>> getAvailableProjectItems, [NotNull] RdCall<CompletionArguments, List<RdCompletionResult>> completeSourceItem, [NotNull] RdCall<CompletionArguments, List<RdCompletionResult>> completeProjectItem, [NotNull] RdProperty<RdPmcMode?> pmcMode, [NotNull] RdProperty<int> sessionId, [NotNull] RdProperty<bool> powerShellInitialized, [NotNull] RdProperty<bool> initialScriptExecutionComplete, [NotNull] RdProperty<bool> selectableItemsAvailable)
    {
      // Every argument is checked before any field is stored. The first null found throws
      // ArgumentNullException naming that parameter, so no partly initialized model is ever
      // produced.
      if (createFindPackageProcessingSession == null) throw new ArgumentNullException("createFindPackageProcessingSession");
      if (createGetPackageProcessingSession == null) throw new ArgumentNullException("createGetPackageProcessingSession");
      if (createSyncPackageProcessingSession == null) throw new ArgumentNullException("createSyncPackageProcessingSession");
      if (createInstallPackageProcessingSession == null) throw new ArgumentNullException("createInstallPackageProcessingSession");
      if (createUpdatePackageProcessingSession == null) throw new ArgumentNullException("createUpdatePackageProcessingSession");
      if (createAddBindingRedirectProcessingSession == null) throw new ArgumentNullException("createAddBindingRedirectProcessingSession");
      if (createUninstallPackageProcessingSession == null) throw new ArgumentNullException("createUninstallPackageProcessingSession");
      if (createGetProjectProcessingSession == null) throw new ArgumentNullException("createGetProjectProcessingSession");
      if (createCompleteRemotePackageIdProcessingSession == null) throw new ArgumentNullException("createCompleteRemotePackageIdProcessingSession");
      if (createCompleteRemotePackageVersionProcessingSession == null) throw new ArgumentNullException("createCompleteRemotePackageVersionProcessingSession");
      if (completePackageSource == null) throw new ArgumentNullException("completePackageSource");
      if (completeInstalledPackageId == null) throw new ArgumentNullException("completeInstalledPackageId");
      if (completeInstalledPackageVersion == null) throw new ArgumentNullException("completeInstalledPackageVersion");
      if (completeRemotePackageId == null) throw new ArgumentNullException("completeRemotePackageId");
      if (completeRemotePackageVersion == null) throw new ArgumentNullException("completeRemotePackageVersion");
      if (completeProjectName == null) throw new ArgumentNullException("completeProjectName");
      if (getPackageAssemblyReferences == null) throw new ArgumentNullException("getPackageAssemblyReferences");
      if (getPackageFiles == null) throw new ArgumentNullException("getPackageFiles");
      if (executeInitScript == null) throw new ArgumentNullException("executeInitScript");
      if (getEnvironmentVariable == null) throw new ArgumentNullException("getEnvironmentVariable");
      if (setEnvironmentVariable == null) throw new ArgumentNullException("setEnvironmentVariable");
      if (getProjectName == null) throw new ArgumentNullException("getProjectName");
      if (getProjectProperty == null) throw new ArgumentNullException("getProjectProperty");
      if (getProjectByUniqueName == null) throw new ArgumentNullException("getProjectByUniqueName");
      if (getProjectTypeGuids == null) throw new ArgumentNullException("getProjectTypeGuids");
      if (getLoadedProjects == null) throw new ArgumentNullException("getLoadedProjects");
      if (getProjectFullPath == null) throw new ArgumentNullException("getProjectFullPath");
      if (isCPSProject == null) throw new ArgumentNullException("isCPSProject");
      if (showPMC == null) throw new ArgumentNullException("showPMC");
      if (startEnvDteHost == null) throw new ArgumentNullException("startEnvDteHost");
      if (selectedSourceItem == null) throw new ArgumentNullException("selectedSourceItem");
      if (selectedProjectItem == null) throw new ArgumentNullException("selectedProjectItem");
      if (getAvailableSourceItems == null) throw new ArgumentNullException("getAvailableSourceItems");
      if (getAvailableProjectItems == null) throw new ArgumentNullException("getAvailableProjectItems");
      if (completeSourceItem == null) throw new ArgumentNullException("completeSourceItem");
      if (completeProjectItem == null) throw new ArgumentNullException("completeProjectItem");
      if (pmcMode == null) throw new ArgumentNullException("pmcMode");
      if (sessionId == null) throw new ArgumentNullException("sessionId");
      if (powerShellInitialized == null) throw new ArgumentNullException("powerShellInitialized");
      if (initialScriptExecutionComplete == null) throw new ArgumentNullException("initialScriptExecutionComplete");
      if (selectableItemsAvailable == null) throw new ArgumentNullException("selectableItemsAvailable");
      // Stores each entity in its readonly field. These fields are the same objects registered in
      // BindableChildren and printed by Print.
      _CreateFindPackageProcessingSession = createFindPackageProcessingSession;
      _CreateGetPackageProcessingSession = createGetPackageProcessingSession;
      _CreateSyncPackageProcessingSession = createSyncPackageProcessingSession;
      _CreateInstallPackageProcessingSession = createInstallPackageProcessingSession;
      _CreateUpdatePackageProcessingSession = createUpdatePackageProcessingSession;
      _CreateAddBindingRedirectProcessingSession = createAddBindingRedirectProcessingSession;
      _CreateUninstallPackageProcessingSession = createUninstallPackageProcessingSession;
      _CreateGetProjectProcessingSession = createGetProjectProcessingSession;
      _CreateCompleteRemotePackageIdProcessingSession = createCompleteRemotePackageIdProcessingSession;
      _CreateCompleteRemotePackageVersionProcessingSession = createCompleteRemotePackageVersionProcessingSession;
      _CompletePackageSource = completePackageSource;
      _CompleteInstalledPackageId = completeInstalledPackageId;
      _CompleteInstalledPackageVersion = completeInstalledPackageVersion;
      _CompleteRemotePackageId = completeRemotePackageId;
      _CompleteRemotePackageVersion = completeRemotePackageVersion;
      _CompleteProjectName = completeProjectName;
      _GetPackageAssemblyReferences = getPackageAssemblyReferences;
      _GetPackageFiles = getPackageFiles;
      _ExecuteInitScript = executeInitScript;
      _GetEnvironmentVariable = getEnvironmentVariable;
      _SetEnvironmentVariable = setEnvironmentVariable;
      _GetProjectName = getProjectName;
      _GetProjectProperty = getProjectProperty;
      _GetProjectByUniqueName = getProjectByUniqueName;
      _GetProjectTypeGuids = getProjectTypeGuids;
      _GetLoadedProjects = getLoadedProjects;
      _GetProjectFullPath = getProjectFullPath;
      _IsCPSProject = isCPSProject;
      _ShowPMC = showPMC;
      _StartEnvDteHost = startEnvDteHost;
      _SelectedSourceItem = selectedSourceItem;
      _SelectedProjectItem = selectedProjectItem;
      _GetAvailableSourceItems = getAvailableSourceItems;
      _GetAvailableProjectItems = getAvailableProjectItems;
      _CompleteSourceItem = completeSourceItem;
      _CompleteProjectItem = completeProjectItem;
      _PmcMode = pmcMode;
      _SessionId = sessionId;
      _PowerShellInitialized = powerShellInitialized;
      _InitialScriptExecutionComplete = initialScriptExecutionComplete;
      _SelectableItemsAvailable = selectableItemsAvailable;
      // OptimizeNested is set only on the five properties whose values are int, bool or a nullable
      // enum. Values of those types hold no nested Rd entities that would need binding.
      _PmcMode.OptimizeNested = true;
      _SessionId.OptimizeNested = true;
      _PowerShellInitialized.OptimizeNested = true;
      _InitialScriptExecutionComplete.OptimizeNested = true;
      _SelectableItemsAvailable.OptimizeNested = true;

      // Marks every call, the signal and the two selected-item properties as async. This relaxes
      // Rd's requirement that they be used only on the protocol's scheduler thread.
      _CreateFindPackageProcessingSession.Async = true;
      _CreateGetPackageProcessingSession.Async = true;
      _CreateSyncPackageProcessingSession.Async = true;
      _CreateInstallPackageProcessingSession.Async = true;
      _CreateUpdatePackageProcessingSession.Async = true;
      _CreateAddBindingRedirectProcessingSession.Async = true;
      _CreateUninstallPackageProcessingSession.Async = true;
      _CreateGetProjectProcessingSession.Async = true;
      _CreateCompleteRemotePackageIdProcessingSession.Async = true;
      _CreateCompleteRemotePackageVersionProcessingSession.Async = true;
      _CompletePackageSource.Async = true;
      _CompleteInstalledPackageId.Async = true;
      _CompleteInstalledPackageVersion.Async = true;
      _CompleteRemotePackageId.Async = true;
      _CompleteRemotePackageVersion.Async = true;
      _CompleteProjectName.Async = true;
      _GetPackageAssemblyReferences.Async = true;
      _GetPackageFiles.Async = true;
      _ExecuteInitScript.Async = true;
      _GetEnvironmentVariable.Async = true;
      _SetEnvironmentVariable.Async = true;
      _GetProjectName.Async = true;
      _GetProjectProperty.Async = true;
      _GetProjectByUniqueName.Async = true;
      _GetProjectTypeGuids.Async = true;
      _GetLoadedProjects.Async = true;
      _GetProjectFullPath.Async = true;
      _IsCPSProject.Async = true;
      // The ShowPMC signal gets the same async flag as the calls, so it can be fired off the
      // scheduler as well.
      _ShowPMC.Async = true;
      _StartEnvDteHost.Async = true;
      _SelectedSourceItem.Async = true;
      _SelectedProjectItem.Async = true;
      _GetAvailableSourceItems.Async = true;
      _GetAvailableProjectItems.Async = true;
      _CompleteSourceItem.Async = true;
      _CompleteProjectItem.Async = true;
      // ValueCanBeNull is set only where the response serializer accepts null:
      // GetEnvironmentVariable, GetProjectProperty and GetProjectByUniqueName. Calls answering
      // plain strings, such as GetProjectName and GetProjectFullPath, do not get it.
      _GetEnvironmentVariable.ValueCanBeNull = true;
      _GetProjectProperty.ValueCanBeNull = true;
      _GetProjectByUniqueName.ValueCanBeNull = true;
      // PmcMode is the only property allowed to hold null, matching its nullable struct
      // serializer.
      _PmcMode.ValueCanBeNull = true;
      // The five primitive-valued properties are also made async here, so in total every entity in
      // the model carries the async flag.
      _PmcMode.Async = true;
      _SessionId.Async = true;
      _PowerShellInitialized.Async = true;
      _InitialScriptExecutionComplete.Async = true;
      _SelectableItemsAvailable.Async = true;
      
      // Each key is the wire name from which Rd derives the child's id when the model is
      // identified. The keys must match the model on the other side exactly. Renaming one, or
      // dropping an entry, leaves that entity unbound and unable to exchange messages.
      BindableChildren.Add(new KeyValuePair<string, object>("createFindPackageProcessingSession", _CreateFindPackageProcessingSession));
      BindableChildren.Add(new KeyValuePair<string, object>("createGetPackageProcessingSession", _CreateGetPackageProcessingSession));
      BindableChildren.Add(new KeyValuePair<string, object>("createSyncPackageProcessingSession", _CreateSyncPackageProcessingSession));
      BindableChildren.Add(new KeyValuePair<string, object>("createInstallPackageProcessingSession", _CreateInstallPackageProcessingSession));
      BindableChildren.Add(new KeyValuePair<string, object>("createUpdatePackageProcessingSession", _CreateUpdatePackageProcessingSession));
      BindableChildren.Add(new KeyValuePair<string, object>("createAddBindingRedirectProcessingSession", _CreateAddBindingRedirectProcessingSession));
      BindableChildren.Add(new KeyValuePair<string, object>("createUninstallPackageProcessingSession", _CreateUninstallPackageProcessingSession));
      BindableChildren.Add(new KeyValuePair<string, object>("createGetProjectProcessingSession", _CreateGetProjectProcessingSession));
      BindableChildren.Add(new KeyValuePair<string, object>("createCompleteRemotePackageIdProcessingSession", _CreateCompleteRemotePackageIdProcessingSession));
      BindableChildren.Add(new KeyValuePair<string, object>("createCompleteRemotePackageVersionProcessingSession", _CreateCompleteRemotePackageVersionProcessingSession));
      BindableChildren.Add(new KeyValuePair<string, object>("completePackageSource", _CompletePackageSource));
      BindableChildren.Add(new KeyValuePair<string, object>("completeInstalledPackageId", _CompleteInstalledPackageId));
      BindableChildren.Add(new KeyValuePair<string, object>("completeInstalledPackageVersion", _CompleteInstalledPackageVersion));
      BindableChildren.Add(new KeyValuePair<string, object>("completeRemotePackageId", _CompleteRemotePackageId));
      BindableChildren.Add(new KeyValuePair<string, object>("completeRemotePackageVersion", _CompleteRemotePackageVersion));
      BindableChildren.Add(new KeyValuePair<string, object>("completeProjectName", _CompleteProjectName));
      BindableChildren.Add(new KeyValuePair<string, object>("getPackageAssemblyReferences", _GetPackageAssemblyReferences));
      BindableChildren.Add(new KeyValuePair<string, object>("getPackageFiles", _GetPackageFiles));
      BindableChildren.Add(new KeyValuePair<string, object>("executeInitScript", _ExecuteInitScript));
      BindableChildren.Add(new KeyValuePair<string, object>("getEnvironmentVariable", _GetEnvironmentVariable));
      BindableChildren.Add(new KeyValuePair<string, object>("setEnvironmentVariable", _SetEnvironmentVariable));
      BindableChildren.Add(new KeyValuePair<string, object>("getProjectName", _GetProjectName));
      BindableChildren.Add(new KeyValuePair<string, object>("getProjectProperty", _GetProjectProperty));
      BindableChildren.Add(new KeyValuePair<string, object>("getProjectByUniqueName", _GetProjectByUniqueName));
      BindableChildren.Add(new KeyValuePair<string, object>("getProjectTypeGuids", _GetProjectTypeGuids));
      BindableChildren.Add(new KeyValuePair<string, object>("getLoadedProjects", _GetLoadedProjects));
      BindableChildren.Add(new KeyValuePair<string, object>("getProjectFullPath", _GetProjectFullPath));
      BindableChildren.Add(new KeyValuePair<string, object>("isCPSProject", _IsCPSProject));
      BindableChildren.Add(new KeyValuePair<string, object>("showPMC", _ShowPMC));
      BindableChildren.Add(new KeyValuePair<string, object>("startEnvDteHost", _StartEnvDteHost));
      BindableChildren.Add(new KeyValuePair<string, object>("selectedSourceItem", _SelectedSourceItem));
      BindableChildren.Add(new KeyValuePair<string, object>("selectedProjectItem", _SelectedProjectItem));
      BindableChildren.Add(new KeyValuePair<string, object>("getAvailableSourceItems", _GetAvailableSourceItems));
      BindableChildren.Add(new KeyValuePair<string, object>("getAvailableProjectItems", _GetAvailableProjectItems));
      BindableChildren.Add(new KeyValuePair<string, object>("completeSourceItem", _CompleteSourceItem));
      BindableChildren.Add(new KeyValuePair<string, object>("completeProjectItem", _CompleteProjectItem));
      BindableChildren.Add(new KeyValuePair<string, object>("pmcMode", _PmcMode));
      BindableChildren.Add(new KeyValuePair<string, object>("sessionId", _SessionId));
      BindableChildren.Add(new KeyValuePair<string, object>("powerShellInitialized", _PowerShellInitialized));
      BindableChildren.Add(new KeyValuePair<string, object>("initialScriptExecutionComplete", _InitialScriptExecutionComplete));
      BindableChildren.Add(new KeyValuePair<string, object>("selectableItemsAvailable", _SelectableItemsAvailable));
    }
    
    /// <summary>
    /// Builds every entity with its request and response serializers and passes them positionally
    /// to the main constructor. The order must follow that constructor's parameter list. For
    /// instance, the first ten arguments are the Unit-to-CmdletProcessingSession calls, so the
    /// eleventh becomes completePackageSource.
    /// </summary>
    private RdPsModuleBackendModel() : this(
      new RdCall<Unit, CmdletProcessingSession>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, CmdletProcessingSession.Read, CmdletProcessingSession.Write), 
      new RdCall<Unit, CmdletProcessingSession>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, CmdletProcessingSession.Read, CmdletProcessingSession.Write), 
      new RdCall<Unit, CmdletProcessingSession>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, CmdletProcessingSession.Read, CmdletProcessingSession.Write), 
      new RdCall<Unit, CmdletProcessingSession>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, CmdletProcessingSession.Read, CmdletProcessingSession.Write), 
      new RdCall<Unit, CmdletProcessingSession>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, CmdletProcessingSession.Read, CmdletProcessingSession.Write), 
      new RdCall<Unit, CmdletProcessingSession>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, CmdletProcessingSession.Read, CmdletProcessingSession.Write), 
      new RdCall<Unit, CmdletProcessingSession>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, CmdletProcessingSession.Read, CmdletProcessingSession.Write), 
      new RdCall<Unit, CmdletProcessingSession>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, CmdletProcessingSession.Read, CmdletProcessingSession.Write), 
      new RdCall<Unit, CmdletProcessingSession>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, CmdletProcessingSession.Read, CmdletProcessingSession.Write), 
      new RdCall<Unit, CmdletProcessingSession>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, CmdletProcessingSession.Read, CmdletProcessingSession.Write), 
      new RdCall<CompletionArguments, List<RdCompletionResult>>(ReadCompletionArguments, WriteCompletionArguments, ReadRdCompletionResultList, WriteRdCompletionResultList), 
      new RdCall<InstalledPackageIdCompletionArguments, List<RdCompletionResult>>(ReadInstalledPackageIdCompletionArguments, WriteInstalledPackageIdCompletionArguments, ReadRdCompletionResultList, WriteRdCompletionResultList), 
      new RdCall<InstalledPackageVersionCompletionArguments, List<RdCompletionResult>>(InstalledPackageVersionCompletionArguments.Read, InstalledPackageVersionCompletionArguments.Write, ReadRdCompletionResultList, WriteRdCompletionResultList), 
      new RdCall<RemotePackageIdCompletionArguments, List<RdCompletionResult>>(ReadRemotePackageIdCompletionArguments, WriteRemotePackageIdCompletionArguments, ReadRdCompletionResultList, WriteRdCompletionResultList), 
      new RdCall<RemotePackageVersionCompletionArguments, List<RdCompletionResult>>(RemotePackageVersionCompletionArguments.Read, RemotePackageVersionCompletionArguments.Write, ReadRdCompletionResultList, WriteRdCompletionResultList), 
      new RdCall<CompletionArguments, List<RdCompletionResult>>(ReadCompletionArguments, WriteCompletionArguments, ReadRdCompletionResultList, WriteRdCompletionResultList), 
      new RdCall<RdScriptPackage, List<string>>(RdScriptPackage.Read, RdScriptPackage.Write, ReadStringList, WriteStringList), 
      new RdCall<RdScriptPackage, List<RdScriptPackageFile>>(RdScriptPackage.Read, RdScriptPackage.Write, ReadRdScriptPackageFileList, WriteRdScriptPackageFileList), 
      new RdCall<RdInitScriptExecutionRequest, Unit>(RdInitScriptExecutionRequest.Read, RdInitScriptExecutionRequest.Write, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid), 
      new RdCall<string, string>(JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString, ReadStringNullable, WriteStringNullable), 
      new RdCall<SetEnvironmentVariableArgs, Unit>(SetEnvironmentVariableArgs.Read, SetEnvironmentVariableArgs.Write, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid), 
      new RdCall<GetProjectNameArgs, string>(GetProjectNameArgs.Read, GetProjectNameArgs.Write, JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString), 
      new RdCall<GetProjectPropertyArgs, string>(GetProjectPropertyArgs.Read, GetProjectPropertyArgs.Write, ReadStringNullable, WriteStringNullable), 
      new RdCall<string, RdProject>(JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString, ReadRdProjectNullable, WriteRdProjectNullable), 
      new RdCall<RdProject, List<string>>(RdProject.Read, RdProject.Write, ReadStringList, WriteStringList), 
      new RdCall<Unit, List<RdProject>>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, ReadRdProjectList, WriteRdProjectList), 
      new RdCall<RdProject, string>(RdProject.Read, RdProject.Write, JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString), 
      new RdCall<RdProject, bool>(RdProject.Read, RdProject.Write, JetBrains.Rd.Impl.Serializers.ReadBool, JetBrains.Rd.Impl.Serializers.WriteBool), 
      new RdSignal<Unit>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid), 
      new RdCall<Unit, int>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt), 
      new RdProperty<RdSelectedItemPair>(RdSelectedItemPair.Read, RdSelectedItemPair.Write), 
      new RdProperty<RdSelectedItemPair>(RdSelectedItemPair.Read, RdSelectedItemPair.Write), 
      new RdCall<Unit, List<RdSelectableItem>>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, ReadRdSelectableItemList, WriteRdSelectableItemList), 
      new RdCall<Unit, List<RdSelectableItem>>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, ReadRdSelectableItemList, WriteRdSelectableItemList), 
      new RdCall<CompletionArguments, List<RdCompletionResult>>(ReadCompletionArguments, WriteCompletionArguments, ReadRdCompletionResultList, WriteRdCompletionResultList), 
      new RdCall<CompletionArguments, List<RdCompletionResult>>(ReadCompletionArguments, WriteCompletionArguments, ReadRdCompletionResultList, WriteRdCompletionResultList), 
      new RdProperty<RdPmcMode?>(ReadRdPmcModeNullable, WriteRdPmcModeNullable), 
      new RdProperty<int>(JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt), 
      new RdProperty<bool>(JetBrains.Rd.Impl.Serializers.ReadBool, JetBrains.Rd.Impl.Serializers.WriteBool), 
      new RdProperty<bool>(JetBrains.Rd.Impl.Serializers.ReadBool, JetBrains.Rd.Impl.Serializers.WriteBool), 
      new RdProperty<bool>(JetBrains.Rd.Impl.Serializers.ReadBool, JetBrains.Rd.Impl.Serializers.WriteBool)
    )
    {
    }
    
    /// <summary>
    /// Fixed hash of this model's declaration. Rd compares it with the peer's value to detect
    /// mismatched model declarations, so it must change together with the wire shape of the model.
    /// </summary>
    protected override long SerializationHash => -8721814667654548737L;
    
    /// <summary>
    /// Hands Rd the method that registers this model's declared types whenever the model's
    /// serializers are set up.
    /// </summary>
    protected override Action<ISerializers> Register => RegisterDeclaredTypesSerializers;
    
    /// <summary>
    /// Registers a reader and writer for every declared data type, including the _Unknown
    /// fallbacks. The polymorphic readers and writers at the top can only resolve a subtype that
    /// has been registered here.
    /// </summary>
    public static void RegisterDeclaredTypesSerializers(ISerializers serializers)
    {
      // Concrete data types come first: projects, packages, assembly bindings, cmdlet input data,
      // completion results and completion arguments.
      serializers.Register(RdProject.Read, RdProject.Write);
      serializers.Register(RdPowerShellPackage.Read, RdPowerShellPackage.Write);
      serializers.Register(RdPowerShellRemotePackage.Read, RdPowerShellRemotePackage.Write);
      serializers.Register(RdPowerShellUpdatePackage.Read, RdPowerShellUpdatePackage.Write);
      serializers.Register(RdPowerShellInstalledPackage.Read, RdPowerShellInstalledPackage.Write);
      serializers.Register(RdAssemblyBinding.Read, RdAssemblyBinding.Write);
      serializers.Register(FindPackageInputData.Read, FindPackageInputData.Write);
      serializers.Register(GetPackageInputData.Read, GetPackageInputData.Write);
      serializers.Register(PackageActionInputData.Read, PackageActionInputData.Write);
      serializers.Register(SyncPackageInputData.Read, SyncPackageInputData.Write);
      serializers.Register(InstallPackageInputData.Read, InstallPackageInputData.Write);
      serializers.Register(UpdatePackageInputData.Read, UpdatePackageInputData.Write);
      serializers.Register(AddBindingRedirectInputData.Read, AddBindingRedirectInputData.Write);
      serializers.Register(UninstallPackageInputData.Read, UninstallPackageInputData.Write);
      serializers.Register(GetProjectInputData.Read, GetProjectInputData.Write);
      serializers.Register(CompleteRemotePackageIdInputData.Read, CompleteRemotePackageIdInputData.Write);
      serializers.Register(CompleteRemotePackageVersionInputData.Read, CompleteRemotePackageVersionInputData.Write);
      serializers.Register(RdCompletionResult.Read, RdCompletionResult.Write);
      serializers.Register(CompletionArguments.Read, CompletionArguments.Write);
      serializers.Register(InstalledPackageIdCompletionArguments.Read, InstalledPackageIdCompletionArguments.Write);
      serializers.Register(InstalledPackageVersionCompletionArguments.Read, InstalledPackageVersionCompletionArguments.Write);
      serializers.Register(RemotePackageIdCompletionArguments.Read, RemotePackageIdCompletionArguments.Write);
      serializers.Register(RemotePackageVersionCompletionArguments.Read, RemotePackageVersionCompletionArguments.Write);
      // The _Unknown serializers back the fallback path of abstract types. A type id with no
      // concrete registration is read through them instead of failing.
      serializers.Register(RdPowerShellOutputType_Unknown.Read, RdPowerShellOutputType_Unknown.Write);
      serializers.Register(RdPowerShellPackage_Unknown.Read, RdPowerShellPackage_Unknown.Write);
      serializers.Register(PowerShellInputData_Unknown.Read, PowerShellInputData_Unknown.Write);
      serializers.Register(PackageActionInputData_Unknown.Read, PackageActionInputData_Unknown.Write);
      serializers.Register(CompleteRemotePackageIdInputData_Unknown.Read, CompleteRemotePackageIdInputData_Unknown.Write);
      serializers.Register(CompletionArguments_Unknown.Read, CompletionArguments_Unknown.Write);
      serializers.Register(InstalledPackageIdCompletionArguments_Unknown.Read, InstalledPackageIdCompletionArguments_Unknown.Write);
      serializers.Register(RemotePackageIdCompletionArguments_Unknown.Read, RemotePackageIdCompletionArguments_Unknown.Write);
      // Records this model type as a top-level registration with the serializers, keyed by
      // typeof(RdPsModuleBackendModel) and tied to this same method.
      serializers.RegisterToplevelOnce(typeof(RdPsModuleBackendModel), RegisterDeclaredTypesSerializers);
    }
    /// <summary>
    /// Public entry point. It builds all entities through the parameterless constructor, then
    /// identifies the model and binds it to the given protocol for the given lifetime.
    /// </summary>
    public RdPsModuleBackendModel(Lifetime lifetime, IProtocol protocol) : this()
    {
      // Identify must run before binding, because binding uses the ids. Mixing the fixed name into
      // RdId.Root gives this model the same root id on both sides, and children derive their ids
      // from it plus their BindableChildren keys.
      Identify(protocol.Identities, RdId.Root.Mix("RdPsModuleBackendModel"));
      // Binds the model as a top-level entity under the same name. It stays bound until the
      // lifetime terminates, and after that its calls, signal and properties stop exchanging
      // messages.
      this.BindTopLevel(lifetime, protocol, "RdPsModuleBackendModel");
      
    }
    /// <summary>
    /// Writes a readable dump of the model. Each member's wire name is followed by that entity's
    /// own printed state, and the members are indented inside parentheses.
    /// </summary>
    public override void Print(PrettyPrinter printer)
    {
      // The label lines use the same names as the BindableChildren keys, so a dump can be matched
      // against wire traffic by name.
      printer.Println("RdPsModuleBackendModel (");
      // IndentCookie increases indentation for the member lines and restores it when disposed at
      // the end of the using block.
      using (printer.IndentCookie()) {
        printer.Print("createFindPackageProcessingSession = "); _CreateFindPackageProcessingSession.PrintEx(printer); printer.Println();
        printer.Print("createGetPackageProcessingSession = "); _CreateGetPackageProcessingSession.PrintEx(printer); printer.Println();
        printer.Print("createSyncPackageProcessingSession = "); _CreateSyncPackageProcessingSession.PrintEx(printer); printer.Println();
        printer.Print("createInstallPackageProcessingSession = "); _CreateInstallPackageProcessingSession.PrintEx(printer); printer.Println();
        printer.Print("createUpdatePackageProcessingSession = "); _CreateUpdatePackageProcessingSession.PrintEx(printer); printer.Println();
        printer.Print("createAddBindingRedirectProcessingSession = "); _CreateAddBindingRedirectProcessingSession.PrintEx(printer); printer.Println();
        printer.Print("createUninstallPackageProcessingSession = "); _CreateUninstallPackageProcessingSession.PrintEx(printer); printer.Println();
        printer.Print("createGetProjectProcessingSession = "); _CreateGetProjectProcessingSession.PrintEx(printer); printer.Println();
        printer.Print("createCompleteRemotePackageIdProcessingSession = "); _CreateCompleteRemotePackageIdProcessingSession.PrintEx(printer); printer.Println();
        printer.Print("createCompleteRemotePackageVersionProcessingSession = "); _CreateCompleteRemotePackageVersionProcessingSession.PrintEx(printer); printer.Println();
        printer.Print("completePackageSource = "); _CompletePackageSource.PrintEx(printer); printer.Println();
        printer.Print("completeInstalledPackageId = "); _CompleteInstalledPackageId.PrintEx(printer); printer.Println();
        printer.Print("completeInstalledPackageVersion = "); _CompleteInstalledPackageVersion.PrintEx(printer); printer.Println();
        printer.Print("completeRemotePackageId = "); _CompleteRemotePackageId.PrintEx(printer); printer.Println();
        printer.Print("completeRemotePackageVersion = "); _CompleteRemotePackageVersion.PrintEx(printer); printer.Println();
        printer.Print("completeProjectName = "); _CompleteProjectName.PrintEx(printer); printer.Println();
        printer.Print("getPackageAssemblyReferences = "); _GetPackageAssemblyReferences.PrintEx(printer); printer.Println();
        printer.Print("getPackageFiles = "); _GetPackageFiles.PrintEx(printer); printer.Println();
        printer.Print("executeInitScript = "); _ExecuteInitScript.PrintEx(printer); printer.Println();
        printer.Print("getEnvironmentVariable = "); _GetEnvironmentVariable.PrintEx(printer); printer.Println();
        printer.Print("setEnvironmentVariable = "); _SetEnvironmentVariable.PrintEx(printer); printer.Println();
        printer.Print("getProjectName = "); _GetProjectName.PrintEx(printer); printer.Println();
        printer.Print("getProjectProperty = "); _GetProjectProperty.PrintEx(printer); printer.Println();
        printer.Print("getProjectByUniqueName = "); _GetProjectByUniqueName.PrintEx(printer); printer.Println();
        printer.Print("getProjectTypeGuids = "); _GetProjectTypeGuids.PrintEx(printer); printer.Println();
        printer.Print("getLoadedProjects = "); _GetLoadedProjects.PrintEx(printer); printer.Println();
        printer.Print("getProjectFullPath = "); _GetProjectFullPath.PrintEx(printer); printer.Println();
        printer.Print("isCPSProject = "); _IsCPSProject.PrintEx(printer); printer.Println();
        printer.Print("showPMC = "); _ShowPMC.PrintEx(printer); printer.Println();
        printer.Print("startEnvDteHost = "); _StartEnvDteHost.PrintEx(printer); printer.Println();
        printer.Print("selectedSourceItem = "); _SelectedSourceItem.PrintEx(printer); printer.Println();
        printer.Print("selectedProjectItem = "); _SelectedProjectItem.PrintEx(printer); printer.Println();
        printer.Print("getAvailableSourceItems = "); _GetAvailableSourceItems.PrintEx(printer); printer.Println();
        printer.Print("getAvailableProjectItems = "); _GetAvailableProjectItems.PrintEx(printer); printer.Println();
        printer.Print("completeSourceItem = "); _CompleteSourceItem.PrintEx(printer); printer.Println();
        printer.Print("completeProjectItem = "); _CompleteProjectItem.PrintEx(printer); printer.Println();
        printer.Print("pmcMode = "); _PmcMode.PrintEx(printer); printer.Println();
        printer.Print("sessionId = "); _SessionId.PrintEx(printer); printer.Println();
        printer.Print("powerShellInitialized = "); _PowerShellInitialized.PrintEx(printer); printer.Println();
        printer.Print("initialScriptExecutionComplete = "); _InitialScriptExecutionComplete.PrintEx(printer); printer.Println();
        printer.Print("selectableItemsAvailable = "); _SelectableItemsAvailable.PrintEx(printer); printer.Println();
      }
      // Closes the parenthesis opened by the header line, at the outer indentation level.
      printer.Print(")");
    }
    /// <summary>
    /// Builds a single-line text form by running Print against a printer that keeps its output on
    /// one line.
    /// </summary>
    public override string ToString()
    {
      // A fresh printer is used on each call, so repeated ToString calls do not share or
      // accumulate output.
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
}
#pragma warning restore
