/*
 * Registers three monitoring services in the frontend scope's builder as singletons tied to the
 * given lifetime, then builds each one right away, so they exist as soon as the scope is set up
 * rather than on first request.
 */
using BeatyBit.Armature;
using DPA.Core.Assembler;
using JetBrains.Common.ArmatureExtension;
using JetBrains.DPA.Ide.Core.Assembler;
using JetBrains.DPA.Ide.Core.Monitoring.Settings;
using JetBrains.DPA.Ide.Rider.Monitoring;
using JetBrains.Lifetimes;

namespace JetBrains.DPA.Ide.Rider.Assembler;

public class RiderFrontendMonitoringScopeConfigurator : IFrontendMonitoringScopeConfigurator
{
    public void SetupFrontendMonitoringScope(FrontendMonitoringScope scope, Lifetime lifetime)
    {
        scope.Builder.Treat<RiderFrontendMonitoringStatisticsSubscription>().AsIs().AsSingleton(lifetime);
        scope.Builder.Treat<SettingsToProtocolExporter>().AsIs().AsSingleton(lifetime);
        scope.Builder.Treat<NavigatorStub>().AsIs().AsSingleton(lifetime);
        
        // The builds come after all registrations so each resolves through its singleton rule; the
        // returned instances are not kept here.
        scope.Builder.Build<RiderFrontendMonitoringStatisticsSubscription>(); 
        scope.Builder.Build<SettingsToProtocolExporter>();
        scope.Builder.Build<NavigatorStub>();
        
    }
}
