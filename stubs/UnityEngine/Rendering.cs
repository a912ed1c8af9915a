// Part of the stand-in for the Unity engine (Unity 4 API) used to build and run the game's scripts on .NET.
// Nothing is drawn: renderers, materials and meshes only keep what the scripts set.

namespace UnityEngine {
	public class Texture : Object {
		protected Texture() {
		}
	}

	public sealed class Texture2D : Texture {
		/// <summary>
		/// Scripts cannot construct textures here, unlike Unity, which has public width-and-height
		/// constructors; only Resources makes them, as blank placeholders.
		/// </summary>
		internal Texture2D() {
		}
	}

	public class Material : Object {
		Color m_color = Color.white;
		Texture m_mainTexture;

		internal Material() {
			name = "Default-Material";
		}

		public Material(Material source) {
			if ((object)source != null) {
				name = source.name;
				m_color = source.m_color;
				m_mainTexture = source.m_mainTexture;
			}
		}

		public Color color {
			get { return m_color; }
			set { m_color = value; }
		}

		public Texture mainTexture {
			get { return m_mainTexture; }
			set { m_mainTexture = value; }
		}
	}

	public sealed class Mesh : Object {
		Vector3[] m_vertices = new Vector3[0];
		int[] m_triangles = new int[0];
		Vector2[] m_uv = new Vector2[0];
		Vector2[] m_uv1 = new Vector2[0];
		Vector2[] m_uv2 = new Vector2[0];

		public Mesh() {
		}

		static T[] Copy<T>(T[] array) {
			return array == null ? new T[0] : (T[])array.Clone();
		}

		public Vector3[] vertices { get { return Copy(m_vertices); } set { m_vertices = Copy(value); } }
		public int[] triangles { get { return Copy(m_triangles); } set { m_triangles = Copy(value); } }
		public Vector2[] uv { get { return Copy(m_uv); } set { m_uv = Copy(value); } }
		public Vector2[] uv1 { get { return Copy(m_uv1); } set { m_uv1 = Copy(value); } }
		public Vector2[] uv2 { get { return Copy(m_uv2); } set { m_uv2 = Copy(value); } }

		/// Nothing reads bounds or normals here; kept for the scripts that call them.
		public void RecalculateBounds() {
		}

		public void RecalculateNormals() {
		}
	}

	public class Renderer : Component {
		bool m_enabled = true;
		Material m_sharedMaterial;
		bool m_ownsMaterial;

		public bool enabled {
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		/// The renderer's own material: made on first use as a copy of the shared one.
		public Material material {
			get {
				if (!m_ownsMaterial || (object)m_sharedMaterial == null) {
					Material instance = (object)m_sharedMaterial != null ? new Material(m_sharedMaterial) : new Material();
					instance.name = instance.name + " (Instance)";
					m_sharedMaterial = instance;
					m_ownsMaterial = true;
				}
				return m_sharedMaterial;
			}
			set {
				m_sharedMaterial = value;
				m_ownsMaterial = true;
			}
		}

		internal override void OnCloned() {
			m_ownsMaterial = false;
		}
	}

	public class MeshRenderer : Renderer {
	}

	public sealed class MeshFilter : Component {
		Mesh m_mesh;

		public Mesh mesh {
			// Returns the assigned mesh itself, unlike Unity, whose first read duplicates an
			// assigned mesh; only when none is assigned is a new empty Mesh made and kept, as in
			// Unity.
			get {
				if ((object)m_mesh == null) {
					m_mesh = new Mesh();
				}
				return m_mesh;
			}
			set { m_mesh = value; }
		}
	}

	public sealed class LineRenderer : Renderer {
	}

	public sealed class TrailRenderer : Renderer {
		float m_time = 5f;

		public float time {
			get { return m_time; }
			set { m_time = value; }
		}
	}

	public sealed class LensFlare : Behaviour {
		float m_brightness = 1f;
		Color m_color = Color.white;

		public float brightness {
			get { return m_brightness; }
			set { m_brightness = value; }
		}

		public Color color {
			get { return m_color; }
			set { m_color = value; }
		}
	}

	public class ParticleEmitter : Component {
		bool m_emit = true;

		public bool emit {
			get { return m_emit; }
			set { m_emit = value; }
		}
	}
}
