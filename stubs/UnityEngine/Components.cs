// A stand-in for the Unity engine: sound, GUI, renderers, colliders, physics and the camera.
// Nothing is drawn or heard; each component keeps the values the scripts give it.
using System;
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float pitch = 1f;
		public bool isPlaying;
		/// <summary>
		/// Play only sets isPlaying, which then stays true. Unlike Unity, a clip here never
		/// finishes, and no sound is made.
		/// </summary>
		public void Play() { isPlaying = true; }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class Texture2D : Object { }
	public class Sprite : Object { }

	public static class GUI
	{
		public static int depth;
		public static Color color = Color.white;
		public static void DrawTexture(Rect position, Texture2D image) { }
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class GUITexture : Behaviour
	{
		public Texture2D texture;
		public Color color = Color.white;
		public Rect pixelInset;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class LineRenderer : Renderer
	{
		public float startWidth, endWidth;
		public Vector3[] positions = new Vector3[2];
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class ParticleSystem : Component { }

	public class Camera : Behaviour
	{
		/// <summary>The first active camera tagged MainCamera.</summary>
		public static Camera main
		{
			// Unlike Unity, which looks only at enabled cameras, this also returns a disabled
			// camera, as long as its object is active.
			get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); }
		}
	}

	public class Collider2D : Behaviour
	{
		internal virtual Rect Bounds() { return new Rect(); }

		/// <summary>Boxes are axis-aligned; circles are tested against the nearest point of a box.</summary>
		internal static bool Overlap(Collider2D a, Rect ra, Collider2D b, Rect rb)
		{
			if (ra.x > rb.x + rb.width || rb.x > ra.x + ra.width || ra.y > rb.y + rb.height || rb.y > ra.y + ra.height) return false;
			CircleCollider2D ca = a as CircleCollider2D, cb = b as CircleCollider2D;
			if (ca == null && cb == null) return true;
			if (ca != null && cb != null) return Vector2.Distance(Centre(ra), Centre(rb)) <= (ra.width + rb.width) / 2;
			Rect circle = ca != null ? ra : rb, box = ca != null ? rb : ra;
			Vector2 c = Centre(circle), p = new Vector2(Mathf.Clamp(c.x, box.x, box.x + box.width), Mathf.Clamp(c.y, box.y, box.y + box.height));
			return Vector2.Distance(c, p) <= circle.width / 2;
		}

		static Vector2 Centre(Rect r) { return new Vector2(r.x + r.width / 2, r.y + r.height / 2); }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Rect Bounds()
		{
			Vector3 p = transform.position, s = transform.lossyScale;
			float w = Math.Abs(size.x * s.x), h = Math.Abs(size.y * s.y);
			return new Rect(p.x - w / 2, p.y - h / 2, w, h);
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override Rect Bounds()
		{
			Vector3 p = transform.position, s = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
			return new Rect(p.x - r, p.y - r, 2 * r, 2 * r);
		}
	}

	public class BoxCollider : Behaviour
	{
		public Vector3 size = Vector3.one;
	}

	public static class Physics
	{
		/// <summary>The nearest enabled 3D box (axis-aligned, scaled) that the ray meets within the distance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			// Only enabled BoxCollider objects can be hit, and a box that contains the ray's
			// origin is hit at distance 0. Unity also hits other 3D colliders and skips those the
			// ray starts inside.
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>().Where(b => b.enabled))
			{
				Vector3 c = box.transform.position, half = Vector3.Scale(box.size, box.transform.lossyScale) * 0.5f;
				float near = 0f, far = distance;
				float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
				float[] lo = { c.x - Math.Abs(half.x), c.y - Math.Abs(half.y), c.z - Math.Abs(half.z) }, hi = { c.x + Math.Abs(half.x), c.y + Math.Abs(half.y), c.z + Math.Abs(half.z) };
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					if (Math.Abs(d[i]) < 1e-6f) { miss = o[i] < lo[i] || o[i] > hi[i]; continue; }
					float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
					miss = near > far;
				}
				if (!miss && near < best)
				{
					best = near;
					hitInfo.point = ray.GetPoint(near);
					hitInfo.transform = box.transform;
				}
			}
			return best < float.MaxValue;
		}
	}
}
