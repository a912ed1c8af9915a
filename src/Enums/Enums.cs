/*
 * Groups integer-backed enums for note colour, slide direction and kind, network peer role, stage,
 * difficulty, score zone and level movie.
 */
namespace Enums {
	public enum NoteColor : int {
		Black,
		White
	}
	public enum NoteSlideDirection : int {
		Left,
		Right
	}
	public enum NoteType : int {
		Normal,
		Long,
		Slide
	}
	public enum Peer : int {
		None,
		Server,
		Client
	}
	/// <summary>
	/// Values start at 2 and come in pairs: each even value is a location's versus stage and the
	/// next odd value its plain stage, e.g. JapanVersus 10, Japan 11.
	/// </summary>
	public enum Stage : int {
		FranceVersus = 2,
		France = 3,
		JamaicaVersus = 4,
		Jamaica = 5,
		WildWestVersus = 6,
		WildWest = 7,
		NewYorkVersus = 8,
		NewYork = 9,
		JapanVersus = 10,
		Japan = 11,
		MoscowVersus = 12,
		Moscow = 13,
		IrelandVersus = 14,
		Ireland = 15,
		WarsawVersus = 16,
		Warsaw = 17,
		Warsaw2Versus = 18,
		Warsaw2 = 19,
		JapanBonusVersus = 20,
		JapanBonus = 21,
		JapanBonusMariacziVersus = 22,
		JapanBonusMariaczi = 23,
		JapanBonusWitchDoctorVersus = 24,
		JapanBonusWitchDoctor = 25
	}
	public enum Difficulty : int {
		Easy,
		Normal,
		Hard,
		Chopin
	}
	public enum ScoreZone : int {
		Good,
		Excellent,
		Perfect
	}
	public enum LevelMovie : int {
		Intro,
		Finisher,
		Outro
	}
}
