using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host {
	/// <summary>
	/// What a scene file holds, as calls: objects, tappable buttons, texts, clips with their events,
	/// blank placeholders for art and sound. Nothing is drawn.
	/// </summary>
	public static class Kit {
		/// <summary>
		/// Each tappable object of a scene gets its own column, so a touch at its point finds it
		/// even after a script moves it up or down.
		/// </summary>
		public const float ColumnWidth = 4f;
		private static int column;

		public static void BeginScene() {
			column = 0;
		}

		public static GameObject Obj(string name, Transform parent = null, Vector3 localPosition = default(Vector3)) {
			GameObject go = new GameObject(name);
			if (parent != null)
				go.transform.SetParent(parent, false);
			go.transform.localPosition = localPosition;
			return go;
		}

		public static T Add<T>(string name, Transform parent = null) where T : Component {
			return Obj(name, parent).AddComponent<T>();
		}

		/// <summary>
		/// A tappable object: collider and BroadcastCollider, placed in a column of its own.
		/// </summary>
		public static BroadcastCollider Button(string name, Transform parent) {
			GameObject go = Obj(name, parent);
			go.transform.position = new Vector3(++column * ColumnWidth, 0f, 0f);
			go.AddComponent<BoxCollider>().size = new Vector3(ColumnWidth / 2f, ColumnWidth / 2f, 1f);
			go.AddComponent<MeshRenderer>();
			return go.AddComponent<BroadcastCollider>();
		}

		public static BroadcastCollider[] Buttons(Transform parent, params string[] names) {
			return Array.ConvertAll(names, name => Button(name, parent));
		}

		/// <summary>
		/// One button per entry of an enum given by its type (a script's private nested enum).
		/// </summary>
		public static BroadcastCollider[] Buttons(Transform parent, Type enumType) {
			return Buttons(parent, Enum.GetNames(enumType));
		}

		/// <summary>
		/// A type nested in a script, private or not (the enums that index its serialized arrays).
		/// </summary>
		public static Type Nested(Type owner, string name) {
			return owner.GetNestedType(name, BindingFlags.Public | BindingFlags.NonPublic);
		}

		/// <summary>
		/// One plain object per entry of an enum, in the enum's order, named entry + suffix.
		/// </summary>
		public static GameObject[] Objs(Transform parent, Type enumType, string suffix = "") {
			return Array.ConvertAll(Enum.GetNames(enumType), name => Obj(name + suffix, parent));
		}

		/// <summary>
		/// The object saved inactive in the scene.
		/// </summary>
		public static GameObject Hidden(GameObject go) {
			go.SetActive(false);
			return go;
		}

		public static SpriteText Text(string name, Transform parent, string text = "") {
			SpriteText spriteText = Add<SpriteText>(name, parent);
			spriteText.Text = text;
			return spriteText;
		}

		public static MeshRenderer Renderer(string name, Transform parent) {
			return Add<MeshRenderer>(name, parent);
		}

		/// <summary>
		/// A clip of the given length; each event is a time and a function name, with an optional
		/// int parameter after a colon ("playSound:2").
		/// </summary>
		public static AnimationClip Clip(string name, float length, params object[] timesAndFunctions) {
			AnimationClip clip = new AnimationClip(name, length);
			for (int i = 0; i + 1 < timesAndFunctions.Length; i += 2) {
				string[] function = ((string)timesAndFunctions[i + 1]).Split(':');
				AnimationEvent evt = new AnimationEvent();
				evt.time = Convert.ToSingle(timesAndFunctions[i]);
				evt.functionName = function[0];
				if (function.Length > 1)
					evt.intParameter = int.Parse(function[1]);
				clip.AddEvent(evt);
			}
			return clip;
		}

		/// <summary>
		/// An Animation holding the clips; the first is its default clip.
		/// </summary>
		public static Animation Anim(GameObject go, params AnimationClip[] clips) {
			Animation animation = go.GetComponent<Animation>();
			if (animation == null)
				animation = go.AddComponent<Animation>();
			foreach (AnimationClip clip in clips)
				animation.AddClip(clip, clip.name);
			if (clips.Length > 0 && animation.clip == null)
				animation.clip = clips[0];
			return animation;
		}

		/// <summary>
		/// A blank sound of the given length.
		/// </summary>
		public static AudioClip Sound(string name, float seconds) {
			return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
		}

		public static AudioSource Source(GameObject go, AudioClip clip = null) {
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			return source;
		}

		/// <summary>
		/// An orthographic camera; the main one is tagged and carries TraceCollider.
		/// </summary>
		public static Camera Camera(string name, bool main, float orthographicSize) {
			GameObject go = Obj(name, null, new Vector3(0f, 0f, -10f));
			Camera camera = go.AddComponent<Camera>();
			camera.orthographic = true;
			camera.orthographicSize = orthographicSize;
			if (main) {
				go.tag = "MainCamera";
				go.AddComponent<TraceCollider>();
				go.AddComponent<AudioSource>();
			}
			return camera;
		}

		public static Material Material() {
			return new Material((Material)null);
		}

		/// <summary>
		/// A blank sprite atlas of the given number of frames, each w x h.
		/// </summary>
		public static SpriteAsset Atlas(string name, int frames, float width, float height) {
			SpriteAsset asset = ScriptableObject.CreateInstance<SpriteAsset>();
			asset.name = name;
			asset.material = Material();
			asset.frames = new List<SpriteAssetFrame>();
			for (int i = 0; i < frames; i++) {
				SpriteAssetFrame frame = new SpriteAssetFrame(name + i, string.Format("{{x: 0, y: 0, w: {0}, h: {1}}}", width, height), "false", "false",
					string.Format("{{x: 0, y: 0, w: {0}, h: {1}}}", width, height), string.Format("{{w: {0}, h: {1}}}", width, height));
				frame.RecalculateUVRect((int)width, (int)height);
				asset.frames.Add(frame);
			}
			return asset;
		}

		/// <summary>
		/// Puts a Sprite showing frame frameIdx of the atlas on an existing object.
		/// </summary>
		public static Sprite Sprite(GameObject go, SpriteAsset asset, int frameIdx = 0) {
			Sprite sprite = go.AddComponent<Sprite>();
			sprite.spriteAsset = asset;
			(go.GetComponent(typeof(MeshRenderer)) as MeshRenderer).material = asset.material;
			sprite.Wake();
			sprite.ChangeFrame2(frameIdx);
			return sprite;
		}

		/// <summary>
		/// Sets a serialized field or property by name, public or not, as a scene file does.
		/// </summary>
		public static void Set(object target, string member, object value) {
			Type type = target.GetType();
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (; type != null; type = type.BaseType) {
				FieldInfo field = type.GetField(member, flags | BindingFlags.DeclaredOnly);
				if (field != null) {
					field.SetValue(target, value);
					return;
				}
			}
			throw new ArgumentException(target.GetType().Name + " has no field " + member);
		}
	}
}
