// Part of the stand-in for the Unity engine (Unity 4 API) used to build and run the game's scripts on .NET.
using System;
using System.Collections;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		public void Invoke(string methodName, float time) {
			Engine.AddInvoke(this, methodName, time);
		}

		public void CancelInvoke(string methodName) {
			Engine.CancelInvokes(this, methodName);
		}

		public Coroutine StartCoroutine(IEnumerator routine) {
			return Engine.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName) {
			return Engine.StartCoroutine(this, methodName, null, false);
		}

		public void StopCoroutine(string methodName) {
			Engine.StopCoroutines(this, methodName, null);
		}
	}
}
