/*
 * Declares async begin, per-record and end steps for processing a cmdlet.
 */
namespace JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.Processors;

public interface ICmdletProcessor
{
    Task BeginProcessingAsync();
    Task ProcessRecordAsync();
    Task EndProcessingAsync();
}
