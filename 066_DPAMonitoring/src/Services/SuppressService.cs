/*
 * Decides whether an issue is suppressed by walking suppression attributes from a stack trace or a
 * single method and asking a caller-supplied function to judge each message id. The constructor
 * starts a remote query for the names of members that carry the attribute. The check waits until
 * that name set has a value, and the stack walk uses it to skip frames before fetching each
 * method's attributes, which are cached by fully qualified name. SuppressIssue asks the solution
 * to add a suppression, then drops the cached entry, adds the member name to the set and fires
 * IssueSuppressed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using DPA.Core.Model;
using DPA.Core.Presentation.Impl.Highlightings;
using DPA.Core.Processing.Impl;
using CodebaseFilterService = DPA.Core.Processing.Impl.CodebaseFilterService;
using DPA.Monitoring.Protocol;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Rd.Tasks;
using JetBrains.Util;

namespace DPA.Monitoring.Services
{
    /// <summary>
    /// Service should process suppression attributes of methods. Method is suppressed if SuppressMessage attribute is found in whole stack of method (direct + inlined methods).
    /// Current implementation helps to avoid excessive calls to solution by caching data and prefetching the names of methods which have suppress attributes.
    /// </summary>
    public class SuppressService : ISuppressService
    {
        private readonly IMonitoringProtocolSolution mySolution;
        private readonly Lifetime myLifetime;
        /// <summary>
        /// Holds NamespaceAndTypeAndName strings; the stack walk checks membership here before
        /// paying for a remote attribute lookup per frame.
        /// </summary>
        private readonly ViewableProperty<ISet<string>> myMemberNamesWithIgnoreAttribute = new ViewableProperty<ISet<string>>();
        /// <summary>
        /// Keyed by Fqn, unlike the name set; holds the attribute array returned by the remote call
        /// for that method.
        /// </summary>
        private readonly ConcurrentDictionary<string, CodebaseFilterService.SuppressAttributeData[]> myAttributesCache = new ConcurrentDictionary<string, CodebaseFilterService.SuppressAttributeData[]>();

        public ISignal<ISuppressService.SuppressArgs> IssueSuppressed { get; } = new Signal<ISuppressService.SuppressArgs>();

        public SuppressService(IMonitoringProtocolSolution solution, Lifetime lifetime)
        {
            mySolution = solution;
            myLifetime = lifetime;

            // Initialize with enumeration of all methods in solution which have suppress attribute
            solution.GetMethodsWithDpaAttribute
                .Start(lifetime)
                .Result
                .Advise(lifetime, taskRes =>
                {
                    // Only a successful result sets the property; any other status leaves it
                    // without a value.
                    if (taskRes.Status == RdTaskStatus.Success)
                    {
                        myMemberNamesWithIgnoreAttribute.Value = taskRes.Result!.AsSet();
                    }
                });
        }

        public Task<CodebaseFilterService.SuppressState<T>> IsSuppressed<T>(StackTrace stackTrace, SuppressIssueType issueType, Func<string, CodebaseFilterService.SuppressState<T>> suppressState) where T : struct, IComparable<T>
            => IsSuppressed(CollectAttributes(stackTrace), issueType, suppressState);

        /// <summary>
        /// When AsyncDeclarationMethod is set, its attributes are read instead of the method's own.
        /// </summary>
        public Task<CodebaseFilterService.SuppressState<T>> IsSuppressed<T>(Method method, SuppressIssueType issueType, Func<string, CodebaseFilterService.SuppressState<T>> suppressState) where T : struct, IComparable<T>
            => IsSuppressed(CollectAttributes(method.AsyncDeclarationMethod ?? method), issueType, suppressState);

        /// <summary>
        /// The first matching attribute whose state is suppressed returns at once, and
        /// not-suppressed states are skipped. Any other state contributes its threshold, and the
        /// largest is kept: thresholds 5, 8, 3 give 8. The result is a threshold state if any
        /// threshold was seen, else not suppressed.
        /// </summary>
        public async Task<CodebaseFilterService.SuppressState<T>> IsSuppressed<T>(
            IAsyncEnumerable<CodebaseFilterService.SuppressAttributeData> attributes,
            SuppressIssueType issueType,
            Func<string, CodebaseFilterService.SuppressState<T>> suppressState)
            where T : struct, IComparable<T>
        {
            T? threshold = null;

            // The stack walk dereferences the name set with the null-forgiving operator, so the
            // set must be loaded before enumeration begins.
            if (!myMemberNamesWithIgnoreAttribute.Maybe.HasValue)
                await myMemberNamesWithIgnoreAttribute.NextNotNullValueAsync(myLifetime);

            var enumerator = attributes.WithCancellation(myLifetime).GetAsyncEnumerator();
            try
            {
                while (await enumerator.MoveNextAsync())
                {
                    var suppressData = enumerator.Current;
                    // Attributes whose CheckId does not belong to the requested issue type are
                    // ignored.
                    if (!CodebaseFilterService.SuppressionUtils.IsSuppressedByIssueType(issueType, suppressData.CheckId))
                        continue;

                    var result = suppressState(suppressData.MessageId);
                    if (result.IsSuppressed)
                        return result;

                    if (result.IsNotSuppressed)
                        continue;

                    // Keeps the larger value: with threshold 5 and a new 8, CompareTo is negative,
                    // so 8 is kept.
                    threshold = threshold is null
                        ? result.Threshold
                        : threshold.Value.CompareTo(result.Threshold) < 0 ? result.Threshold : threshold;
                }
            }
            finally
            {
                // Runs in finally so that the early return on a suppressed result also disposes
                // the enumerator.
                await enumerator.DisposeAsync();
            }

            return threshold is not null ? new CodebaseFilterService.SuppressState<T>(threshold.Value) : new CodebaseFilterService.SuppressState<T>(isSuppressed: false);
        }

        /// <summary>
        /// Yields lazily frame by frame, so once IsSuppressed returns early, later frames are never
        /// looked up remotely.
        /// </summary>
        private async IAsyncEnumerable<CodebaseFilterService.SuppressAttributeData> CollectAttributes(StackTrace stackTrace)
        {
            var frames = stackTrace.StackFrames;
            for (var i = 0; i < frames.Length; i++)
            {
                var method = frames[i].UserMethod;
                // Frames whose member is not in the prefetched name set are skipped without a
                // remote call.
                if (!myMemberNamesWithIgnoreAttribute.Value!.Contains(method.NameParts.NamespaceAndTypeAndName))
                    continue;

                await foreach (var attributeData in CollectAttributes(method))
                    yield return attributeData;
            }
        }

        private async IAsyncEnumerable<CodebaseFilterService.SuppressAttributeData> CollectAttributes(Method method)
        {
            var fqn = method.NameParts.Fqn;
            // A cache hit yields the stored attributes without contacting the solution.
            if (myAttributesCache.TryGetValue(fqn, out var attrs))
            {
                foreach (var attribute in attrs)
                    yield return attribute;
                yield break;
            }

            var attributes = await mySolution.GetMethodDpaAttributes
                .Start(myLifetime, new MethodNamePartsStrings(method.NameParts.NamespaceAndType, method.NameParts.Name, method.NameParts.EtwSignature))
                .AsTask();

            // If two lookups for the same Fqn both miss, TryAdd keeps whichever array was stored
            // first.
            myAttributesCache.TryAdd(fqn, attributes);

            foreach (var attribute in attributes)
                yield return attribute;
        }

        public void SuppressIssue(Method method, SuppressIssueType type, string messageId)
        {
            var issueNode = InspectionsSuppressTree.SuppressIssueTypeToNode[type];
            // Uses the async declaration's name parts when present, matching the lookup rule in
            // IsSuppressed.
            var methodNameParts = method.AsyncDeclarationMethod?.NameParts ?? method.NameParts;
            var args = new SuppressIssueArgs(
                methodNameParts.ToMethodNamePartsStrings(),
                CodebaseFilterService.SuppressionUtils.GetCheckId(issueNode),
                messageId);

            // Suppress in remote
            mySolution.SuppressIssue
                .Start(myLifetime, args)
                .Result
                .Advise(myLifetime, _ =>
                {
                    // Clearing the cache makes the next check fetch attributes again and see the
                    // new suppression.
                    myAttributesCache.Remove(methodNameParts.Fqn, out var _);
                    // Adding the name keeps the stack walk from skipping this member; if the set
                    // is not loaded yet, nothing is added.
                    myMemberNamesWithIgnoreAttribute.Value?.Add(methodNameParts.NamespaceAndTypeAndName);

                    IssueSuppressed.Fire(new ISuppressService.SuppressArgs(method, type, messageId));
                });
        }
    }
}
