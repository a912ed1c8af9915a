/// <summary>
/// One note chart entry: time in seconds of music, path 0 to 6, a long note's length in
/// milliseconds and a slide note's direction (Enums.NoteSlideDirection).
/// </summary>
[System.Serializable]
public class CommandData {
	public Command cmd;
	public float time;
	public int path;
	public float length;
	public int slideDirection;
}
