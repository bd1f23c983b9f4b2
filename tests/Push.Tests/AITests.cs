/*
 * Checks the AI behaviours in a built Push scene: a follower that trails the player, and guards
 * that walk a three-point path in each patrol mode, with PatrolRecorder counting the completion
 * messages. Positions are compared rounded to whole units.
 */
using Push.AI;
using Push.App;
using UnityEngine;
using Xunit;

namespace Push.Tests
{
	public class PatrolRecorder : MonoBehaviour
	{
		public int m_Completed;
		void OnPatrolPathComplete() { m_Completed++; }
	}

	public class AITests
	{
		[Fact]
		public void AFollowerStopsNearThePlayerAndFollowsAgainWhenItMoves()
		{
			EngineLoop.Reset();
			GameObject player = new GameObject("Player");
			player.tag = "Player";
			player.transform.position = new Vector3(10f, 0f, 0f);
			PushScene.Build();
			GameObject follower = new GameObject("Dog", typeof(FollowPlayer));
			EngineLoop.Run(150);
			// The follower stops two units short of the player, at 8 for 10 and at 28 for 30.
			Assert.Equal(8f, follower.transform.position.x, 0);

			player.transform.position = new Vector3(30f, 0f, 0f);
			EngineLoop.Run(300);
			Assert.Equal(28f, follower.transform.position.x, 0);
		}

		static PatrolRecorder NewPatrol(PatrolPath.PatrolMode mode, float z, bool animated = true)
		{
			GameObject guard = new GameObject("Guard" + mode);
			// Kept inactive so PatrolPath only wakes up once its mode, speed, animation names and
			// points at x 5, 10 and 15 are set.
			guard.SetActive(false);
			guard.transform.position = new Vector3(0f, 0f, z);
			PatrolPath patrol = guard.AddComponent<PatrolPath>();
			if (animated)
				guard.AddComponent<UnityEngine.Animation>();
			patrol.m_PatrolMode = mode;
			patrol.m_Speed = 5f;
			patrol.m_WalkAnim = "walk";
			patrol.m_IdleAnim = "idle";
			for (int i = 1; i <= 3; i++)
			{
				patrol.m_PathPoints.Add(new GameObject("Point" + i).transform);
				patrol.m_PathPoints[i - 1].position = new Vector3(5f * i, 0f, z);
			}
			guard.SetActive(true);
			return guard.AddComponent<PatrolRecorder>();
		}

		[Fact]
		public void PatrolsWalkTheirPathOnceThereAndBackOrInALoop()
		{
			EngineLoop.Reset();
			PushScene.Build();
			PatrolRecorder oneWay = NewPatrol(PatrolPath.PatrolMode.ONE_WAY, 0f);
			PatrolRecorder pingPong = NewPatrol(PatrolPath.PatrolMode.PING_PONG, 10f);
			PatrolRecorder loop = NewPatrol(PatrolPath.PatrolMode.LOOP, 20f);
			EngineLoop.Run(2);
			Assert.True(oneWay.GetComponent<UnityEngine.Animation>().IsPlaying("walk"));
			// After 162 steps each patrol has finished one round and the one-way guard is disabled
			// and idle near x 14; the ping-pong needs 100 more steps for its second, the loop 150.
			EngineLoop.Run(160);

			Assert.Equal(1, oneWay.m_Completed);
			Assert.False(oneWay.GetComponent<PatrolPath>().enabled);
			Assert.True(oneWay.GetComponent<UnityEngine.Animation>().IsPlaying("idle"));
			Assert.Equal(14f, oneWay.transform.position.x, 0);
			Assert.Equal(1, pingPong.m_Completed);
			Assert.Equal(1, loop.m_Completed);

			EngineLoop.Run(100);
			Assert.Equal(2, pingPong.m_Completed);
			Assert.Equal(1, loop.m_Completed);
			EngineLoop.Run(50);
			Assert.Equal(2, loop.m_Completed);
			Assert.Equal(14f, oneWay.transform.position.x, 0);
		}

		[Fact]
		public void APatrolWithoutAnAnimationJustStopsAtItsEnd()
		{
			EngineLoop.Reset();
			PushScene.Build();
			PatrolRecorder guard = NewPatrol(PatrolPath.PatrolMode.ONE_WAY, 0f, false);
			// Without an Animation the patrol still completes and disables itself, and the
			// captured log holds no exception.
			System.Collections.Generic.List<string> log = TestLog.Log(() => EngineLoop.Run(160));

			Assert.Equal(1, guard.m_Completed);
			Assert.False(guard.GetComponent<PatrolPath>().enabled);
			Assert.DoesNotContain(log, line => line.StartsWith("Exception"));
		}
	}
}
