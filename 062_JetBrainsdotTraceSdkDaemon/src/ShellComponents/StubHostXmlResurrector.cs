/*
 * Registers a thread-safe shell component that implements IHostXmlResurrector, so components that
 * depend on that interface can still be built in the daemon. Each of its five factory methods
 * ignores the requested name and throws NotSupportedException.
 */
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.Configuration.Argument;
using JetBrains.Profiler.Configuration.HostParameters;
using JetBrains.Profiler.Configuration.Info;
using JetBrains.Profiler.Configuration.Options;

namespace JetBrains.dotTrace.SdkDaemon.ShellComponents
{
    // The SdkDaemon does not support host XML resurrection; every call throws.
    [ShellComponent(Instantiation.DemandAnyThreadSafe)]
    internal sealed class StubHostXmlResurrector : IHostXmlResurrector
    {
        /// <summary>
        /// Throwing here means a code path that needs host XML objects fails at this call, instead
        /// of receiving an empty object and failing later.
        /// </summary>
        public IHostParameters CreateEmptyHostParametersFrom(string name) =>
            throw new System.NotSupportedException("Host XML resurrection is not supported in SDK Daemon");

        public IArgument CreateEmptyArgumentFrom(string name) =>
            throw new System.NotSupportedException("Host XML resurrection is not supported in SDK Daemon");

        public IInfo CreateEmptyInfoFrom(string name) =>
            throw new System.NotSupportedException("Host XML resurrection is not supported in SDK Daemon");

        public ICoreOptions CreateEmptyCoreOptionsFrom(string name) =>
            throw new System.NotSupportedException("Host XML resurrection is not supported in SDK Daemon");

        public IHostOptions CreateEmptyHostOptionsFrom(string name) =>
            throw new System.NotSupportedException("Host XML resurrection is not supported in SDK Daemon");
    }
}
