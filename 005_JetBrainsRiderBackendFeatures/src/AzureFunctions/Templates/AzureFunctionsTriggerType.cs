/*
 * Enumerates Azure Functions template kinds, covering triggers as well as input and output
 * bindings and a durable orchestration.
 */
namespace JetBrains.Rider.Backend.Features.AzureFunctions.Templates;

internal enum AzureFunctionsTriggerType
{
    /// <summary>
    /// Each member's integer is fixed explicitly, running contiguously from 0 to 25, so reordering
    /// the list changes no value.
    /// </summary>
    BlobTrigger = 0,
    CosmosDbTrigger = 1,
    DaprPublishOutputBinding = 2,
    DaprServiceInvocationTrigger = 3,
    DaprTopicTrigger = 4,
    DurableFunctionsOrchestration = 5,
    EventGridBlobTrigger = 6,
    EventGridTrigger = 7,
    EventHubTrigger = 8,
    HttpTrigger = 9,
    IoTHubTrigger = 10,
    KafkaTrigger = 11,
    KustoInputBinding = 12,
    KustoOutputBinding = 13,
    MySqlInputBinding = 14,
    MySqlOutputBinding = 15,
    MySqlTrigger = 16,
    QueueTrigger = 17,
    RabbitMqTrigger = 18,
    ServiceBusQueueTrigger = 19,
    ServiceBusTopicTrigger = 20,
    SignalRTrigger = 21,
    SqlInputBinding = 22,
    SqlOutputBinding = 23,
    SqlTrigger = 24,
    TimerTrigger = 25,
}
