/*
 * Creates a process-run scope that registers CpuAndMemoryEventHandler as a lifetime-bound
 * singleton and builds it at once, with no settings check.
 */
using BeatyBit.Armature;
using BeatyBit.Armature.Core;
using DPA.Core.Assembler;
using DPA.Monitoring.Services.EventHandlers;
using JetBrains.Common.ArmatureExtension;
using JetBrains.Lifetimes;

namespace DPA.Monitoring.Assembler
{
    public class MonitoringSessionRunProcessScope : StandardScope
    {
        public MonitoringSessionRunProcessScope(Lifetime lifetime, params Builder[] parentBuilders) : base
            (lifetime, parentBuilders)
        {
            Builder.Treat<CpuAndMemoryEventHandler>().AsIs().AsSingleton(lifetime);
            Builder.Build<CpuAndMemoryEventHandler>();
        }
    }
}
