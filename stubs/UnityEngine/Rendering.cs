// Stand-in for Unity's cameras, renderers, animation and audio components: they keep their values
// and draw nothing; AudioSource.Play logs what it would play.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Sprite : Object { }

	public class Font : Object { }

	public class AudioClip : Object { }

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				foreach (Component c in EngineHost.components)
				{
					Camera cam = c as Camera;
					if (cam != null && !cam.destroyed && cam.enabled && cam.gameObject.activeInHierarchy && cam.tag == "MainCamera") return cam;
				}
				return null;
			}
		}

		/// <summary>
		/// Always the orthographic mapping, whatever the orthographic flag or the camera's
		/// rotation; Unity maps perspective cameras differently and follows rotation.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float aspect = Screen.width / (float)Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width * 2f - 1f) * orthographicSize * aspect, c.y + (p.y / Screen.height * 2f - 1f) * orthographicSize, c.z + p.z);
		}
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }
	}

	public class Renderer : Component
	{
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public Vector2 size { get; set; } = Vector2.one;
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = string.Empty;
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) && v is int ? (int)v : 0; }
		public void SetTrigger(string name) { parameters[name] = true; }
	}

	public class AudioSource : Behaviour
	{
		public void Play() { Debug.Log("AudioSource.Play :: " + name); }
	}
}
