/*
 * Generic object pool. Items come from a caller-supplied factory and wait in the unused list until
 * Get moves one to the used list; Unget moves it back, and DisposePool passes every item to the
 * destroyer. The optional OnGet and OnUnget events fire on each transfer, and GameComponentPool
 * uses them to activate, deactivate and reparent prefab copies. A new item is created only when no
 * idle item is left and fewer than maxCap items are out.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Midabex.Util
{
	public class PoolFactory<T> where T : class
	{
		public delegate void DestroyObject(T o);

		public delegate T InstantiateObject();

		/// <summary>
		/// An item is meant to sit in exactly one of these two lists.
		/// </summary>
		private readonly List<T> _used = new List<T>();
		private readonly List<T> _notUsed = new List<T>();

		private System.Action<T> OnGetInvoker;
		private System.Action<T> OnUngetInvoker;

		public event System.Action<T> OnGet
		{
			add { OnGetInvoker += value; }
			remove { OnGetInvoker -= value; }
		}

		public event System.Action<T> OnUnget
		{
			add { OnUngetInvoker += value; }
			remove { OnUngetInvoker -= value; }
		}

		protected InstantiateObject instantiator;
		private DestroyObject destroyer;
		private int maxCap;

		/// <summary>
		/// The pool creates initialCap idle items up front. maxCap only limits new creation in Get
		/// and does not limit the prefill.
		/// </summary>
		public PoolFactory(InstantiateObject instantiator, DestroyObject destroyer, int initialCap, int maxCap)
		{
			Init(instantiator, destroyer, initialCap, maxCap);
		}

		protected PoolFactory()
		{
		}

		protected void Init(InstantiateObject instantiator, DestroyObject destroyer, int initialCap, int maxCap)
		{
			this.instantiator = instantiator;
			this.destroyer = destroyer;
			this.maxCap = maxCap;

			for (int i = 0; i < initialCap; i++)
			{
				Instantiate();
			}
		}

		public void DisposePool()
		{
			// Items still out first receive the Unget handlers, and then every item reaches the
			// destroyer.
			foreach (T o in _used)
			{
				if (OnUngetInvoker != null)
					OnUngetInvoker(o);
			}

			_notUsed.AddRange(_used);
			_used.Clear();

			if (destroyer != null)
			{
				foreach (T o in _notUsed)
				{
					destroyer(o);
				}
			}

			_notUsed.Clear();
		}

		public T Get()
		{
			T res = null;
			if (_notUsed.Count > 0)
			{
				// Items are reused last-in, first-out. Null entries are dropped and Get retries
				// recursively.
				res = _notUsed[_notUsed.Count - 1];
				_notUsed.RemoveAt(_notUsed.Count - 1);
				if (res == null)
				{
					return Get();
				}
			}
			else
			{
				// Once maxCap items are out and none are idle, Get returns null.
				if (_used.Count < maxCap)
				{
					res = Instantiate();
					if (res != null)
					{
						// Instantiate added the new item to the empty unused list, so clearing the
						// list leaves the item only in the used list.
						_notUsed.Clear();
					}
				}
			}
			if (res != null)
			{
				_used.Add(res);
				if (OnGetInvoker != null)
					OnGetInvoker(res);
			}
			return res;
		}

		public void Unget(T o)
		{
			if (OnUngetInvoker != null)
				OnUngetInvoker(o);
			_used.Remove(o);
			_notUsed.Add(o);
		}

		public IEnumerable<T> GetUsed()
		{
			// Returns the live list rather than a copy.
			return _used;
		}

		private T Instantiate()
		{
			T o = instantiator();
			if (o == null) return null;
			_notUsed.Add(o);
			return o;
		}
	}

	public class GameComponentPool<T> : PoolFactory<T> where T : Component
	{
		private Component componentPrefab;
		private Transform parent;

		public GameComponentPool(Transform parent, Component componentPrefab, int initialCap, int maxCap)
		{
			this.parent = parent;
			this.componentPrefab = componentPrefab;
			// The handlers are subscribed before Init so that every prefilled item follows the
			// same lifecycle.
			OnGet += OnGetComponent;
			OnUnget += OnUngetComponent;
			Init(CreateComponent, DestroyComponent, initialCap, maxCap);
		}

		private void OnGetComponent(T component)
		{
			component.gameObject.SetActive(true);
		}

		private void OnUngetComponent(T component)
		{
			component.transform.parent = parent;
			component.gameObject.SetActive(false);
		}

		private T CreateComponent()
		{
			// The fresh copy is parked and deactivated right away, so it looks the same as a
			// returned item.
			var res = Object.Instantiate(componentPrefab) as T;
			if (res != null)
			{
				OnUngetComponent(res);
			}
			return res;
		}

		private void DestroyComponent(T c)
		{
			Object.DestroyImmediate(c.gameObject);
		}
	}
}
