namespace DalleRex.CommonLib
{
	/// <summary>
	/// Raised by FileWatchItemPoll with the full name of each file its filters match.
	/// </summary>
	public delegate void NewFileEventPoll(object sender, string filename);
}
