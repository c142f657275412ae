/*
 * Registers the assembly holding this class with the Data Tools extension type loader, so
 * extension types declared in it can be discovered.
 */
using System.Reflection;
using Microsoft.Data.Tools.Schema.Extensibility;
using Microsoft.Data.Tools.Schema.Sql.Deployment;
using JetBrains.Util;

namespace Rider.SqlProj.Worker.Extensions;

public class ExtensionsLoader
{
  public static void LoadExtensions()
  {
    ExtensionTypeLoader.AddAssembly(typeof(ExtensionsLoader).Assembly.GetName());
  }
}
