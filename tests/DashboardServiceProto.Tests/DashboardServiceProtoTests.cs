using System.Linq;
using Aspire.DashboardService.Proto.V1;
using Google.Protobuf;
using Xunit;

public class DashboardServiceProtoTests
{
  // The descriptor describes the service with its calls, and a message of it crosses the wire:
  // written by one side and parsed by the other through the descriptor's parser.
  [Fact]
  public void DescribesTheServiceAndItsMessagesRoundTrip()
  {
    var service = DashboardServiceReflection.Descriptor.Services.Single();
    Assert.Contains(service.Methods, m => m.Name == "WatchResources" && m.OutputType.ClrType == typeof(WatchResourcesUpdate));

    var resource = new Resource { Name = "web", ResourceType = "Project", State = "Running" };
    resource.Environment.Add(new EnvironmentVariable { Name = "PORT", Value = "8080" });
    var parsed = Resource.Parser.ParseFrom(resource.ToByteArray());
    Assert.Equal(resource, parsed);
    Assert.Equal("8080", parsed.Environment.Single().Value);
  }
}
