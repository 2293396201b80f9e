/*
 * Tags a method or property, one or more times, with a node name exposed through NodeName.
 */
using System;

namespace GalviTia.Automation.Util
{
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true)]
  public class HierarchyAttribute : Attribute
  {
    public HierarchyAttribute(string nodeName)
    {
      this.NodeName = nodeName;
    }

    public string NodeName { get; private set; }
  }
}
