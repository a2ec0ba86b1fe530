/*
 * Gathers inspector-assigned references to a level end segment's transforms, wall, final jump and
 * player triggers, so other components can reach them through one object.
 */
using UnityEngine;

namespace CoinRush.Components
{
	public class LevelEndSegment : MonoBehaviour
	{
		public Transform End;

		public Transform LandingTarget;

		public Transform EndTunnelEntryCamStart;

		public GameObject Wall;
		
		public FinalJump FinalJump;

		public PlayerTrigger CameraEnterTrigger;

		public PlayerTrigger CameraTunnelTrigger;

		public PlayerTrigger SpeedRestoreTrigger;

		public PlayerTrigger RegisterTrigger;

		public EndTunnelTrigger EndTunnel;
	}
}
