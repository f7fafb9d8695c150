namespace Processing {
	/// <summary>
	/// This interface is used to provide feedback about compression progress.
	/// </summary>
	public interface IRangeReporter {
		/// <summary>
		/// Callback progress reference method.
		/// </summary>
		/// <param name="inSize">
		/// Input stream size.
		/// </param>
		/// <param name="outSize">
		/// Output stream size.
		/// </param>
		void ReportRange(long inSize, long outSize);
	}
}
