/*
 * Builds the prompt text that asks an AI assistant to fix or explain one performance hotspot
 * method, plus a shorter display text taken from resource strings. Session metadata and the call
 * tree are held only through weak references. If either has been collected, the method name
 * becomes an empty string and the call-stack section is empty. GetCallStacks resolves each call
 * stack in the payload and keeps only the frames after the hotspot method. It merges stacks whose
 * remaining method chains are equal, sums their time and writes the five slowest groups under a
 * total-time header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DPA.Core.Model.Session;
using DPA.Core.Session.Metadata;
using DPA.Monitoring.Services.EventHandlers.Hotspots;
using DPA.Monitoring.Resources;

namespace DPA.Monitoring.AI
{
    public class HotspotTaskForLLM : ITaskForLLM
    {
        /// <summary>
        /// Once the call tree or metadata is collected, TryGetTarget fails and GetCallStacks
        /// returns an empty string instead of throwing.
        /// </summary>
        private readonly WeakReference<ICallTree> myCallTreeRef;
        private readonly WeakReference<ISessionMetadata> myMetadataRef;
        /// <summary>
        /// Resolved at most once and then cached; if the metadata was already gone on first access,
        /// the empty string stays cached for the life of this object.
        /// </summary>
        private readonly Lazy<string> myMethod;
        private readonly int myMethodId;
        private readonly HotspotsPayload myPayload;

        /// <summary>
        /// Placeholders: {0} is the method signature, {1} the hotspot's total milliseconds, {2} the
        /// text from GetCallStacks.
        /// </summary>
        private const string FixInternalPromptTemplate =
"The following method has a potential performance issue: `{0}`. " +
"\nFind in in the codebase, examine the source code and make a fix to improve the performance. " +
"\nTotal method execution time is {1} milliseconds." +
"\nCallstack(s) for all calls of this method: " +
"\n```\n" +
"{2}" +
"```";
        /// <summary>
        /// Unlike the fix template, this one has no separate duration slot: {0} is the method and
        /// {1} the call-stack text, which carries the total time itself.
        /// </summary>
        private const string ExplainInternalPromptTemplate =
"The following method has a potential performance issue: `{0}`. " +
"\nFind in the codebase, examine the source code and answer the following questions:\n" +
"1. Does it look like the real issue? Or maybe it is false-positive and there is no performance problem? If it does not, advice the user to ignore it and suppress it in the Monitoring UI \n" +
"2. You see a hotspot point during the user's app runtime. Explain what was happening during app execution at that moment.  \n" +
"3. If you see a problem, explain the possible cause(s) \n" +
"\nThe answer should be in format:" +
"\n- Summary (answer the question above in short)" +
"\n- Detailed description (explain in details and provide a way(s) to fix the potential issue (if any). Explain how to test the fix)" +
"\n```\n" +
"{1}" +
"```";

        public HotspotTaskForLLM(int methodId, HotspotsPayload payload, ICallTree callTree, ISessionMetadata metadata)
        {
            myMethodId = methodId;
            myPayload = payload;
            myCallTreeRef = new WeakReference<ICallTree>(callTree);
            myMetadataRef = new WeakReference<ISessionMetadata>(metadata);
            myMethod = new Lazy<string>(() =>
            {
                var sessionMetadata = myMetadataRef.TryGetTarget(out var value) ? value : null;

                return sessionMetadata?.SessionMethods.GetMetadataMethod(methodId).MethodNameParts.TypeAndNameAndSignature ?? string.Empty;
            });
        }

        /// <summary>
        /// GetCallStacks is rebuilt on every call, so each prompt reflects whether the weak targets
        /// are still alive at that moment.
        /// </summary>
        public string GetInternalTask(bool fix)
        {
            if (!fix)
            {
                return string.Format(ExplainInternalPromptTemplate, myMethod.Value, GetCallStacks());
            }

            return string.Format(FixInternalPromptTemplate, myMethod.Value, myPayload.Duration.TotalMilliseconds, GetCallStacks());
        }

        /// <summary>
        /// Passes only the method name to the resource strings, with no timing or stacks.
        /// </summary>
        public string GetDisplayTask(bool fix)
        {
            if (!fix)
            {
                return string.Format(Strings.ExplainHotspotWithAITask, myMethod.Value);
            }
            
            return string.Format(Strings.FixHotspotWithAITask, myMethod.Value);
        }

        public string Location => myMethod.Value;

        /// <summary>
        /// {0} is the hotspot total in whole milliseconds and {1} the numbered list of stacks.
        /// </summary>
        private const string CallstacksTemplate =
"Total time: {0} milliseconds\nTop 5 call stacks:\n{1}";
        
        private string GetCallStacks()
        {
            var stringBuilder = new StringBuilder();
            var metadata = myMetadataRef.TryGetTarget(out var value) ? value : null;

            if (metadata == null)
                return string.Empty;

            var mainMethod =
                metadata.SessionMethods.GetMetadataMethod(myMethodId).MethodNameParts.TypeAndNameAndSignature;
            
            var callTree = myCallTreeRef.TryGetTarget(out var value2) ? value2 : null;
            
            if (callTree == null)
                return string.Empty;
            
            // Stacks whose method-index chains after the hotspot frame are identical fall into one
            // group, so their durations add up; each group's time is truncated to whole
            // milliseconds after summing.
            var callStackGroups = myPayload.CallStacks
                .Select(x => new
                {
                    StackTrace = new ResolvedStackTrace(myMethodId, callTree.ResolveStackTrace(x.Key), metadata),
                    Duration = x.Value.Duration,
                    Percent = x.Value.Percent
                })
                .GroupBy(x => x.StackTrace)
                .Select(x => new
                    {
                        StackTrace = x.Key,
                        TimeMs = (int) x.Sum(y => y.Duration.TotalMilliseconds),
                        TotalPercent = x.Sum(y => y.Percent),
                        Calls = x.Count()
                    })
                .ToArray();
            
            // Truncated, not rounded: 1234.9 ms becomes 1234.
            var totalHotspotMs = (int) myPayload.Duration.TotalMilliseconds;
            var counter = 0;
            
            // Groups with equal time keep their grouping order, because OrderByDescending is a
            // stable sort.
            foreach (var callStack in callStackGroups.OrderByDescending(x => x.TimeMs).Take(5))
            {
                // The zero check avoids dividing by zero; for example, a group of 300 ms out of
                // 1200 ms prints as 25.00%.
                var percentOfHotspot = totalHotspotMs > 0
                    ? ((double) callStack.TimeMs / totalHotspotMs) * 100.0
                    : 0.0;
                    
                stringBuilder.AppendLine($"    {++counter}. Duration: {callStack.TimeMs} milliseconds ({percentOfHotspot:N2}% of hotspot total time)");
                stringBuilder.AppendLine($"    {mainMethod}");
                    
                foreach (var frame in callStack.StackTrace.Frames)
                {
                    stringBuilder.AppendLine($"      at {frame}");
                }
                    
                stringBuilder.AppendLine();
            }
            
            return string.Format(CallstacksTemplate, totalHotspotMs, stringBuilder);
        }

        /// <summary>
        /// Two traces are equal when their sequences of method indices match; the resolved frame
        /// names are not compared.
        /// </summary>
        private readonly struct ResolvedStackTrace : IEquatable<ResolvedStackTrace>
        {
            private readonly int myHashCode;
            private readonly IReadOnlyCollection<int> myIndices;

            public IEnumerable<string> Frames { get; }

            public ResolvedStackTrace(int mainMethod, RuntimeStackTrace resolveStackTrace,
                ISessionMetadata metadata)
            {
                var indices = new List<int>(resolveStackTrace.StackFrames.Length);
                var frames = new List<string>(resolveStackTrace.StackFrames.Length);
                // Frames are dropped up to and including the first frame whose index equals the
                // hotspot method. For indices [5, 9, 7, 2] with main method 9, only [7, 2] is
                // kept. Later repeats of 9 stay in the chain. If 9 never appears, the trace is
                // empty, and all such stacks form one group.
                var skip = false;
                
                foreach (var frame in resolveStackTrace.StackFrames)
                {
                    var index = frame.ManagedMethodIndex;
                    
                    if (!skip && index == mainMethod)
                    {
                        skip = true;
                    }
                    else if (skip)
                    {
                        indices.Add(index);
                        frames.Add(metadata.SessionMethods.GetMetadataMethod(index)
                            .MethodNameParts.TypeAndNameAndSignature);
                    }
                }
                
                myIndices = indices;
                Frames = frames;
                // Hash over the kept indices, consistent with Equals: for [7, 2] it is
                // (17*31+7)*31+2 = 16556; large sequences wrap around in the default unchecked
                // context.
                myHashCode = 17;
                
                foreach (var index in indices)
                {
                    myHashCode = myHashCode * 31 + index;
                }
            }

            public bool Equals(ResolvedStackTrace other)
            {
                // Comparing the counts first skips the element walk when the lengths differ.
                return myIndices.Count == other.myIndices.Count && myIndices.SequenceEqual(other.myIndices);
            }

            public override int GetHashCode() => myHashCode;

            public override bool Equals(object obj)
            {
                return obj is ResolvedStackTrace other && Equals(other);
            }

            public static bool operator ==(ResolvedStackTrace left, ResolvedStackTrace right)
            {
                return left.Equals(right);
            }

            public static bool operator !=(ResolvedStackTrace left, ResolvedStackTrace right)
            {
                return !left.Equals(right);
            }
        }
    }
}
