namespace Valmebex.Utilities
{
	/// <summary>
	/// The kind of process shown by the progress dialog
	/// </summary>
	public enum ProcessType : int
	{
		/// <summary>
		/// The values select the subtitle resource string in UpdateProcessType.
		/// </summary>
		Checking = 0,
		BackUp = 1,
		Delete = 2,
		CreateRestore = 3,
		ClearUp = 4,
	}
}
