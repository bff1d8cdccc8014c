// A small working replacement for the 2D terrain package parts that Terrain2D uses: seeded noise, chunk meshes and colliders.
// It names Terrain2D, so src/Game.csproj compiles it (Stubs.csproj leaves it out).
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// Smooth 1D value noise: seeded lattice values in -1..1, joined by smoothstep.
public class Terrain2DNoise
{
	public int seed;
	public readonly List<Vector2> octaves = new List<Vector2>(); // x: wavelength in world units, y: amplitude

	public float GetInstant(float x, float y, float z)
	{
		float sum = 0;
		for (int k = 0; k < octaves.Count; k++)
			sum += octaves[k].y * Value(seed + k * 7919, x / octaves[k].x);
		return sum;
	}

	public static float Value(int seed, float x)
	{
		float f = Mathf.Floor(x);
		int i = (int)f;
		float t = x - f;
		t = t * t * (3 - 2 * t);
		return Mathf.Lerp(Lattice(seed, i), Lattice(seed, i + 1), t);
	}

	static float Lattice(int seed, int i)
	{
		uint h = (uint)i * 0x9E3779B1u ^ (uint)seed * 0x85EBCA77u;
		h ^= h >> 15; h *= 0x2C1B3C6Du; h ^= h >> 12; h *= 0x297A2D39u; h ^= h >> 15;
		return h / (float)uint.MaxValue * 2f - 1f;
	}
}

public class LayersModule
{
	public Terrain2DNoise module = new Terrain2DNoise();

	// Lines: "seed <int>" and "octave <wavelength> <amplitude>"; '#' starts a comment.
	// The seed argument is added to the file's seed; scale stretches every wavelength.
	public static LayersModule LoadTextAsset(TextAsset asset, bool randomizeSeeds, int seed, int scale)
	{
		if (asset == null) return null;
		var m = new LayersModule();
		foreach (string raw in asset.text.Split('\n'))
		{
			string[] w = raw.Split('#')[0].Split(new[] { ' ', '\t', '\r' }, System.StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 2 && w[0] == "seed") m.module.seed = int.Parse(w[1], CultureInfo.InvariantCulture);
			else if (w.Length == 3 && w[0] == "octave")
				m.module.octaves.Add(new Vector2(float.Parse(w[1], CultureInfo.InvariantCulture) * Mathf.Max(scale, 1),
					float.Parse(w[2], CultureInfo.InvariantCulture)));
		}
		m.module.seed = randomizeSeeds ? UnityEngine.Random.Range(0, int.MaxValue) : m.module.seed + seed;
		return m;
	}
}

public class Layers
{
	public int start, end, seed;
	public float height, freq, offset;
	public bool finite;
	public float[] layerData; // indexed by x from 0 to end; zero before start

	public Layers(int start, int end, float height, float freq, int seed, float offset, bool finite)
	{
		this.start = start; this.end = end; this.height = height; this.freq = freq;
		this.seed = seed; this.offset = offset; this.finite = finite;
		layerData = new float[Mathf.Max(end, 0)];
		for (int x = start < 0 ? 0 : start; x < end; x++) layerData[x] = LayerInstant(x, start);
	}

	public float LayerInstant(int x, int start)
	{
		if (x < start || (finite && x >= end)) return 0;
		return height * Terrain2DNoise.Value(seed, (x - start) * freq + offset);
	}
}

public class Terrain2DGenerator { }
public class Terrain2DTopTexture { }

public abstract class Terrain2DPart
{
	protected readonly Terrain2D terrain;
	protected Terrain2DPart(Terrain2D terrain) { this.terrain = terrain; }

	// The ground under the curve down to the boundary's bottom, as a strip of quads.
	protected void BuildBody(Mesh mesh, Transform chunk)
	{
		List<Vector2> c = terrain.TerrainCurve;
		float bottom = terrain.TerrainBoundary.y, x0 = chunk.position.x;
		var v = new Vector3[c.Count * 2];
		var uv = new Vector2[v.Length];
		for (int i = 0; i < c.Count; i++)
		{
			v[2 * i] = new Vector3(c[i].x, c[i].y, 0);
			v[2 * i + 1] = new Vector3(c[i].x, bottom, 0);
			for (int k = 0; k < 2; k++)
				uv[2 * i + k] = new Vector2((x0 + v[2 * i + k].x) / terrain.FillTextureTileWidth + terrain.FillTextureTileOffsetX,
					v[2 * i + k].y / terrain.FillTextureTileHeight + terrain.FillTextureTileOffsetY);
		}
		Fill(mesh, v, uv, c.Count);
	}

	// Vertices come in pairs (upper, lower) along x; each pair and the next make a clockwise quad.
	protected static void Fill(Mesh mesh, Vector3[] v, Vector2[] uv, int pairs)
	{
		var t = new int[(pairs - 1) * 6];
		for (int i = 0; i < pairs - 1; i++)
		{
			int a = 2 * i;
			t[6 * i] = a; t[6 * i + 1] = a + 2; t[6 * i + 2] = a + 3;
			t[6 * i + 3] = a; t[6 * i + 4] = a + 3; t[6 * i + 5] = a + 1;
		}
		mesh.Clear();
		mesh.vertices = v;
		mesh.uv = uv;
		mesh.triangles = t;
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
	}

	protected static Mesh MeshOf(Transform chunk)
	{
		MeshFilter f = chunk.GetComponent<MeshFilter>();
		if (f.sharedMesh == null) f.sharedMesh = new Mesh();
		return f.sharedMesh;
	}
}

public class Terrain2DBoundary : Terrain2DPart
{
	public Terrain2DBoundary(Terrain2D terrain) : base(terrain) { }
}

public class Terrain2DBodyMesh : Terrain2DPart
{
	public Terrain2DBodyMesh(Terrain2D terrain) : base(terrain) { }
	public void RebuildMesh(Transform chunk) { BuildBody(MeshOf(chunk), chunk); }
}

public class Terrain2DBodyCollider : Terrain2DPart
{
	public Terrain2DBodyCollider(Terrain2D terrain) : base(terrain) { }

	public void RebuildMesh(Transform chunk)
	{
		if (terrain.is3DCollider)
		{
			MeshCollider mc = chunk.GetComponent<MeshCollider>();
			Mesh mesh = mc.sharedMesh;
			if (mesh == null) mesh = new Mesh();
			BuildBody(mesh, chunk);
			mc.sharedMesh = mesh;
			return;
		}
		List<Vector2> c = terrain.TerrainCurve;
		float bottom = terrain.TerrainBoundary.y;
		var p = new Vector2[c.Count + 2];
		c.CopyTo(p);
		p[c.Count] = new Vector2(c[c.Count - 1].x, bottom);
		p[c.Count + 1] = new Vector2(c[0].x, bottom);
		PolygonCollider2D pc = chunk.GetComponent<PolygonCollider2D>();
		if (pc == null) pc = chunk.gameObject.AddComponent<PolygonCollider2D>();
		pc.pathCount = 1;
		pc.SetPath(0, p);
		pc.sharedMaterial = Terrain2D.mat;
	}
}

public class Terrain2DTopMesh : Terrain2DPart
{
	public float thickness = 1f;
	public Terrain2DTopMesh(Terrain2D terrain) : base(terrain) { }

	// A band of the given thickness centred on the curve, offset along each point's normal; the
	// neighbours outside the chunk (previouspoint, afterpoint) give matching normals at its edges.
	public void RebuildMesh(Transform chunk)
	{
		List<Vector2> c = terrain.TerrainCurve;
		float x0 = chunk.position.x;
		var v = new Vector3[c.Count * 2];
		var uv = new Vector2[v.Length];
		for (int i = 0; i < c.Count; i++)
		{
			Vector2 prev = i > 0 ? c[i - 1] : terrain.previouspoint;
			Vector2 next = i < c.Count - 1 ? c[i + 1] : terrain.afterpoint;
			Vector2 d = (next - prev).normalized;
			Vector2 n = new Vector2(-d.y, d.x) * (thickness / 2);
			v[2 * i] = c[i] + n;
			v[2 * i + 1] = c[i] - n;
			uv[2 * i] = new Vector2(x0 + c[i].x, 1);
			uv[2 * i + 1] = new Vector2(x0 + c[i].x, 0);
		}
		Fill(MeshOf(chunk), v, uv, c.Count);
	}
}
