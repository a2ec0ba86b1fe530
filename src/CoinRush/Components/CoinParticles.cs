/*
 * Spawns a copy of the HitParticles object at the coin's position each time the sibling Coin
 * component reports an obstacle collision, while the template itself stays hidden.
 */
using CoinRush.Utilities;
using HyperCasual.Data;
using HyperCasual.Extensions;
using UnityEngine;

namespace CoinRush.Components
{
	public class CoinParticles : MonoBehaviour
	{
		public GameObject HitParticles;

		public void Awake()
		{
			HitParticles.SetActive( false );

			GetComponent<Coin>()
				.CollidedWithObstacle += HandleObstacleCollision;
		}

		private void HandleObstacleCollision( object sender, ValueArgs<GameObject> args )
		{
			GameObject particles = GameUtilities.InstantiateEntity
				.Perform( HitParticles )
				.SetActiveState( true );

			particles.transform.position = transform.position;
		}
	}
}
