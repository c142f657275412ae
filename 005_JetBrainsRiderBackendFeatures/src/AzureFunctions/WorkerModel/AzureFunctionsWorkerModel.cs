/*
 * Worker model kinds, including Unknown, with fixed integer values.
 */
namespace JetBrains.Rider.Backend.Features.AzureFunctions.WorkerModel;

internal enum AzureFunctionsWorkerModel
{
    Default = 0,
    Isolated = 1,
    Unknown = 2,
}
