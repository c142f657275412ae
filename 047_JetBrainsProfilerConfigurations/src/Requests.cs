/*
 * Answers where options exist in the configuration tree, whose levels run from Root by OS, then by
 * profiling action, then by runtime, down to option nodes. Lookups cast each level to the DictNode
 * type expected there, and null means that level has no entry. The availability checks treat a
 * null OS or runtime as no restriction and a missing level as unavailable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Common.Util;
using JetBrains.Profiler.Configurations.Unix;
using JetBrains.Profiler.Configurations.Windows;
using JetBrains.Profiler.Configurations.Windows.Start;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Profiler.Configurations
{
  public static class Requests
  {
    /// <summary>
    /// A null OS root propagates as null; a child that exists but is not a DictNode&lt;Runtime&gt;
    /// makes the cast throw InvalidCastException.
    /// </summary>
    [CanBeNull]
    public static DictNode<Runtime> GetActionRoot(Os os, ProfilingAction action)
    {
      return (DictNode<Runtime>)GetOsRoot(os)?.GetValueSafe(action);
    }
    
    [CanBeNull]
    public static DictNode<ProfilingAction> GetOsRoot(Os os)
    {
      return (DictNode<ProfilingAction>)Root.Instance.GetValueSafe(os);
    }
    
    public static Node GetRoot()
    {
      return Root.Instance;
    }
    
    [CanBeNull]
    public static Node FirstNodeOfType(this Type type)
    {
      return FirstNodeOfType(Root.Instance, type);
    }
    
    /// <summary>
    /// Compares exact runtime types, so subclasses of type do not match, and returns the first hit
    /// in TraverseTree's order.
    /// </summary>
    [CanBeNull]
    public static Node FirstNodeOfType([NotNull] Node root, Type type)
    {
      return root.TraverseTree( n => n.Children).FirstOrDefault(n => n.GetType() == type);
    }
    
    /// <summary>
    /// Collects the runtimes whose subtree holds a node of containsNodeType; the list's order is
    /// whatever the hash set enumerates.
    /// </summary>
    public static List<Runtime> GetRuntimesContaining(DictNode<Runtime> actionRoot, Type containsNodeType)
    {
      var runtimes = new HashSet<Runtime>();
      foreach (var (runtime, dictNode) in actionRoot.ChildrenDict)
      {
        if (FirstNodeOfType(dictNode, containsNodeType) != null)
        {
          runtimes.Add(runtime);
        }
      }
      return runtimes.ToList();
    }

    /// <summary>
    /// Platforms other than the three named ones give Unknown, for which Root has no entry.
    /// </summary>
    public static Os Os()
    {
      switch (PlatformUtil.RuntimePlatform)
      {
        case HabitatDetector.JetPlatform.Linux:
          return Rider.Model.Os.Linux;
        case HabitatDetector.JetPlatform.MacOsX:
          return Rider.Model.Os.MacOs;
        case HabitatDetector.JetPlatform.Windows:
          return Rider.Model.Os.Windows;
        default:
          return Rider.Model.Os.Unknown;
      }
    }

    /// <summary>
    /// Where is deferred, so each enumeration walks the tree again for every template; an OS
    /// without a root yields no templates.
    /// </summary>
    public static IEnumerable<TemplateEntry> AllTemplatesForOs()
    {
      DictNode<ProfilingAction> osRoot = Requests.GetOsRoot(Requests.Os());
      if (osRoot != null)
      {
        return Templates.All.Where(t => Requests.FirstNodeOfType(osRoot, t.NodeType) != null);
      }
      return Enumerable.Empty<TemplateEntry>();
    }

    /// <summary>
    /// A Mixed key makes every runtime available: keys {Mixed} with DotNetCore give true, while
    /// keys {DotNetCore} with any other runtime give false.
    /// </summary>
    public static bool RuntimeAvailableInOsAndAction(Runtime runtime, [CanBeNull] Os? os, ProfilingAction action)
    {
      if (os == null)
      {
        return true;
      }
      DictNode<Runtime> actionRoot = GetActionRoot(os.Value, action);
      if (actionRoot == null)
      {
        return false;
      }

      var keys = actionRoot.ChildrenDict.Keys;
      return keys.Contains(Runtime.Mixed) || keys.Contains(runtime);
    }
    
    /// <summary>
    /// An unknown TemplateId gives default(TemplateEntry) with a null NodeType, which no node's
    /// GetType() equals, so the result is false.
    /// </summary>
    public static bool AvailableInOsAndAction(this ConfigurationEntry configuration, [CanBeNull] Os? os, ProfilingAction action)
    {
      if (os == null)
      {
        return true;
      }

      TemplateEntry template = Templates.FirstOrDefault(configuration.TemplateId);
      DictNode<Runtime>? actionRoot = GetActionRoot(os.Value, action);
      if (actionRoot == null)
      {
        return false;
      }
      return FirstNodeOfType(actionRoot, template.NodeType) != null;
    }
    
    /// <summary>
    /// Like AvailableInOsAndAction but searches under every action of the OS.
    /// </summary>
    public static bool AvailableInOs(this ConfigurationEntry configuration, [CanBeNull] Os? os)
    {
      if (os == null)
      {
        return true;
      }

      TemplateEntry template = Templates.FirstOrDefault(configuration.TemplateId);
      DictNode<ProfilingAction>? osRoot = GetOsRoot(os.Value);
      if (osRoot == null)
      {
        return false;
      }
      return FirstNodeOfType(osRoot, template.NodeType) != null;
    }
    
    /// <summary>
    /// Here the OS is required and only a null runtime skips the check; a Mixed entry again counts
    /// for every runtime.
    /// </summary>
    public static bool AvailableInOsAndRuntimeAndAction(this ConfigurationEntry configuration, Os os, Runtime? runtime, ProfilingAction action)
    {
      if (runtime == null)
      {
        return true;
      }

      TemplateEntry template = Templates.FirstOrDefault(configuration.TemplateId);
      DictNode<Runtime>? actionRoot = Requests.GetActionRoot(os, action);
      if (actionRoot == null)
      {
        return false;
      }
      List<Runtime> runtimes = Requests.GetRuntimesContaining(actionRoot, template.NodeType);
      return runtimes.Contains(Runtime.Mixed) || runtimes.Contains(runtime.Value);
    }
  }
}
