/// <summary>
/// Outcome passed, with the movie name, to MovieFinishedEventHandler.
/// </summary>
public enum MovieFinishStatus
{
	OK,
	Skipped,
	NotFound,
	InternalError
}
public delegate void MovieFinishedEventHandler(string movie, MovieFinishStatus status);
