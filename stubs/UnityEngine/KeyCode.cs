// Part of the stand-in for the Unity engine (Unity 4 API) used to build and run the game's scripts on .NET.

namespace UnityEngine {
	public enum KeyCode {
		None = 0,
		Tab = 9,
		Escape = 27,
		Space = 32,
		Alpha0 = 48,
		Alpha9 = 57,
		A = 97,
		B = 98,
		C = 99,
		D = 100,
		E = 101,
		F = 102,
		G = 103,
		H = 104,
		I = 105,
		J = 106,
		K = 107,
		L = 108,
		M = 109,
		N = 110,
		O = 111,
		P = 112,
		Q = 113,
		R = 114,
		S = 115,
		T = 116,
		U = 117,
		V = 118,
		W = 119,
		X = 120,
		Y = 121,
		Z = 122,
		Mouse0 = 323
	}
}
