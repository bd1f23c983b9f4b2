/*
 * Moves a CharacterController along a list of transforms at m_Speed each physics step, facing the
 * next point and advancing the index once within the squared threshold. At the end of the path the
 * PatrolMode decides what happens: ONE_WAY disables the component and plays the idle clip,
 * PING_PONG reverses direction, and LOOP restarts at the first point. Every completed pass sends
 * OnPatrolPathComplete to the object's scripts. An Animation component, set or found on the
 * object, plays the walk clip at Start.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Push.AI
{
	[RequireComponent(typeof(CharacterController))]
	public class PatrolPath : MonoBehaviour 
	{
		public enum PatrolMode
		{
			ONE_WAY = 0,
			PING_PONG,
			LOOP
		};

		/// <summary>
		/// Compared with a squared distance, so 1.0 means within one unit and 4.0 within two.
		/// </summary>
		public float m_SqrDeltaDist = 1.0f;
		public List<Transform> m_PathPoints = new List<Transform>();
		public PatrolMode m_PatrolMode = PatrolMode.ONE_WAY;
		public UnityEngine.Animation m_AnimationComponent = null;
		public string m_WalkAnim;
		public string m_IdleAnim;

		//Private············································
		private Vector3 m_Direction;
		public float m_Speed;
		private int m_NextPointIndex = 0;
		private bool m_GoingFordward = true;

		private CharacterController m_CharacterController;
		//*******************************************************

		private void Start() 
		{
			m_CharacterController = GetComponent<CharacterController>();
			if (m_AnimationComponent == null)
			{
				m_AnimationComponent = GetComponent<UnityEngine.Animation>();
			}

			if (m_AnimationComponent == null)
			{
				Debug.LogWarning("No animation component found or set in PatrolPath [" + name + "]");
			}
			else
			{
				m_AnimationComponent.Play(m_WalkAnim);
			}

			// Needs at least one path point, because the first target is index 0 and an empty list
			// throws here.
			_CalculateDirection();
		}
		//***********************************************************
		private void FixedUpdate ()
		{
			//Update direction if needed, do movement and make rotation
			m_CharacterController.SimpleMove(m_Direction * m_Speed);

			if ((m_PathPoints[m_NextPointIndex].position - transform.position).sqrMagnitude <= m_SqrDeltaDist)
			{
				_NextPoint ();
			}
		}

		void OnDrawGizmosSelected()
		{
			if (m_PathPoints.Count > 0) 
			{		
				// Red marks a segment that Physics.Linecast finds blocked by a collider, green a
				// clear one.
				Gizmos.color =  Physics.Linecast(transform.position, m_PathPoints[0].position) ? Color.red : Color.green;
				Gizmos.DrawLine(transform.position, m_PathPoints[0].position);
				for (int i = 0; i < m_PathPoints.Count-1; ++i)
				{
					Gizmos.color =  Physics.Linecast(m_PathPoints[i].position, m_PathPoints[i+1].position) ? Color.red : Color.green;
					Gizmos.DrawLine(m_PathPoints[i].position, m_PathPoints[i+1].position);
				}
			}
		}
		//***********************************************************
		private void _NextPoint()
		{
			bool complete = false;
			// Only a ping-pong walking backwards ends at index 0; every other case ends at the
			// last index.
			if (m_PatrolMode == PatrolMode.PING_PONG && !m_GoingFordward)
			{
				if (m_NextPointIndex == 0)
				{
					complete = true;
				}
			}
			else if (m_NextPointIndex == m_PathPoints.Count - 1)
			{
				complete = true;
			}

			if (complete)
			{
				//Notify that we have complete the path
				SendMessage("OnPatrolPathComplete", SendMessageOptions.DontRequireReceiver);

				switch(m_PatrolMode)
				{
				case PatrolMode.ONE_WAY:
					enabled = false;
					if (m_AnimationComponent != null)
						m_AnimationComponent.Play(m_IdleAnim);
					break;
				case PatrolMode.PING_PONG:
					m_GoingFordward = !m_GoingFordward;
					// The reversal steps off the end point at once: with three points, reaching
					// index 2 going forward sets the next target to 1, and reaching 0 going
					// backward sets it to 1.
					m_NextPointIndex = m_GoingFordward ? m_NextPointIndex + 1 : m_NextPointIndex - 1;

					break;
				case PatrolMode.LOOP:
					m_NextPointIndex = 0;
					break;
				}
			}
			else
			{
				if (m_PatrolMode == PatrolMode.PING_PONG && !m_GoingFordward)
				{
					--m_NextPointIndex;
				}
				else
				{
					++m_NextPointIndex;
				}
			}

			if (enabled) //If mode == ONE_WAY we are not going to move enemy, so we don't need to update the direction
			{
				_CalculateDirection();
			}
		}
		//***********************************************************
		private void _CalculateDirection ()
		{
			m_Direction = m_PathPoints[m_NextPointIndex].position - transform.position;
			
			// Normalizing keeps the movement at m_Speed however far away the next point is.
			m_Direction.Normalize();
			
			transform.forward = m_Direction;
		}
		//***********************************************************
	}
}
