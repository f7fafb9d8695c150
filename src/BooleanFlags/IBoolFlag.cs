namespace BooleanFlags
{
using System;


    /// <summary>
    /// Equality is defined both against other flags and against a plain bool.
    /// </summary>
    public interface IBoolFlag : Serialization.IJsonWritable, IEquatable<IBoolFlag>, IEquatable<bool>
    {
        /// <summary>
        /// Hides any Value on IJsonWritable so the flag reads as a bool.
        /// </summary>
        new bool Value { get; }
    }
}
