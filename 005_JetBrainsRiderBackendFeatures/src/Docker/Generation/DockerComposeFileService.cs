/*
 * Reads a docker-compose file with YamlDotNet and reports whether the root mapping of its first
 * document has a "services" key, together with the scalar keys under it. Any failure, such as
 * unreadable text, invalid YAML or a root that is not a mapping, is logged and reported as (false,
 * empty list).
 */
using System;
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Util;
using YamlDotNet.RepresentationModel;

namespace JetBrains.Rider.Backend.Features.Docker.Generation;

[ShellComponent]
public class DockerComposeFileService
{
  // services:
  //   MyProject: - second level, service
  //     build: - third level, service option
  //       context: ./ - fourth level, service option params
  //       dockerfile: Dockerfile 
  private static readonly YamlScalarNode ourServicesNode = new("services");

  private readonly ILogger myLogger;

  public DockerComposeFileService(ILogger logger)
  {
    myLogger = logger;
  }

  public (bool hasServicesMarker, IList<string> serviceNames) GetServices(
    VirtualFileSystemPath composeFilePath)
  {
    try
    {
      var hasServicesMarker = false;
      IList<string> services = EmptyList<string>.InstanceList;
      // The callback assigns the captured locals; a file with no YAML document leaves them at
      // (false, empty).
      composeFilePath.ReadTextStream(textStream =>
      {
        var yamlStream = new YamlStream();
        yamlStream.Load(textStream);
        if (yamlStream.Documents.Count == 0)
        {
          return;
        }

        // If the root is not a mapping, this cast throws and the catch below handles it.
        var root = (YamlMappingNode)yamlStream.Documents[0].RootNode;

        hasServicesMarker = root.Children.ContainsKey(ourServicesNode);

        if (!hasServicesMarker)
        {
          return;
        }

        services = GetServiceNames(root);
      });
      return (hasServicesMarker, services);
    }
    catch (Exception e)
    {
      myLogger.Error(e);
      return (false, EmptyList<string>.InstanceList);
    }
  }

  private static IList<string> GetServiceNames(YamlMappingNode root)
  {
    // If "services" has no mapping under it, for example an empty value or a sequence, the marker
    // stays true but no names are returned.
    if (root.Children[ourServicesNode] is not YamlMappingNode services)
    {
      return EmptyList<string>.InstanceList;
    }

    var result = new List<string>();
    // Keys that are not plain scalars are skipped.
    foreach (var (keyNode, _) in services.Children)
    {
      if (keyNode is YamlScalarNode keyScalarNode)
      {
        result.Add(keyScalarNode.Value);
      }
    }

    return result;
  }
}
