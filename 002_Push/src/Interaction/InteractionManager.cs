/*
 * Keeps a single scene-wide manager that, every m_TimeToUpdate seconds, picks the object the
 * player can interact with from the registered Properties. It notifies listeners by SendMessage
 * when that choice changes. A candidate must be within reach and inside the player's view cone. It
 * must also have the player inside its own cone, unless its angle is 360 or more, and be the first
 * thing hit by a ray from the player. Among those, the smallest view angle wins. Start rescales
 * two settings in place, and the player transform comes from App.GameApplication when not
 * assigned.
 */
using UnityEngine;
using System.Collections.Generic;
using Push.Log;

using App = Push.App;

namespace Push.Interaction
{
	public sealed class InteractionManager : MonoBehaviour 
	{
		private static InteractionManager m_Instance = null;
		public static InteractionManager Singleton 
		{
			get
			{
				return m_Instance;
			}
		}
		
		//Exposed fields
		public Transform m_Player;	
		public LayerMask m_VisibilityLayers;
		/// <summary>
		/// The timer must exceed this value, so 0.2 gives at most about five selections per second.
		/// </summary>
		public float m_TimeToUpdate = 0.2f;			//Time in seconds to refresh the near interactive object
		/// <summary>
		/// Start halves it, so the default 90 becomes 45 degrees either side of the player's
		/// forward.
		/// </summary>
		public float m_InteractionAngle = 90.0f;	//Angle in degree to make interaction
		public float m_InteractionDistance = 3.0f;	//Maximum distance to make an interaction
		/// <summary>
		/// Start squares it, and it is then compared with squared distances, so 2 becomes 4.
		/// </summary>
		public float m_ConeMinimunDistance = 1.0f;  //Minimun distance to make consideration about the interactive cone
		
		//Private fields
		private float m_ElapsedTime	= 0;
		/// <summary>
		/// These receive OnInteractiveChanged; RegisterListener refuses an object already in the
		/// list.
		/// </summary>
		private List<GameObject> m_Listeners = new List<GameObject>();
		private List<Properties> m_InteractiveObjs = new List<Properties>();
		private GameObject m_NearInteractiveObj = null;

		private static readonly string INTERACTIVE_CHANGED;
		static InteractionManager()
		{
			INTERACTIVE_CHANGED = "OnInteractiveChanged";
		}

		void Awake() 
		{
			if(m_Instance == null)
			{
				m_Instance = this;
			}
			else
			{
				Logger.LogWarning("Someone is trying to create various InteractionManager [" + name + "]");
				enabled = false;
			}
		}

		/// <summary>
		/// Return the near interactive object.
		/// </summary>
		/// <returns>Near interactive object</returns>
		public GameObject NearInteractive {
			get { 
				return m_NearInteractiveObj;
			}
		}

		//*************************Listeners ***********************
		/// <summary>
		/// Register a new listener.
		/// </summary>
		/// <param name="listener">Listener to be registered</param>
		public bool RegisterListener(GameObject listener)
		{
			bool result = false;
			if (!_SearchListener(listener))
			{
				m_Listeners.Add(listener);
				result = true;
			}

			return result;
		}

		public bool DeregisterListener(GameObject listener)
		{
			return m_Listeners.Remove(listener);
		}

		private bool _SearchListener(GameObject listener)
		{
			return m_Listeners.Find(go =>  {return go == listener; }) != null;
		}
		//***************************************************************

		//************************Notifications**************************
		private void _NotifyEvent(string eventName)
		{
			for (int i = 0; i < m_Listeners.Count; ++i)
			{
				m_Listeners[i].SendMessage(eventName);
			}
		}
		//***************************************************************
		//*********************Interactive Objects************************
		public bool AddInteractiveObject(GameObject interactiveObj)
		{
			// GetComponent returns null when the object has no Properties, and the overload below
			// then rejects it.
			Properties props = interactiveObj.GetComponent<Properties>();
			return AddInteractiveObject(props);
		}

		public bool AddInteractiveObject(Properties properties)
		{
			bool added = false;
			// Unity's bool conversion rejects a null or destroyed component, and an object already
			// registered is not added twice.
			if (properties && !IsInteractiveObject(properties))
			{
				// Objects flagged neither usable nor interactive are never candidates.
				if (properties.m_Usable || properties.m_Interactive)
				{
					m_InteractiveObjs.Add(properties);
					added = true;
				}
			}
			
			return added;
		}

		public bool RemoveInteractiveObject(Properties interactiveObj)
		{
			return m_InteractiveObjs.Remove(interactiveObj);
		}

		public bool IsInteractiveObject(Properties interactiveObj)
		{
			return m_InteractiveObjs.Find(p => { return p == interactiveObj; }) != null;
		}

		public void ReleaseInteractiveObjects()
		{
			_ReleaseAllRegisteredObjects();
		}

		private void _ReleaseAllRegisteredObjects()
		{
			m_InteractiveObjs.Clear();
		}
		//***************************************************************

		// Use this for initialization
		void Start () 
		{
			//Square the cone distance to prevent future sqrt operations
			m_ConeMinimunDistance   *= m_ConeMinimunDistance;
			//Save the cone starting on the center of the cone
			m_InteractionAngle  	/= 2.0f;

			// Falls back to the application's player; Update keeps retrying until one exists.
			if (m_Player == null && App.GameApplication.Player != null)
			{
				m_Player = App.GameApplication.Player.transform;
			}

			if (m_Player == null)
			{
				Logger.LogWarning("[Interaction Manager] Player is not assigned.");
			}
		}
		
		// Update is called once per frame
		void Update () 
		{		
			//Only check updates if Interaction Manager has a player
			if (m_Player != null)
			{
				m_ElapsedTime += Time.deltaTime;

				if (m_ElapsedTime > m_TimeToUpdate)
				{
					// Holds the previous choice so the reference comparison below can detect a
					// change.
					GameObject copyRef = m_NearInteractiveObj;
					//Update near object. Save reference temp to know if has been modified
					_DoChecks(m_InteractiveObjs, out m_NearInteractiveObj);
			
					//Reset elapsed time
					m_ElapsedTime = 0.0f;

					//Comparison only with other reference, so it isn't neccesary to clone
					if (copyRef != m_NearInteractiveObj)
					{	
						_NotifyEvent(INTERACTIVE_CHANGED);
					}
				}
			}
			else if (App.GameApplication.Player != null)
			{
				m_Player = App.GameApplication.Player.transform;
			}
		}

		void OnDisable()
		{
			// Clearing the choice and notifying lets listeners drop a target that will not be
			// refreshed while the manager is disabled.
			if (m_NearInteractiveObj != null)
			{
				m_NearInteractiveObj = null;
				_NotifyEvent(INTERACTIVE_CHANGED);
			}
		}

		private void _DoChecks(List<Properties> objects, out GameObject near)
		{
			// Starting at the half-angle means an object exactly on the cone edge passes
			// _CheckCone but cannot win, and the strict comparison keeps the earlier object on
			// ties.
			float minAngle = m_InteractionAngle;
			near = null;
			for (int i = 0; i < objects.Count; ++i)
			{
				Properties currentProps = objects[i];
				Transform currentInteractiveTransform = objects[i].transform; 
				// The interaction point, when set, is used for distance and both cones, while
				// visibility is tested against the object's own collider.
				Transform currentToCheckTransform = currentProps.m_InteractionPoint != null 
													? currentProps.m_InteractionPoint
													: currentInteractiveTransform;

				Vector3 dist;
				if (_CheckDistance(currentToCheckTransform, currentProps.m_InteractionRadius, m_Player, out dist))
				{
					float angle = 0.0f;			
					if (_CheckCone(dist, m_Player, out angle))
					{
						// The object's cone angle is halved, so 120 accepts a player within 60
						// degrees of the object's forward.
						if (currentProps.m_InteractionAngle >= 360.0f || _CheckInterCone(dist, currentToCheckTransform, currentProps.m_InteractionAngle * 0.5f))
						{
							if (_CheckVisible(dist, currentInteractiveTransform, m_Player, currentProps.m_CheckIfChild) && angle < minAngle)
							{
								near = objects[i].gameObject;
								minAngle = angle;
							}
						}
					}
				}
			}
		}

		private bool _CheckDistance(Transform interTransform, float interDist, Transform player, out Vector3 dist)
		{
			// The object's radius extends the reach: 3 plus a radius of 0.5 gives 3.5, compared as
			// 12.25 against the squared offset.
			dist = interTransform.position - player.position;
			float squareInteractionDistance =   (m_InteractionDistance + interDist) 
											  * (m_InteractionDistance + interDist);
			
			return dist.sqrMagnitude <= squareInteractionDistance;
		}

		private bool _CheckCone(Vector3 dist, Transform player, out float angle)
		{
			
			// Close objects inside the squared minimum are measured on the horizontal plane, so a
			// height difference alone cannot push them out of the cone.
			if (dist.sqrMagnitude > m_ConeMinimunDistance)
			{
				angle = Vector3.Angle(dist, player.forward);
			}
			else
			{
				Vector3 dist2DOfPlayer = new Vector3(dist.x, 0, dist.z);
				angle = Vector3.Angle(dist2DOfPlayer, player.forward);
			}
					
			return angle <= m_InteractionAngle;
		}

		private bool _CheckInterCone(Vector3 dist, Transform interTransform, float interAngle)
		{
			// Reversed so the vector points from the object toward the player.
			dist *= -1;
			float angle = 0.0f;
			if (dist.sqrMagnitude > m_ConeMinimunDistance)
			{
				angle = Vector3.Angle(interTransform.forward, dist);
			}
			else
			{
				Vector3 dist2DOfPlayer = new Vector3(dist.x, 0, dist.z);
				angle = Vector3.Angle(interTransform.forward, dist2DOfPlayer);
			}
			
			return angle <= interAngle;
		}

		private bool _CheckVisible(Vector3 dist, Transform interTransform, Transform player, bool checkIfChild)
		{

			bool result = false;
			RaycastHit r;

			// The ray runs from the player along the offset for its full length on
			// m_VisibilityLayers. It passes only when the first collider hit is the object or,
			// with checkIfChild, one of its descendants.
			if (Physics.Raycast(player.position, dist, out r, dist.magnitude, m_VisibilityLayers))
			{
				if (interTransform.gameObject == r.collider.gameObject ||
				    (checkIfChild && _CheckIfChild(r.collider.gameObject, interTransform.gameObject)))
				{
					result = true;
				}
			}

			return result;
		}

		private bool _CheckIfChild(GameObject go2Check, GameObject parent)
		{
			bool found = false;

			// Breadth-first walk of the hierarchy below parent, parent included, stopping as soon
			// as go2Check is met.
			Queue<GameObject> childQ = new Queue<GameObject>();
			childQ.Enqueue(parent);
			while(!found && childQ.Count > 0)
			{
				GameObject go = childQ.Dequeue();
				
				if (go2Check == go) { found = true; }
				else
				{
					int childCount = go.transform.childCount;
					for (int c = 0; c < childCount && !found; ++c)
					{
						childQ.Enqueue(go.transform.GetChild(c).gameObject);
					}
				}
			}

			return found;
		}
	}
}
