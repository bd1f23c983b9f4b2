/*
 * Steers the NavMeshAgent toward the player fetched from App.GameApplication at Start. It halts
 * the agent once inside m_StopDistance and resumes pursuit when the player moves beyond it.
 */
using UnityEngine;

namespace Push.AI
{
	[RequireComponent(typeof(NavMeshAgent))]
	public class FollowPlayer : MonoBehaviour 
	{
		public float m_StopDistance = 2.0f;
		
		//Internal·············································
		private Transform m_Objetive;
		private NavMeshAgent m_Agent;
		private Transform m_Transform;
		//**********************************************************
		private void Start() 
		{
			m_Transform = transform;
			m_Agent = GetComponent<NavMeshAgent>();
			m_Objetive = App.GameApplication.Player.transform;
		}
		//**********************************************************
		private void Update() 
		{
			m_Agent.destination = m_Objetive.position;

			float sqrDist = (m_Objetive.position - m_Transform.position).sqrMagnitude;
			// Squared distances avoid a square root: with m_StopDistance 2 the agent stops when
			// the squared distance is at most 4.
			if (sqrDist <= Mathf.Pow(m_StopDistance, 2))
			{
				m_Agent.Stop();
			}
			else
			{
				m_Agent.Resume();
				m_Agent.destination = m_Objetive.position;
			}
		}
		//**********************************************************
	}
}
