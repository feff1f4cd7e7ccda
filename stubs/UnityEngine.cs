// Stand-in for the Unity engine, which does not run here: only the members that the scripts in src/
// and the host (example/) call, working as the engine does for them. It renders nothing and loads no scene.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public string name { get; set; }

		public static implicit operator bool(Object obj)
		{
			return obj != null && !obj.destroyed;
		}

		public static Object Instantiate(Object original)
		{
			// Only GameObjects can be copied here, and the copy keeps the original's name, whereas
			// Unity appends "(Clone)".
			return ((GameObject)original).Copy();
		}

		public static void Destroy(Object obj)
		{
			// Takes effect at once here; Unity delays destruction until after the current frame's
			// update.
			obj.destroyed = true;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				go.transform.parent = null;
			}
		}
	}

	public sealed class GameObject : Object
	{
		static readonly List<GameObject> all = new List<GameObject>();
		readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		public Transform transform { get; private set; }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			// Only sets the flag: Unity would also call OnEnable or OnDisable on the object's
			// scripts.
			active = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			// Unlike Unity, adding a script here runs neither its Awake nor its OnEnable.
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components)
			{
				if (component is T found)
				{
					return found;
				}
			}
			return default(T);
		}

		/// <summary>
		/// The active object of that name; of two, the one made last.
		/// </summary>
		public static GameObject Find(string name)
		{
			return all.FindLast(go => go.name == name && go.activeInHierarchy);
		}

		/// <summary>
		/// Calls the method of that name, public or private, on each script of this object.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component component in components.ToArray())
			{
				MethodInfo method = component is MonoBehaviour ? component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
				// A method name that no script has is skipped silently, whereas Unity's default
				// SendMessage logs an error.
				if (method != null)
				{
					method.Invoke(component, method.GetParameters().Length == 0 ? null : new object[] { value });
				}
			}
		}

		internal GameObject Copy()
		{
			GameObject copy = new GameObject(name);
			copy.active = active;
			foreach (Component component in components)
			{
				if (component != transform)
				{
					Component clone = component.Copy();
					clone.gameObject = copy;
					copy.components.Add(clone);
				}
			}
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			for (int i = 0; i < transform.childCount; i++)
			{
				transform.GetChild(i).gameObject.Copy().transform.parent = copy.transform;
			}
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			T found = GetComponent<T>();
			// Inactive objects are searched too, unlike Unity's default, which returns components
			// only on active objects.
			for (int i = 0; found == null && i < transform.childCount; i++)
			{
				found = transform.GetChild(i).GetComponentInChildren<T>();
			}
			return found;
		}

		internal Component Copy()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class MonoBehaviour : Component
	{
		public static void print(object message)
		{
			Console.WriteLine(message);
		}
	}

	public class Transform : Component
	{
		readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null)
				{
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null)
				{
					value.children.Add(this);
				}
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Transform FindChild(string name)
		{
			return children.Find(child => child.gameObject.name == name);
		}

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
		public Vector3 localEulerAngles { get; set; }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public class Sprite : Object
	{
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class AudioSource : Component
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Pause()
		{
			isPlaying = false;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The required type is ignored here; Unity adds it when the script is added.
		/// </summary>
		public RequireComponent(Type requiredComponent)
		{
		}
	}

	/// <summary>
	/// There are no scenes here: a level asked for, and a quit, are kept for the host to show.
	/// </summary>
	public static class Application
	{
		public static string levelAsked;
		public static bool quitAsked;

		public static void LoadLevelAsync(string levelName)
		{
			levelAsked = levelName;
		}

		public static void Quit()
		{
			quitAsked = true;
		}
	}

	/// <summary>
	/// Kept in memory for the run; a missing key reads 0 or "".
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static void SetInt(string key, int value)
		{
			prefs[key] = value;
		}

		public static int GetInt(string key)
		{
			return prefs.TryGetValue(key, out object value) && value is int number ? number : 0;
		}

		public static void SetString(string key, string value)
		{
			prefs[key] = value;
		}

		public static string GetString(string key)
		{
			return prefs.TryGetValue(key, out object value) && value is string text ? text : string.Empty;
		}

		public static void Save()
		{
		}
	}

	public static class Debug
	{
		public static void LogError(object message)
		{
			Console.WriteLine(message);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Image : Component
	{
		public Sprite sprite;
	}
}
