/*
 * Collects custom attributes with a given full name across the supplied modules.
 */
using System.Collections.Generic;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Client.AppDomainsInfo;

namespace Mono.Debugging.Utils
{
  public interface IAssemblyAttributeCollector
  {
    IReadOnlyList<IMetadataCustomAttribute> GetAttributes(string attributeFullName, IReadOnlyList<IModuleInfo> moduleInfos);
  }
}
