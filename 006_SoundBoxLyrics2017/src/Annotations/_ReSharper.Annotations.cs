using System;

// ReSharper disable once CheckNamespace
namespace SoundBox.Lyrics2017.Annotations
{
    // ReSharper disable once UnusedMember.Global
    [Flags]
    public enum CollectionAccessType
    {
        // ReSharper disable once UnusedMember.Global
        None = 0,
        // ReSharper disable once UnusedMember.Global
        Read = 1,
        ModifyExistingContent = 2,
        // ReSharper disable once UnusedMember.Global
        UpdatedContent = ModifyExistingContent | 4
    }

    /// <summary>
    /// Specify the details of implicitly used symbol
    /// </summary>
    // ReSharper disable once UnusedMember.Global
    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Refers to members declared below it, which C# allows in enum initialisers; it equals 7.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        /// <summary>Only entity marked with attribute considered used</summary>
        // ReSharper disable once UnusedMember.Global
        Access = 1,
        /// <summary>Indicates implicit assignment to a member</summary>
        // ReSharper disable once UnusedMember.Global
        Assign = 2,
        /// <summary>
        /// Indicates implicit instantiation of a type with fixed constructor signature.
        /// That means any unused constructor parameters won't be reported as such.
        /// </summary>
        InstantiatedWithFixedConstructorSignature = 4,
        // ReSharper disable once UnusedMember.Global
        /// <summary>Indicates implicit instantiation of a type</summary>
        InstantiatedNoFixedConstructorSignature = 8,
    }

    // ReSharper disable once UnusedMember.Global
    /// <summary>
    /// Specify what is considered to be used implicitly
    /// </summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        // ReSharper disable once UnusedMember.Global
        Default = Itself,
        /// <summary>
        /// Default is an alias for this value, so the two compare equal.
        /// </summary>
        Itself = 1,
        // ReSharper disable once UnusedMember.Global
        Members = 2,
        // ReSharper disable once UnusedMember.Global
        WithMembers = Itself | Members
    }

    // ReSharper disable once UnusedMember.Global
    public enum AssertionConditionType
    {
        /// <summary>Marked parameter should be evaluated to &lt;c&gt;true&lt;/c&gt;</summary>
        // ReSharper disable once UnusedMember.Global
        IS_TRUE = 0,
        /// <summary>Marked parameter should be evaluated to &lt;c&gt;false&lt;/c&gt;</summary>
        IS_FALSE = 1,
        /// <summary>Marked parameter should be evaluated to &lt;c&gt;null&lt;/c&gt;</summary>
        IS_NULL = 2,
        /// <summary>Marked parameter should be evaluated to not &lt;c&gt;null&lt;/c&gt;</summary>
        IS_NOT_NULL = 3,
    }
}
