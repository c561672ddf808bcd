// Stand-in for UnityEngine's renderers, materials, shaders and sprites: their settings only,
// nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }

		public Material(Shader shader)
		{
			this.shader = shader;
			colors["_Color"] = Color.white;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			mainTexture = source.mainTexture;
			colors = new Dictionary<string, Color>(source.colors);
		}

		public void SetColor(string name, Color value) { colors[name] = value; }
	}

	public class Sprite : Object { }

	public class Renderer : Behaviour
	{
		Material instance;

		public Material sharedMaterial { get; set; }

		// The first read makes the renderer's own copy of its shared material, as Unity does.
		public Material material
		{
			get
			{
				if (instance == null || instance != sharedMaterial)
					sharedMaterial = instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material(Shader.Find("Standard"));
				return instance;
			}
			set { sharedMaterial = instance = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}
}
