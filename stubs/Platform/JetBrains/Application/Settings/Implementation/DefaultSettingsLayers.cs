// Stand-in for the vendor platform's layers of default settings: when the shell starts, a layer for
// each part's settings file (its entries as the file names them), and the default layer that the
// parts that write their defaults themselves fill (the store reads it). A part whose defaults
// cannot be read is logged and left out.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Application.Settings.Implementation
{
  [ShellComponent]
  public class DefaultSettingsLayers
  {
    private static readonly XNamespace ourXaml = "http://schemas.microsoft.com/winfx/2006/xaml";

    public DefaultSettingsLayers(Lifetime lifetime, ILogger logger, IEnumerable<IHaveDefaultSettingsStream> streams, IEnumerable<IHaveDefaultSettings> defaults)
    {
      var layers = new List<ISettingsStorageMountPoint>();
      foreach (var part in streams)
        try
        {
          var layer = new SettingsStorageMountPoint(part.Name);
          using var read = lifetime.CreateNested();
          var stream = part.GetDefaultSettingsStream(read.Lifetime);
          if (stream == null) continue;
          foreach (var element in XDocument.Load(stream).Root!.Elements())
            if (element.Attribute(ourXaml + "Key") is { } key) layer.SetEntry(key.Value, element.Value);
          layers.Add(layer);
        }
        catch (Exception e)
        {
          logger.Error(e, $"The default settings of {part.GetType().FullName} cannot be read");
        }
      layers.Add(DefaultSettingsLayer.Instance);
      foreach (var part in defaults)
        try
        {
          part.InitDefaultSettings(DefaultSettingsLayer.Instance);
        }
        catch (Exception e)
        {
          logger.Error(e, $"The default settings of {part.GetType().FullName} cannot be written");
        }
      MountPoints = layers;
    }

    public IReadOnlyList<ISettingsStorageMountPoint> MountPoints { get; }
  }
}
