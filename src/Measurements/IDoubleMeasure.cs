namespace Measurements
{
using System;

    /// <summary>
    /// Compares and equates with other measures and with raw doubles, and supports format strings.
    /// </summary>
    public interface IDoubleMeasure : Serialization.IJsonWritable, IComparable<IDoubleMeasure>, IEquatable<IDoubleMeasure>, IComparable<double>, IEquatable<double>, IFormattable
    {
        /// <summary>
        /// Hides any Value on IJsonWritable so the measure reads as a double.
        /// </summary>
        new double Value { get; }
    }
}
