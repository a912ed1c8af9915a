// Part of the stand-in for the Unity engine (Unity 4 API) used to build and run the game's scripts on .NET.
// Nothing is drawn: renderers, materials and meshes only keep what the scripts set.
using System;

namespace UnityEngine {
	public class Texture : Object {
		internal int m_width;
		internal int m_height;

		protected Texture() {
		}

		public virtual int width {
			get { return m_width; }
			set { m_width = value; }
		}

		public virtual int height {
			get { return m_height; }
			set { m_height = value; }
		}
	}

	public sealed class Texture2D : Texture {
		internal Texture2D() {
			m_width = 1;
			m_height = 1;
		}

		public Texture2D(int width, int height) {
			m_width = width;
			m_height = height;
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
		Vector3[] m_normals = new Vector3[0];
		int[] m_triangles = new int[0];
		Vector2[] m_uv = new Vector2[0];
		Vector2[] m_uv1 = new Vector2[0];
		Vector2[] m_uv2 = new Vector2[0];
		Color[] m_colors = new Color[0];
		Bounds m_bounds;

		public Mesh() {
		}

		static T[] Copy<T>(T[] array) {
			return array == null ? new T[0] : (T[])array.Clone();
		}

		public Vector3[] vertices { get { return Copy(m_vertices); } set { m_vertices = Copy(value); } }
		public Vector3[] normals { get { return Copy(m_normals); } set { m_normals = Copy(value); } }
		public int[] triangles { get { return Copy(m_triangles); } set { m_triangles = Copy(value); } }
		public Vector2[] uv { get { return Copy(m_uv); } set { m_uv = Copy(value); } }
		public Vector2[] uv1 { get { return Copy(m_uv1); } set { m_uv1 = Copy(value); } }
		public Vector2[] uv2 { get { return Copy(m_uv2); } set { m_uv2 = Copy(value); } }
		public Color[] colors { get { return Copy(m_colors); } set { m_colors = Copy(value); } }
		public Bounds bounds { get { return m_bounds; } set { m_bounds = value; } }

		public void RecalculateBounds() {
			if (m_vertices.Length == 0) {
				m_bounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			Vector3 min = m_vertices[0];
			Vector3 max = m_vertices[0];
			foreach (Vector3 v in m_vertices) {
				min = Vector3.Min(min, v);
				max = Vector3.Max(max, v);
			}
			m_bounds = new Bounds((min + max) * 0.5f, max - min);
		}

		public void RecalculateNormals() {
			Vector3[] normals = new Vector3[m_vertices.Length];
			for (int i = 0; i + 2 < m_triangles.Length; i += 3) {
				int a = m_triangles[i], b = m_triangles[i + 1], c = m_triangles[i + 2];
				if (a >= normals.Length || b >= normals.Length || c >= normals.Length) {
					continue;
				}
				Vector3 n = Vector3.Cross(m_vertices[b] - m_vertices[a], m_vertices[c] - m_vertices[a]);
				normals[a] += n;
				normals[b] += n;
				normals[c] += n;
			}
			for (int i = 0; i < normals.Length; i++) {
				normals[i] = normals[i].normalized;
			}
			m_normals = normals;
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

		public Material sharedMaterial {
			get { return m_sharedMaterial; }
			set {
				m_sharedMaterial = value;
				m_ownsMaterial = false;
			}
		}

		public Bounds bounds {
			get {
				MeshFilter filter = GetComponent<MeshFilter>();
				Mesh mesh = (object)filter != null ? filter.sharedMesh : null;
				if ((object)mesh == null) {
					return new Bounds(transform.position, Vector3.zero);
				}
				Bounds local = mesh.bounds;
				Vector3 scale = transform.lossyScale;
				return new Bounds(transform.TransformPoint(local.center), Collider.Abs(Vector3.Scale(local.size, scale)));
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
			get {
				if ((object)m_mesh == null) {
					m_mesh = new Mesh();
				}
				return m_mesh;
			}
			set { m_mesh = value; }
		}

		public Mesh sharedMesh {
			get { return m_mesh; }
			set { m_mesh = value; }
		}
	}

	public sealed class LineRenderer : Renderer {
		Vector3[] m_positions = new Vector3[0];
		float m_startWidth = 1f;
		float m_endWidth = 1f;
		Color m_startColor = Color.white;
		Color m_endColor = Color.white;

		public void SetVertexCount(int count) {
			Vector3[] positions = new Vector3[Math.Max(0, count)];
			Array.Copy(m_positions, positions, Math.Min(m_positions.Length, positions.Length));
			m_positions = positions;
		}

		public void SetPosition(int index, Vector3 position) {
			if (index < 0 || index >= m_positions.Length) {
				throw new UnityException("LineRenderer.SetPosition index out of bounds!");
			}
			m_positions[index] = position;
		}

		public void SetWidth(float start, float end) {
			m_startWidth = start;
			m_endWidth = end;
		}

		public void SetColors(Color start, Color end) {
			m_startColor = start;
			m_endColor = end;
		}

		internal override void OnCloned() {
			base.OnCloned();
			m_positions = (Vector3[])m_positions.Clone();
		}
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
