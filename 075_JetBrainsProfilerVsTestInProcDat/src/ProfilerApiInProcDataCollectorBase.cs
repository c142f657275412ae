/*
 * Adapts the test platform's in-process collection callbacks to protected virtual hooks that
 * derived collectors override. It also owns the resolver that makes the profiler API loadable.
 * Initialize must run first to create the resolver. Session start, each test start and end, and
 * session end then forward to the hooks, and session end also disposes the resolver.
 */
using System;
using Microsoft.VisualStudio.TestPlatform.ObjectModel.DataCollection;
using Microsoft.VisualStudio.TestPlatform.ObjectModel.DataCollector.InProcDataCollector;
using Microsoft.VisualStudio.TestPlatform.ObjectModel.InProcDataCollector;

namespace JetBrains.Profiler.VsTest.InProcDataCollectors
{
    public abstract class ProfilerApiInProcDataCollectorBase : InProcDataCollection
    {
        private ProfilerApiAssemblyResolver myProfilerApiResolver;

        public void Initialize(IDataCollectionSink dataCollectionSink)
        {
            // Created before any hook runs, so the profiler API assembly can be found when a
            // derived hook first calls into it.
            myProfilerApiResolver = new ProfilerApiAssemblyResolver();
        }

        /// <summary>
        /// Empty defaults let a subclass override only the events it needs; the groupless
        /// collector, for one, overrides only session start and end.
        /// </summary>
        protected virtual void OnTestSessionStart(TestSessionStartArgs testSessionStartArgs)
        {
        }

        protected virtual void OnTestCaseStart(TestCaseStartArgs testCaseStartArgs)
        {
        }

        protected virtual void OnTestCaseEnd(TestCaseEndArgs testCaseEndArgs)
        {
        }

        protected virtual void OnTestSessionEnd(TestSessionEndArgs testSessionEndArgs)
        {
        }

        public void TestSessionStart(TestSessionStartArgs testSessionStartArgs)
        {
            OnTestSessionStart(testSessionStartArgs);
        }

        public void TestCaseStart(TestCaseStartArgs testCaseStartArgs)
        {
            OnTestCaseStart(testCaseStartArgs);
        }

        public void TestCaseEnd(TestCaseEndArgs testCaseEndArgs)
        {
            OnTestCaseEnd(testCaseEndArgs);
        }

        public void TestSessionEnd(TestSessionEndArgs testSessionEndArgs)
        {
            // Errors from the hook, such as a failed save, are swallowed so the resolver is still
            // disposed and session end itself does not fail.
            try
            {
                OnTestSessionEnd(testSessionEndArgs);
            }
            catch (Exception)
            {
            }
            // Disposed only after the hook, so the resolver stays registered while the data is
            // saved.
            myProfilerApiResolver.Dispose();
        }
    }
}
