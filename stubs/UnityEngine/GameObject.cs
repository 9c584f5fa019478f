// Part of the stand-in for the Unity engine (no Unity code copied; written from the callers): GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal bool activeFlag = true;
		[NonSerialized] internal bool keep;
		[NonSerialized] internal bool asset;
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] Transform tr;
		string tagName = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			tr = new Transform();
			tr.go = this;
			components.Add(tr);
			Engine.Created(this);
		}

		public Transform transform { get { return tr; } }
		/// <summary>
		/// The setter takes any string in this stub, while Unity throws when the tag is not defined
		/// in the project's tag list.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value; } }
		public int layer;

		// Unity 3: switches this object only; children keep their own flags.
		public bool active { get { return activeFlag; } set { Engine.SetActive(this, value); } }
		public void SetActiveRecursively(bool state)
		{
			Engine.SetActive(this, state);
			foreach (Transform child in tr.children.ToArray()) child.gameObject.SetActiveRecursively(state);
		}

		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (!c.destroyed && c.GetType().Name == type) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in components) if (!c.destroyed && c is T) list.Add((T)c);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}
		// As in Unity 3, only objects whose own active flag is set, unless includeInactive.
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, bool includeInactive, List<T> list) where T : Component
		{
			if (includeInactive || go.activeFlag)
				foreach (Component c in go.components) if (!c.destroyed && c is T) list.Add((T)c);
			foreach (Transform child in go.tr.children) Collect(child.gameObject, includeInactive, list);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { return Engine.AddComponent(this, type); }

		/// <summary>
		/// The options argument is ignored in this stub; in Unity, RequireReceiver logs an error
		/// when no script on the object has the method.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendToObject(this, methodName, value); }
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		/// <summary>
		/// Here the options argument is only passed down to the children and is never acted on,
		/// while Unity reports a missing receiver under RequireReceiver.
		/// </summary>
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			Engine.SendToObject(this, methodName, parameter);
			foreach (Transform child in tr.children.ToArray()) child.gameObject.BroadcastMessage(methodName, parameter, options);
		}

		public static GameObject Find(string name) { return Engine.Find(name); }
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws for it.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.SceneObjects) if (go.activeFlag && go.tagName == tag) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.SceneObjects) if (go.activeFlag && go.tagName == tag) list.Add(go);
			return list.ToArray();
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		[NonSerialized] internal bool awakened;
		[NonSerialized] internal bool pending;	// made while a level was built: Awake comes when the level is complete

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public GUITexture guiTexture { get { return go.guiTexture; } }
		public GUIText guiText { get { return go.guiText; } }
		public Animation animation { get { return go.animation; } }
		public AudioSource audio { get { return go.audio; } }
		public Collider collider { get { return go.collider; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }

		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(); }

		// Called on a copy made by Instantiate, after its fields were copied from the original.
		internal virtual void AfterCopy(Component original) { }
	}

	public class Behaviour : Component
	{
		bool enabledFlag = true;
		[NonSerialized] internal bool live;	// enabled, awake, on an active scene object: OnEnable was sent

		public bool enabled { get { return enabledFlag; } set { enabledFlag = value; Engine.Refresh(this); } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}
}
