// Stand-in for the Unity engine (assembly UnityEngine), written from the project's callers:
// meshes, renderers, materials, shaders, lights and text meshes. Nothing is drawn; they hold
// their state (and meshes compute their bounds and normals).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] meshVertices = new Vector3[0];
		Vector3[] meshNormals = new Vector3[0];
		Vector2[] meshUV = new Vector2[0];
		int[] meshTriangles = new int[0];
		Bounds meshBounds;

		public Vector3[] vertices
		{
			get { return (Vector3[])meshVertices.Clone(); }
			set { meshVertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; RecalculateBounds(); }
		}

		public Vector3[] normals
		{
			get { return (Vector3[])meshNormals.Clone(); }
			// Any normals array is kept at any length; Unity refuses normals or UVs whose length
			// differs from the vertex count and logs an error instead.
			set { meshNormals = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
		}

		public Vector2[] uv
		{
			get { return (Vector2[])meshUV.Clone(); }
			set { meshUV = value != null ? (Vector2[])value.Clone() : new Vector2[0]; }
		}

		public int[] triangles
		{
			get { return (int[])meshTriangles.Clone(); }
			// Any index list is kept as given; Unity refuses a triangle array whose length is not
			// a multiple of three or whose indices point past the vertices, and logs an error.
			// Here such lists are stored, and RecalculateNormals skips a triangle whose index is
			// too large.
			set { meshTriangles = value != null ? (int[])value.Clone() : new int[0]; }
		}

		public int vertexCount
		{
			get { return meshVertices.Length; }
		}

		public Bounds bounds
		{
			get { return meshBounds; }
			set { meshBounds = value; }
		}

		public void Clear()
		{
			meshVertices = new Vector3[0];
			meshNormals = new Vector3[0];
			meshUV = new Vector2[0];
			meshTriangles = new int[0];
			meshBounds = new Bounds();
		}

		public void RecalculateBounds()
		{
			if (meshVertices.Length == 0) { meshBounds = new Bounds(); return; }
			Vector3 min = meshVertices[0], max = meshVertices[0];
			foreach (Vector3 v in meshVertices)
			{
				min = Vector3.Min(min, v);
				max = Vector3.Max(max, v);
			}
			Bounds b = new Bounds();
			b.SetMinMax(min, max);
			meshBounds = b;
		}

		// Area-weighted face normals summed per vertex.
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[meshVertices.Length];
			for (int i = 0; i + 2 < meshTriangles.Length; i += 3)
			{
				int a = meshTriangles[i], b = meshTriangles[i + 1], c = meshTriangles[i + 2];
				if (a >= n.Length || b >= n.Length || c >= n.Length) continue;
				Vector3 f = Vector3.Cross(meshVertices[b] - meshVertices[a], meshVertices[c] - meshVertices[a]);
				n[a] += f; n[b] += f; n[c] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			meshNormals = n;
		}
	}

	public sealed class MeshFilter : Component
	{
		Mesh filterMesh;
		bool meshInstanced;

		public Mesh sharedMesh
		{
			get { return filterMesh; }
			set { filterMesh = value; meshInstanced = false; }
		}

		// the object's own copy of the mesh, made on first use
		public Mesh mesh
		{
			get
			{
				if (filterMesh == null)
				{
					filterMesh = new Mesh();
					meshInstanced = true;
				}
				else if (!meshInstanced)
				{
					string n = filterMesh.name;
					filterMesh = (Mesh)filterMesh.CloneAsset();
					filterMesh.name = n + " Instance";
					meshInstanced = true;
				}
				return filterMesh;
			}
			set
			{
				filterMesh = value;
				meshInstanced = true;
			}
		}
	}

	public enum ShadowCastingMode
	{
		Off,
		On,
		TwoSided,
		ShadowsOnly
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] rendererMaterials = new Material[0];
		bool[] instanced = new bool[0];

		public Material sharedMaterial
		{
			get { return rendererMaterials.Length > 0 ? rendererMaterials[0] : null; }
			set
			{
				if (rendererMaterials.Length == 0) { rendererMaterials = new Material[1]; instanced = new bool[1]; }
				rendererMaterials[0] = value;
				instanced[0] = false;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])rendererMaterials.Clone(); }
			set
			{
				rendererMaterials = value != null ? (Material[])value.Clone() : new Material[0];
				instanced = new bool[rendererMaterials.Length];
			}
		}

		Material Instance(int i)
		{
			if (rendererMaterials[i] != null && !instanced[i])
			{
				string n = rendererMaterials[i].name;
				rendererMaterials[i] = new Material(rendererMaterials[i]);
				rendererMaterials[i].name = n + " (Instance)";
				instanced[i] = true;
			}
			return rendererMaterials[i];
		}

		// the renderer's own copy of its first material, made on first use
		public Material material
		{
			get { return rendererMaterials.Length > 0 ? Instance(0) : null; }
			set
			{
				if (rendererMaterials.Length == 0) { rendererMaterials = new Material[1]; instanced = new bool[1]; }
				rendererMaterials[0] = value;
				instanced[0] = false;
			}
		}

		public Material[] materials
		{
			get
			{
				for (int i = 0; i < rendererMaterials.Length; i++) Instance(i);
				return (Material[])rendererMaterials.Clone();
			}
			set
			{
				rendererMaterials = value != null ? (Material[])value.Clone() : new Material[0];
				instanced = new bool[rendererMaterials.Length];
				for (int i = 0; i < instanced.Length; i++) instanced[i] = true;
			}
		}

		// the world box of the mesh
		public Bounds bounds
		{
			get
			{
				MeshFilter f = GetComponent<MeshFilter>();
				if (f == null || f.sharedMesh == null) return new Bounds(transform.position, Vector3.zero);
				return Bounds.Transformed(f.sharedMesh.bounds, transform.localToWorldMatrix);
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public sealed class Shader : Object
	{
		Shader(string _name)
		{
			name = _name;
		}

		// every shader name is taken to exist; a material records it
		public static Shader Find(string _name)
		{
			if (_name == null) return null;
			return new Shader(_name);
		}
	}

	public class Material : Object
	{
		public Shader shader;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Material(Shader _shader)
		{
			shader = _shader;
			colors["_Color"] = Color.white;
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
			scales = new Dictionary<string, Vector2>(source.scales);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		internal override Object CloneAsset()
		{
			return new Material(this);
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Vector2 mainTextureScale
		{
			get { Vector2 v; return scales.TryGetValue("_MainTex", out v) ? v : Vector2.one; }
			set { scales["_MainTex"] = value; }
		}

		public Vector2 mainTextureOffset
		{
			get { Vector2 v; return offsets.TryGetValue("_MainTex", out v) ? v : Vector2.zero; }
			set { offsets["_MainTex"] = value; }
		}

		public void SetColor(string _name, Color value) { colors[_name] = value; }
		public Color GetColor(string _name) { Color c; return colors.TryGetValue(_name, out c) ? c : new Color(0f, 0f, 0f, 0f); }
		public void SetFloat(string _name, float value) { floats[_name] = value; }
		public float GetFloat(string _name) { float f; return floats.TryGetValue(_name, out f) ? f : 0f; }
		public void SetTexture(string _name, Texture value) { textures[_name] = value; }
		public Texture GetTexture(string _name) { Texture t; return textures.TryGetValue(_name, out t) ? t : null; }
	}

	public enum LightShadows
	{
		None,
		Hard,
		Soft
	}

	public sealed class Light : Behaviour
	{
		public LightShadows shadows = LightShadows.None;
		public float intensity = 1f;
		public Color color = Color.white;
	}

	public sealed class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
		public int fontSize;
		public TextAnchor anchor = TextAnchor.UpperLeft;
	}

	public static class QualitySettings
	{
		public static int antiAliasing;
		public static int pixelLightCount = 4;
	}

	// No assets are packed with the program: loads find nothing.
	public static class Resources
	{
		public static Object Load(string path) { return null; }
		public static T Load<T>(string path) where T : Object { return null; }
		public static void UnloadUnusedAssets() { }
	}

	public class TextAsset : Object
	{
		string assetText;
		byte[] assetBytes;

		public TextAsset() : this(string.Empty)
		{
		}

		public TextAsset(string _text)
		{
			assetText = _text ?? string.Empty;
			assetBytes = System.Text.Encoding.UTF8.GetBytes(assetText);
		}

		public TextAsset(byte[] _bytes)
		{
			assetBytes = _bytes ?? new byte[0];
			assetText = System.Text.Encoding.UTF8.GetString(assetBytes);
		}

		public string text { get { return assetText; } }
		public byte[] bytes { get { return assetBytes; } }
		public override string ToString() { return assetText; }
	}
}
