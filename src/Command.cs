/// <summary>
/// What a note chart entry asks NoteEmitter to do.
/// </summary>
public enum Command {
	NormalNote,
	LongNote,
	SlideNote,
	Special,
	EndMusic
}
