// Stand-in for the Unity engine's Shader, Material, Texture, Texture2D and Mesh (engine not available
// here): assets that keep what is set on them; nothing is uploaded or drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly List<Shader> found = new List<Shader> ();

		// There are no shader files: each name gives one shader object.
		public static Shader Find (string name)
		{
			foreach (Shader s in found)
				if (s.name == name)
					return s;
			Shader shader = new Shader ();
			shader.name = name;
			found.Add (shader);
			return shader;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		// The renderer this material is the own copy of (see Renderer.material).
		internal Renderer instanceOf;

		public Material (Shader shader)
		{
			this.shader = shader;
		}

		// A copy of source with its shader, colour and texture.
		public Material (Material source)
		{
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
			name = source.name;
		}
	}

	public class Texture : Object
	{
		protected int texWidth;
		protected int texHeight;

		public int width {
			get { return texWidth; }
		}

		public int height {
			get { return texHeight; }
		}
	}

	public class Texture2D : Texture
	{
		// Rows from the bottom, left to right.
		Color[] pixels;

		public Texture2D (int width, int height)
		{
			texWidth = width;
			texHeight = height;
			pixels = new Color[width * height];
		}

		// A block of blockWidth x blockHeight pixels from (x, y), rows from the bottom. Only mip level 0.
		public Color[] GetPixels (int x, int y, int blockWidth, int blockHeight, int miplevel)
		{
			if (miplevel != 0 || x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0
				|| x + blockWidth > texWidth || y + blockHeight > texHeight)
				throw new ArgumentException ("Texture rectangle is out of bounds (" + x + "," + y + " " + blockWidth + "x" + blockHeight + " in " + texWidth + "x" + texHeight + ")");
			Color[] block = new Color[blockWidth * blockHeight];
			for (int row = 0; row < blockHeight; row++)
				Array.Copy (pixels, (y + row) * texWidth + x, block, row * blockWidth, blockWidth);
			return block;
		}

		// Replaces every pixel; needs width * height colours.
		public void SetPixels (Color[] colors)
		{
			if (colors == null || colors.Length != pixels.Length)
				throw new ArgumentException ("SetPixels needs " + pixels.Length + " colours");
			Array.Copy (colors, pixels, pixels.Length);
		}

		// Uploads the pixels to the graphics card: there is none, the pixels are already in place.
		public void Apply ()
		{
		}
	}

	public class Mesh : Object
	{
		Vector2[] uvs = new Vector2[0];

		// Texture coordinates, one per vertex (a copy, as the engine gives).
		public Vector2[] uv {
			get { return (Vector2[])uvs.Clone (); }
		}
	}
}
