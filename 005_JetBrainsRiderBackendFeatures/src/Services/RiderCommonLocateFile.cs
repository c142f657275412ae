/*
 * Implements ICommonLocateFile for the shell by forwarding to ServicesUtils: the action name is
 * read from its LocateActionName property, and locating a file passes the file's full path on.
 */
using System;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.Properties;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Extension;

namespace JetBrains.Rider.Backend.Features.Services
{
  [ShellComponent]
  public class RiderCommonLocateFile : ICommonLocateFile, IHideImplementation<DummyCommonLocateFile>
  {
    private readonly Lifetime myLifetime;
    private readonly ServicesUtils myServicesUtils;

    public RiderCommonLocateFile(Lifetime lifetime, ServicesUtils servicesUtils)
    {
      myLifetime = lifetime;
      myServicesUtils = servicesUtils;
    }

    public string LocateActionName()
    {
      // Maybe.ValueOrDefault gives null when no action name has been set.
      return myServicesUtils.LocateActionName.Maybe.ValueOrDefault;
    }

    public void LocateFile(FileSystemPath file)
    {
      if (file == null)
      {
        throw new ArgumentNullException("file");
      }

      // The forwarded call is started through ShellLifetimes.StartMainRead and bound to the
      // lifetime given at construction.
      ShellLifetimes.StartMainRead(myLifetime, () => myServicesUtils.LocateFile(file.FullPath));
    }
  }
}
