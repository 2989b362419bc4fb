/*
 * Defines an attribute that tags a property, field or parameter with one name string, set once by
 * its constructor.
 */
using System;

namespace BibleTextImageCreator.Annotations
{
  [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
  public sealed class ValueProviderAttribute : Attribute
  {
    [NotNull]
    public string Name { get; private set; }
    public ValueProviderAttribute([NotNull] string name)
    {
      Name = name;
    }
  }
}
