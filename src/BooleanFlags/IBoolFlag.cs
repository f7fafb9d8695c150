namespace BooleanFlags
{
using System;

using DZlmlPcSM4eJ4Nsbw7w;

    /// <summary>
    /// Equality is defined both against other flags and against a plain bool.
    /// </summary>
    public interface IBoolFlag : SerializerBase, IEquatable<IBoolFlag>, IEquatable<bool>
    {
        /// <summary>
        /// Hides any Value on SerializerBase so the flag reads as a bool.
        /// </summary>
        new bool Value { get; }
    }
}
