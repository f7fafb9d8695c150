namespace Measurements
{
using System;

using DZlmlPcSM4eJ4Nsbw7w;
    /// <summary>
    /// Compares and equates with other measures and with raw doubles, and supports format strings.
    /// </summary>
    public interface IDoubleMeasure : SerializerBase, IComparable<IDoubleMeasure>, IEquatable<IDoubleMeasure>, IComparable<double>, IEquatable<double>, IFormattable
    {
        /// <summary>
        /// Hides any Value on SerializerBase so the measure reads as a double.
        /// </summary>
        new double Value { get; }
    }
}
