// Stand-in for the Unity engine: placeholder rendering objects (Renderer and its kinds, Material, Texture, Mesh, MeshFilter, TextAsset) and visibility events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Renderers join a shared list on Awake and leave it on destroy. updateVisibility walks that
	/// list, tests each enabled, active renderer's position against the live cameras, and delivers
	/// OnBecameVisible or OnBecameInvisible when the result changes. Materials and meshes stay
	/// shared until material, materials or mesh is first read, which swaps in copies owned by that
	/// component. Clones start out shared again.
	/// </summary>
	public class Renderer : Component
	{
		static readonly List<Renderer> s_renderers = new List<Renderer>();

		bool m_enabled = true;
		internal bool m_visible;
		internal Material[] m_sharedMaterials = new Material[0];
		internal bool m_instancedMaterial;

		// local size of the placeholder bounds (scaled by the transform's lossyScale)
		public Vector3 size = Vector3.one;

		internal static void reset() { s_renderers.Clear(); }

		internal override void engineAwake() { s_renderers.Add(this); }
		internal override void engineDestroy() { s_renderers.Remove(this); }
		internal override bool isEnabledForLoop { get { return m_enabled; } }

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				Scene.engineEnabledChanged(this);
			}
		}

		public bool isVisible { get { return m_visible; } }

		public Bounds bounds
		{
			// The box is centred on the transform position and sized by size times lossyScale.
			// Unity derives these bounds from the rendered mesh, so any mesh shape is ignored
			// here.
			get { return new Bounds(transform.position, Vector3.Scale(transform.lossyScale, size)); }
		}

		public Material sharedMaterial
		{
			get { return m_sharedMaterials.Length > 0 ? m_sharedMaterials[0] : null; }
			set
			{
				if (m_sharedMaterials.Length == 0) m_sharedMaterials = new Material[1];
				m_sharedMaterials[0] = value;
				m_instancedMaterial = false;
			}
		}

		// the engine gives each renderer its own copy of the material on first access
		public Material material
		{
			get
			{
				instanceMaterials();
				return m_sharedMaterials.Length > 0 ? m_sharedMaterials[0] : null;
			}
			set
			{
				sharedMaterial = value;
				m_instancedMaterial = true;
			}
		}

		public Material[] materials
		{
			get { instanceMaterials(); return (Material[])m_sharedMaterials.Clone(); }
			set
			{
				m_sharedMaterials = value == null ? new Material[0] : (Material[])value.Clone();
				m_instancedMaterial = true;
			}
		}

		void instanceMaterials()
		{
			if (m_instancedMaterial) return;
			m_instancedMaterial = true;
			for (int i = 0; i < m_sharedMaterials.Length; i++)
			{
				Material m = m_sharedMaterials[i];
				if (Object.isNull(m)) continue;
				Material copy = new Material(m);
				copy.name = m.name + " (Instance)";
				m_sharedMaterials[i] = copy;
			}
		}

		internal override void engineCloned(Component source)
		{
			Renderer src = (Renderer)source;
			m_sharedMaterials = (Material[])src.m_sharedMaterials.Clone();
			m_instancedMaterial = false;
			m_visible = false;
		}

		// end of frame: OnBecameVisible / OnBecameInvisible when the bounds centre enters or leaves every camera's view
		internal static void updateVisibility()
		{
			if (s_renderers.Count == 0) return;
			List<Camera> cams = new List<Camera>(Camera.liveCameras);
			foreach (Renderer r in s_renderers.ToArray())
			{
				if (r.m_destroyed) continue;
				bool active = r.m_gameObject.activeInHierarchy;
				bool visible = false;
				if (active && r.m_enabled)
				{
					Vector3 centre = r.transform.position;
					foreach (Camera c in cams)
						if (c.sees(centre)) { visible = true; break; }
				}
				if (visible == r.m_visible) continue;
				r.m_visible = visible;
				if (active) GameObject.deliver(r.m_gameObject, visible ? "OnBecameVisible" : "OnBecameInvisible", null, false);
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		Color m_color = Color.white;
		Texture m_mainTexture;
		readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();

		internal Material() { name = "New Material"; }

		internal Material(Material source)
		{
			name = source.name;
			m_color = source.m_color;
			m_mainTexture = source.m_mainTexture;
			foreach (var kv in source.m_colors) m_colors[kv.Key] = kv.Value;
			foreach (var kv in source.m_textures) m_textures[kv.Key] = kv.Value;
		}

		public Color color { get { return m_color; } set { m_color = value; } }
		public Texture mainTexture { get { return m_mainTexture; } set { m_mainTexture = value; } }

		public Color GetColor(string propertyName)
		{
			if (propertyName == "_Color") return m_color;
			Color c;
			return m_colors.TryGetValue(propertyName, out c) ? c : new Color(0f, 0f, 0f, 0f);
		}

		public void SetColor(string propertyName, Color color)
		{
			if (propertyName == "_Color") m_color = color;
			else m_colors[propertyName] = color;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			if (propertyName == "_MainTex") m_mainTexture = texture;
			else m_textures[propertyName] = texture;
		}

		internal override Object cloneAsset() { return new Material(this); }
	}

	public class Texture : Object
	{
		internal int m_width = 2;
		internal int m_height = 2;

		public int width { get { return m_width; } set { m_width = value; } }
		public int height { get { return m_height; } set { m_height = value; } }
	}

	public class Texture2D : Texture
	{
		internal Texture2D() { }
		public Texture2D(int width, int height) { m_width = width; m_height = height; }
	}

	public class TextAsset : Object
	{
		public string text { get; set; } = "";
	}

	public class Mesh : Object
	{
		public Mesh() { name = ""; }

		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public int[] triangles { get; set; } = new int[0];
		public Color[] colors { get; set; } = new Color[0];

		public void Clear()
		{
			vertices = new Vector3[0];
			uv = new Vector2[0];
			triangles = new int[0];
			colors = new Color[0];
		}

		/// <summary>
		/// Only vertices, uv and triangles are merged; colors keep their old contents, whereas
		/// Unity combines vertex colors as well. A source mesh with fewer uv than vertices gets
		/// zero uv for the rest.
		/// </summary>
		public void CombineMeshes(CombineInstance[] combine)
		{
			List<Vector3> verts = new List<Vector3>();
			List<Vector2> uvs = new List<Vector2>();
			List<int> tris = new List<int>();
			foreach (CombineInstance ci in combine)
			{
				if (Object.isNull(ci.mesh)) continue;
				int offset = verts.Count;
				foreach (Vector3 v in ci.mesh.vertices) verts.Add(ci.transform.MultiplyPoint3x4(v));
				Vector2[] srcUv = ci.mesh.uv;
				for (int i = 0; i < ci.mesh.vertices.Length; i++) uvs.Add(i < srcUv.Length ? srcUv[i] : Vector2.zero);
				foreach (int t in ci.mesh.triangles) tris.Add(t + offset);
			}
			vertices = verts.ToArray();
			uv = uvs.ToArray();
			triangles = tris.ToArray();
		}

		internal override Object cloneAsset()
		{
			Mesh m = new Mesh();
			m.vertices = (Vector3[])vertices.Clone();
			m.uv = (Vector2[])uv.Clone();
			m.triangles = (int[])triangles.Clone();
			m.colors = (Color[])colors.Clone();
			return m;
		}
	}

	public struct CombineInstance
	{
		Matrix4x4 m_transform;
		bool m_hasTransform;

		public Mesh mesh { get; set; }
		public Matrix4x4 transform
		{
			get { return m_hasTransform ? m_transform : Matrix4x4.identity; }
			set { m_transform = value; m_hasTransform = true; }
		}
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_mesh;
		bool m_instanced;

		public Mesh sharedMesh
		{
			get { return m_mesh; }
			set { m_mesh = value; m_instanced = false; }
		}

		// the engine gives each filter its own copy of a shared mesh on first access
		public Mesh mesh
		{
			get
			{
				if (!m_instanced)
				{
					m_instanced = true;
					if (!Object.isNull(m_mesh))
					{
						Mesh copy = (Mesh)m_mesh.cloneAsset();
						copy.name = m_mesh.name + " Instance";
						m_mesh = copy;
					}
					else m_mesh = new Mesh();
				}
				return m_mesh;
			}
			set { m_mesh = value; m_instanced = true; }
		}

		internal override void engineCloned(Component source)
		{
			MeshFilter src = (MeshFilter)source;
			m_mesh = src.m_mesh;
			m_instanced = false;
		}
	}
}
