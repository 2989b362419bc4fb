using System;

namespace BibleTextImageCreator.Annotations
{
  /// <summary>
  /// A method may carry several contracts, each as its own attribute instance.
  /// </summary>
  [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
  public sealed class ContractAnnotationAttribute : Attribute
  {
    /// <summary>
    /// Initialize attribute instance.
    /// </summary>
    /// <param name="contract">Contract as shorthand string</param>
    public ContractAnnotationAttribute([NotNull] string contract)
      : this(contract, false) {}

    /// <summary>
    /// Initialize attribute instance.
    /// </summary>
    /// <param name="contract">Contract as shorthand string</param>
    /// <param name="forceFullStates">Whether contract contains all possible input states or not</param>
    public ContractAnnotationAttribute([NotNull] string contract, bool forceFullStates)
    {
      // Private setters fix both values at construction; the one-argument constructor passes false
      // for forceFullStates.
      Contract = contract;
      ForceFullStates = forceFullStates;
    }

    /// <summary>
    /// Contract as shorthand string.
    /// </summary>
    [NotNull]
    public string Contract { get; private set; }

    /// <summary>
    /// Whether input contains all possible states or not.
    /// </summary>
    public bool ForceFullStates { get; private set; }
  }
}
