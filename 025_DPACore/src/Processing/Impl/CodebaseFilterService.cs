/*
 * Keeps a filtered copy of the issues published by the ready-issues provider. Add events are
 * dropped when a user-code stack frame belongs to a member whose SuppressMessage attribute has the
 * DPA category, a matching check id and optional message filters. Reanalyze clears the copy and
 * resubscribes on a fresh lifetime. Each event then goes into a shared queue, which an actor
 * drains on the PSI on-commit background read-lock scheduler. Events that pass are handed to a UI
 * actor that updates ActiveIssues on the main thread. Resolved declared-element pointers and
 * navigation info are cached per method id across reanalyses.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DPA.Core.Model;
using DPA.Core.Model.Id;
using DPA.Core.Presentation.Impl.Highlightings;
using DPA.Core.Session;
using DPA.Core.Util;
using DPA.Core.Util.Tasks;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Common.Util;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.Metadata.Navigation;
using JetBrains.Common.Util.Navigation;
using JetBrains.Common.Util.Tasks;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.DotTrace.Dal.Timeline.NewMetadata.Navigation;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Reader.API;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Intentions.CSharp.DisableWarning;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Pointers;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Logging;
using StackFrame = DPA.Core.Model.StackFrame;

namespace DPA.Core.Processing.Impl
{
    /// <summary>
    /// Exposes the filtered issue set and a processing state; constructing it schedules the first
    /// analysis right away.
    /// </summary>
    [UsedImplicitly]
    public class CodebaseFilterService : ICodebaseFilterService
    {
        private readonly ILogger myLogger = Logger.GetLogger<CodebaseFilterService>();

        /// <summary>
        /// Service lifetime; the tasks scheduled by Reanalyze are bound to it.
        /// </summary>
        private readonly Lifetime myLifetime;

        [NotNull]
        private readonly IReadyIssuesProvider myActualIssuesService;

        /// <summary>
        /// Filtered issues keyed by IssueId; it is cleared in Reanalyze under a main read and
        /// filled only by the UI actor created in Resubscribe.
        /// </summary>
        private readonly DictionaryEvents<IssueId, Issue> myActiveIssues;

        private readonly ISolution mySolution;

        private readonly SolutionManagerBase mySolutionManager;

        private readonly ITaskScheduler myTaskScheduler;

        [NotNull]
        private readonly ISolutionStatistics myStatistics;

        private readonly IShellLocks myLocks;

        /// <summary>
        /// Each Next() ends the previous subscription lifetime, so a new Reanalyze stops the old
        /// Advise and both old actors before new ones start.
        /// </summary>
        private readonly SequentialLifetimes myLifetimeRow;

        private readonly IModuleReferenceResolveContext myModuleReferenceResolveContext;

        /// <summary>
        /// Written by the background processing loop; subscribers read it through State instead.
        /// </summary>
        private readonly IAsyncDataController<ProcessingState> myProcessingState = DataProviders.CreateAsync(ProcessingState.Ready);

        /// <summary>
        /// Cache keyed by method id, so equal methods from different issues share one entry; a null
        /// value is stored like any other.
        /// </summary>
        private readonly ConcurrentDictionary<Method, NavigationInfoContainer> myMethodToNavigationInfo = new ConcurrentDictionary<Method, NavigationInfoContainer>(Method.ByMethodIdComparer);

        /// <summary>
        /// Holds element pointers rather than elements so entries can be re-resolved after code
        /// changes; a null entry is retried on the next lookup in GetDeclaredElement.
        /// </summary>
        private readonly ConcurrentDictionary<Method, IDeclaredElementPointer<IDeclaredElement>> myMethodToDeclaredElement = new ConcurrentDictionary<Method, IDeclaredElementPointer<IDeclaredElement>>(Method.ByMethodIdComparer);

        public static readonly IClrTypeName SuppressMessageAttribute = DisableBySuppressMessageHelper.SuppressMessageAttributeFqn;

        /// <summary>
        /// Must equal the first positional argument of the attribute exactly for a suppression to
        /// count.
        /// </summary>
        public static readonly string DpaCategory = "MelbeTra.DPA";

        public IDictionaryEvents<IssueId, Issue> ActiveIssues => this.myActiveIssues;

        public IDataProvider<ProcessingState> State { get; }

        public CodebaseFilterService(Lifetime lifetime, [NotNull] IReadyIssuesProvider actualIssuesService, IShellLocks locks, ISolution solution, SolutionManagerBase solutionManager,
            ITaskScheduler taskScheduler, [NotNull] ISolutionStatistics statistics)
        {
            this.myActiveIssues = new DictionaryEvents<IssueId, Issue>(lifetime, "CodebaseFilterService");
            this.myLifetime = lifetime;
            this.myActualIssuesService = actualIssuesService;
            this.myLocks = locks;
            this.mySolution = solution;
            this.mySolutionManager = solutionManager;
            this.myTaskScheduler = taskScheduler;
            this.myStatistics = statistics ?? throw new ArgumentNullException(nameof(statistics));
            // State delivers processing-state changes on the main thread with a 200 ms deferral,
            // so short Processing/Ready flips are not pushed one by one.
            this.State = this.myProcessingState.SwitchToMainThread().DeferUpdate(200.Milliseconds());
            // The row lives on a nested lifetime of the service lifetime, so its subscriptions end
            // with the service.
            this.myLifetimeRow = new SequentialLifetimes(lifetime.CreateNested().Lifetime);
            this.myModuleReferenceResolveContext = UniversalModuleReferenceContext.Instance;
            Reanalyze();
        }

        /// <summary>
        /// Hops from the task scheduler to a main read to clear results, then back to the task
        /// scheduler to resubscribe; Resubscribe asserts it runs on that scheduler.
        /// </summary>
        public void Reanalyze()
        {
            this.myLogger.Trace("Reanalyze");
            this.myTaskScheduler.Schedule(new AsyncLifetime(this.myLifetime, "Reanalyze.KillingLifetime"), _ =>
            {
                this.myLogger.Trace("Reanalyze: task started");
                // Taking the next lifetime terminates the subscription of any earlier Reanalyze
                // before results are cleared.
                var lifetime = this.myLifetimeRow.Next();
                ShellLifetimes.StartMainRead(lifetime, () =>
                {
                    this.myLogger.Trace("Reanalyze: clearing active issues");
                    this.myActiveIssues.Clear();
                    // TryExecute skips the resubscription when a newer Reanalyze has already
                    // terminated this lifetime, so only the latest call ends up subscribed.
                    this.myLocks.Tasks.Scheduler.Queue(() => lifetime.TryExecute(() => { this.myTaskScheduler.Schedule(new AsyncLifetime(this.myLifetime, "Reanalyze.Resubscribing"), _2 => { this.Resubscribe(lifetime); }); }));
                });
            });
        }

        /// <summary>
        /// Wires provider events to a processing actor and a UI actor, all bound to the given
        /// subscription lifetime.
        /// </summary>
        private void Resubscribe(Lifetime lifetime)
        {
            this.myTaskScheduler.AssertCurrentThread();
            
            this.myLogger.Trace("Resubscribe");
            // Applies results in arrival order on the main thread.
            var uiActor = new Actor<(AddRemove, Issue)>("CodebaseFilterService.UpdateUI", lifetime, @event =>
            {
                var (ar, issue) = @event;
                switch (ar)
                {
                    case AddRemove.Add:
                        this.myActiveIssues.Add(issue.IssueId, issue);
                        break;
                    case AddRemove.Remove:
                        // Removals may name issues that were suppressed and never added, so a
                        // missing key is tolerated.
                        this.myActiveIssues.RemoveIfExist(issue.IssueId, issue);
                        break;
                }
            }, this.myLocks.Tasks.UnguardedMainThreadScheduler);

            var processingActor = OnCommitBackgroundReadLockRetryingActor(lifetime);

            // One queue is shared by every event of this subscription. Each Frame points at the
            // same queue, so one actor run may also drain events that later frames announce. Those
            // later frames then find the queue empty and return.
            var eventsToProcess = new ConcurrentQueue<(AddRemove, Issue)>();
            this.myActualIssuesService.ActualIssues.AddRemove.Advise(lifetime, args =>
            {
                this.myLogger.Trace("Advise {0}, Ack: {1}, IssueId: {2}", args.Action, args.IsAcknowledging, args.Value.Key);
                eventsToProcess.Enqueue((args.Action, args.Value.Value));
                processingActor.SendAsync(new Frame(eventsToProcess, uiActor));
            });
        }

        private class Frame
        {
            public readonly ConcurrentQueue<(AddRemove, Issue)> EventsToProcess;
            public readonly ISendChannel<(AddRemove, Issue)> UIQueue;

            public Frame(ConcurrentQueue<(AddRemove, Issue)> eventsToProcess, ISendChannel<(AddRemove, Issue)> uiQueue)
            {
                this.EventsToProcess = eventsToProcess;
                this.UIQueue = uiQueue;
            }
        }

        /// <summary>
        /// The handler needs a reference to its own actor to resend a frame; thisActor is filled in
        /// after construction.
        /// </summary>
        private Actor<Frame> OnCommitBackgroundReadLockRetryingActor(Lifetime lifetime)
        {
            Actor<Frame> thisActor = null;
            var processingActor = new Actor<Frame>("ProcessingActor", lifetime, async state =>
            {
                try
                {
                    var solutionInstance = this.mySolutionManager.CurrentSolutionInstance;
                    // With no open solution the frame is dropped, but its events stay queued for
                    // the next frame.
                    if (solutionInstance == null || !solutionInstance.TerminateOnCloseLifetime.IsAlive)
                        return;
                    ProcessQueue(lifetime, state.EventsToProcess, state.UIQueue);
                }
                catch (Exception e) when (lifetime.IsNotAlive)
                {
                    // Once the subscription lifetime has ended, cancellation is only traced and
                    // other errors are logged; nothing is retried.
                    if (e.IsOperationCanceled())
                        this.myLogger.Trace()?.Log($"OperationCanceledException caught, lifetime.IsAlive {lifetime.IsAlive}. Terminating...");
                    else
                        e.LogExceptionSilently(this.myLogger);
                }
                catch (Exception e) when (e.IsOperationCanceled())
                {
                    // Cancellation while still alive, for example from the interruption check in
                    // ProcessQueue, waits one second and resends the same frame. The wait is cut
                    // short if the lifetime ends.
                    this.myLogger.Trace()?.Log($"OperationCanceledException caught, lifetime.IsAlive {lifetime.IsAlive}. Waiting timeout...");
                    try
                    {
                        await Task.Delay(TimeSpan.FromSeconds(1), lifetime);
                    }
                    catch (TaskCanceledException)
                    {
                        // ignored
                    }

                    // The interrupted event was only peeked, never dequeued, so the retry starts
                    // again from it.
                    this.myLogger.Trace("OperationCanceledException caught. Retrying...");
                    // MelbeTra disable once AccessToModifiedClosure
                    // MelbeTra disable once PossibleNullReferenceException
                    thisActor?.SendAsync(state);
                }
            }, GetOnCommitBackgroundReadLockScheduler());
            thisActor = processingActor;

            return processingActor;
        }

        /// <summary>
        /// Work on this scheduler runs under a background read lock after documents are committed;
        /// ProcessQueue asserts the commit.
        /// </summary>
        private System.Threading.Tasks.TaskScheduler GetOnCommitBackgroundReadLockScheduler()
        {
            if (this.mySolution == null) throw new ArgumentNullException(nameof(this.mySolution));
            var psiServices = mySolution.GetPsiServices();
            if (psiServices == null) throw new ArgumentNullException(nameof(psiServices));
            var filesService = psiServices.Files;
            if (filesService == null) throw new ArgumentNullException(nameof(psiServices.Files));
            return filesService.OnCommitBackgroundReadLockScheduler;
        }

        private void ProcessQueue(Lifetime lifetime, ConcurrentQueue<(AddRemove, Issue)> eventsToProcess, ISendChannel<(AddRemove, Issue)> uiActor)
        {
            if (eventsToProcess.Count == 0)
                return;
            this.mySolution.GetPsiServices().Files.AssertAllDocumentAreCommitted();
            // Names only, gathered once per drain, used as a cheap prefilter before resolving
            // elements; an empty set means nothing in the solution can suppress.
            var memberNamesWithIgnoreAttribute = mySolution.GetMembersByAttributeName(SuppressMessageAttribute.ShortName).AsSet();
            while (true)
            {
                lifetime.ThrowIfNotAlive();
                JetBrains.Application.Interruption.Current.CheckAndThrow();
                // Peek rather than dequeue, so an event interrupted mid-processing stays at the
                // head for the retry.
                if (!eventsToProcess.TryPeek(out var nextEvent))
                {
                    // The state becomes Ready only when the queue is found empty.
                    if (this.myProcessingState.Value != ProcessingState.Ready)
                    {
                        this.myProcessingState.Value = ProcessingState.Ready;
                        this.myLogger.Trace("{0}: {1}", nameof(this.myProcessingState), this.myProcessingState.Value);
                        this.myLogger.Trace("{0}.Count: {1}", nameof(this.myMethodToDeclaredElement), this.myMethodToDeclaredElement.Count);
                    }
                    return;
                }
                else if (this.myProcessingState.Value != ProcessingState.Processing)
                {
                    this.myProcessingState.Value = ProcessingState.Processing;
                    this.myLogger.Trace("{0}: {1}, {2}: {3}", nameof(this.myProcessingState), this.myProcessingState.Value, nameof(eventsToProcess), eventsToProcess.Count);
                }

                ProcessIssueEvent(nextEvent, memberNamesWithIgnoreAttribute, uiActor);

                // Removes the event just handled, which is the one peeked above.
                eventsToProcess.TryDequeue(out var _);
            }
        }

        private void ProcessIssueEvent((AddRemove Action, Issue Issue) nextEvent, ISet<string> memberNamesWithIgnoreAttribute, ISendChannel<(AddRemove, Issue)> uiActor)
        {
            var (action, issue) = nextEvent;

            this.myLogger.Trace("{0} {1} IssueId: {2}", nameof(ProcessIssueEvent), action, issue.IssueId);

            switch (action)
            {
                case AddRemove.Add:
                    // With no candidate members, adds pass straight through and are not counted in
                    // the suppression statistics.
                    if (memberNamesWithIgnoreAttribute.Count == 0)
                    {
                        uiActor.SendAsync((AddRemove.Add, issue));
                        return;
                    }

                    var suppressed = IssueIsSuppressed(issue, memberNamesWithIgnoreAttribute);
                    this.myLogger.Trace("{0}: {1}, IssueId: {2}", nameof(IssueIsSuppressed), suppressed, issue.IssueId);
                    if (!suppressed)
                        uiActor.SendAsync((AddRemove.Add, issue));

                    if (suppressed) this.myStatistics.IssuesSuppressed();
                    else this.myStatistics.IssuesNotSuppressed();

                    break;
                case AddRemove.Remove:
                    // Removals are always forwarded, even for issues that were suppressed.
                    uiActor.SendAsync((AddRemove.Remove, issue));
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Checks non-null user-code frames in stack order, using the owner method for frames whose
        /// method has one. Constructors are resolved whatever the name set holds. The first
        /// matching attribute on any frame suppresses the issue.
        /// </summary>
        private bool IssueIsSuppressed(Issue issue, ISet<string> memberNamesWithIgnoreAttribute)
        {
            foreach (var stackFrame in issue.StackTrace.StackFrames.Where(sf => sf != null && sf.IsUserCode))
            {
                var method = stackFrame.Method.OwnerMethod ?? stackFrame.Method;
                if (IsConstructorFrame(method.NameParts.Name) || memberNamesWithIgnoreAttribute.Contains(method.NameParts.Name))
                {
                    var declaredElement = GetDeclaredElement(method);
                    if (declaredElement is IAttributesOwner attributesOwner)
                    {
                        using var compilationContextCookie = CompilationContextCookie.GetOrCreate(this.myModuleReferenceResolveContext);
                        // Only attributes declared on the element itself are read, not inherited
                        // ones.
                        foreach (var attribute in attributesOwner.GetAttributeInstances(SuppressMessageAttribute, AttributesSource.Self))
                            if (SuppressedByAttributeFilter(issue, attribute))
                                return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Needs a constant string first argument equal to DpaCategory and a constant string second
        /// argument starting with "DPA". A MessageId that is absent, non-constant or not a string
        /// becomes null, which means no message filter.
        /// </summary>
        private static bool SuppressedByAttributeFilter(Issue issue, IAttributeInstance attribute)
        {
            var categoryValue = attribute.PositionParameter(0);
            if (!categoryValue.IsConstant)
                return false;
            var category = categoryValue.ConstantValue;
            if (!category.IsString() || (string) category.Value != DpaCategory)
                return false;

            var checkIdValue = attribute.PositionParameter(1);
            if (!checkIdValue.IsConstant)
                return false;
            var checkIdConst = checkIdValue.ConstantValue;
            if (!checkIdConst.IsString() || checkIdConst.Value is not string checkIdString || !checkIdString.StartsWith("DPA"))
                return false;
            var checkId = (string) checkIdConst.Value;

            var messageIdValue = attribute.NamedParameter("MessageId");
            var messageIdConst = messageIdValue.IsConstant ? messageIdValue.ConstantValue : null;
            var messageId = messageIdConst != null && messageIdConst.IsString() ? (string) messageIdConst.Value : null;

            return SuppressedByAttributeFilter(issue, checkId, messageId);
        }

        /// <summary>
        /// The inspection key is the check id up to its first colon, so "DPAx: note" gives "DPAx".
        /// The matching node and all its descendants supply the suppressed issue types, so a group
        /// key covers every type below it. An unknown key suppresses nothing.
        /// </summary>
        public static bool SuppressedByAttributeFilter(Issue issue, string checkId, string messageId)
        {
            var slash = checkId.IndexOf(":", StringComparison.InvariantCulture);
            var inspectionId = slash >= 0 ? checkId.Substring(0, slash) : checkId;

            var checkIdFilterNode = Inspections.TraverseTree(Inspections.All).FirstOrDefault(n => n.Key == inspectionId);
            if (checkIdFilterNode == null)
                return false;

            var suppressedIssueTypes = Inspections.TraverseTree(checkIdFilterNode).Select(n => Inspections.IssueTypeToKey.TryGetLeftByRight(n.Key, out var issueType) ? issueType : (IssueType?) null).WhereNotNull().Select(it => it.Value).ToArray();
            return SuppressedByCheckIdFilter(issue, suppressedIssueTypes) && SuppressedByMessageIdFilter(issue, messageId);
        }

        /// <summary>
        /// Entries are "key: value" pairs separated by ';'. Entries with an unknown key, or with a
        /// colon count other than one, are ignored. A space before the colon leaves a key such as
        /// "type " that matches nothing. Entries with the same key are OR-ed, type and size are
        /// AND-ed, and a key never mentioned does not restrict.
        /// </summary>
        private static bool SuppressedByMessageIdFilter(Issue issue, string messageId)
        {
            if (messageId is null)
                return true;
            bool? allocationTypeSuppressed = null;
            bool? sizeSuppressed = null;
            foreach (var pair in messageId.Split(';'))
            {
                if (pair.IsNullOrEmpty())
                    continue;

                var parts = pair.Trim().Split(':');
                if (parts.Length != 2)
                    continue;
                var key = parts[0];
                var value = parts[1].TrimStart();
                switch (key)
                {
                    case "type":
                        allocationTypeSuppressed ??= false;
                        if (allocationTypeSuppressed is false && SuppressedByAllocationTypeFilter(issue, value))
                            allocationTypeSuppressed = true;
                        break;
                    case "size":
                        sizeSuppressed ??= false;
                        if (sizeSuppressed is false && SuppressedBySizeFilter(issue, value))
                            sizeSuppressed = true;
                        break;
                }
            }

            // Example: "type: A; size: 100" suppresses only when the allocated type is A and the
            // size check passes; null and true both pass.
            return allocationTypeSuppressed is not false && sizeSuppressed is not false;
        }

        private static bool SuppressedByCheckIdFilter(Issue issue, IssueType[] suppressedIssueTypes)
        {
            return suppressedIssueTypes.Contains(issue.Type);
        }

        private static bool SuppressedBySizeFilter(Issue issue, string sizeFilterValue)
        {
            // If the value cannot be parsed, the threshold falls back to its type's default, so
            // only issues whose total is at most that default are suppressed.
            var sizeThreshold = SizeConverter.TryParseBytes(sizeFilterValue);
            return issue.MaxPayloadOccurrence.TotalAmount <= sizeThreshold.GetValueOrDefault();
        }

        private static bool SuppressedByAllocationTypeFilter(Issue issue, string typeFilterValue)
        {
            // Exact, case-sensitive comparison with the allocated type name.
            return issue.AllocatedTypeName == typeFilterValue;
        }

        private bool IsConstructorFrame(string methodName)
        {
            return methodName ==  ".ctor" || methodName == ".cctor";
        }

        /// <summary>
        /// Built once per method id from the ETW name parts; whatever Catch returns after a failure
        /// is cached too, so the build is not retried for that method.
        /// </summary>
        [CanBeNull]
        private NavigationInfoContainer GetNavigationInfo(Method method)
        {
            return this.myMethodToNavigationInfo.GetOrAdd(method, m =>
            {
                var parts = m.NameParts;

                return this.myLogger.Catch(() => NavigationInfoContainerBuilder.Build(ETWNavigation.BuildCallTreeNavigationInfoFromETW(parts.Name, parts.NamespaceAndType, parts.EtwSignature)), ExceptionOrigin.Default);
            });
        }

        /// <summary>
        /// A new entry resolves and stores a pointer; an existing non-null pointer is kept, while a
        /// null one triggers a new lookup. The pointer is dereferenced on every call, so an element
        /// that no longer resolves yields null.
        /// </summary>
        [CanBeNull]
        private IDeclaredElement GetDeclaredElement(Method method)
        {
            return this.myMethodToDeclaredElement.AddOrUpdate(method, _ =>
                {
                    var declaredElement = TryFindDeclaredElement(method);
                    if (declaredElement == null)
                        return null;
                    return declaredElement.CreateElementPointer();
                }, (_, elementPointer) => elementPointer ??= TryFindDeclaredElement(method)?.CreateElementPointer())
                ?.FindDeclaredElement();
        }

        /// <summary>
        /// Requires exactly one matching declared element; zero or several are logged and give
        /// null, and that frame then cannot suppress the issue.
        /// </summary>
        [CanBeNull]
        private IDeclaredElement TryFindDeclaredElement(Method method)
        {
            var navigationInfo = GetNavigationInfo(method);
            if (navigationInfo == null)
                return null;
            IEnumerable<IDeclaredElement> declaredElements;
            using (var compilationContextCookie = CompilationContextCookie.GetOrCreate(this.myModuleReferenceResolveContext))
                declaredElements = PsiNavigationHelper.GetDeclaredElementsByNavigationInfo(this.mySolution, navigationInfo);
            var declaredElement = declaredElements.SingleItem();
            if (declaredElement == null)
            {
                this.myLogger.Warn("{0} have {1} matching declared elements, assuming it is not ignored", method.NameParts, declaredElements.Count());
                return null;
            }

            return declaredElement;
        }
    }
}
