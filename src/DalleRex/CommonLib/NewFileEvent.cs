namespace DalleRex.CommonLib
{
	/// <summary>
	/// Raised by FileWatchItem with the full name of a file that has arrived.
	/// </summary>
	public delegate void NewFileEvent(object sender, string filename);
}
