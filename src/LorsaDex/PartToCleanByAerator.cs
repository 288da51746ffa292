/*
 * A debris piece that registers with the cleaning manager on Start and, while cleaning is in
 * progress, loses life in proportion to its rigidbody's speed. Once it has moved, it loses extra
 * life while its collider no longer touches the shared bounds collider. Its sprite fades as life
 * drops below disapearStartLife. At zero life it deactivates itself and reports to the manager.
 */
using LorsaDex;
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/PartToCleanByAerator")]
	public class PartToCleanByAerator : MonoBehaviour
	{
		float life;
		Rigidbody2D body;
		Collider2D  colliderComponent;
		SpriteRenderer spriteRenderer;
		bool blownedAtLeastOnce;
		bool dead = false;

		float startLife;

		public float debug_currentSpeed;

		/// <summary>
		/// CleanPercent is 0 at full life and 1 at zero life.
		/// </summary>
		public float CleanPercent => Mathf.InverseLerp(startLife,0,life);
		float Life
		{
			get
			{
				return life;
			}
			set
			{
				// The setter reacts only to an actual change, so frames with nothing erased
				// neither refresh opacity nor re-check for death.
				if (life != value)
				{
					life = value;
					OnLifeChange();
					if (life <= 0)
					{
						// Deactivating the object stops its Update, and the dead flag also guards
						// it, so OnCleaned is reached once per part.
						dead = true;
						gameObject.SetActive(false);
						PartToCleanByAeratorManager.Instance.OnCleaned(this);
					}
				}
			}
		}

		void Start()
		{
			PartToCleanByAeratorManager.Instance.Register(this);
			body = GetComponent<Rigidbody2D>();
			spriteRenderer = GetComponent<SpriteRenderer>();
			colliderComponent = GetComponent<Collider2D>();
			var parameters = PartToCleanByAeratorManager.Instance.partParameters;
			// Starting life comes from the manager's shared parameters, so every part begins with
			// the same value.
			life = parameters.startLife;
			startLife = life;
		}
		void Update()
		{
			if (!PartToCleanByAeratorManager.Instance.CleaningInProgress)
			{
				return;
			}
			if (dead)
			{
				return;
			}

			var parameters = PartToCleanByAeratorManager.Instance.partParameters;

			var speed = body.velocity.magnitude;
			debug_currentSpeed = speed;
			var erasedLife = 0f;
			if (speed > 0.0f)
			{
				// Speed is normalised against speedMax and clamped to 1. With speedMax 5, a speed
				// of 2.5 gives 0.5, which with eraseStrength 2.5 erases 1.25 life per second.
				var relativeSpeed = Mathf.InverseLerp(0.0f, parameters.speedMax, speed);
				erasedLife = Time.deltaTime * relativeSpeed * parameters.eraseStrength;
				blownedAtLeastOnce = true;
			}
			// Requiring a first movement keeps parts that start outside the bounds from wearing
			// away before the aerator has touched them.
			if (blownedAtLeastOnce && !colliderComponent.IsTouching(parameters.boundsCollider) )
			{
				erasedLife += Time.deltaTime * parameters.outOfBoundsAdditionalEraseStrength;
			} 
			Life = life - erasedLife;
			
		}
		void OnLifeChange()
		{
			var parameters = PartToCleanByAeratorManager.Instance.partParameters;
			// Alpha stays 1 above disapearStartLife and falls linearly to 0. With the default 5, a
			// life of 2.5 gives alpha 0.5.
			var opacity = Mathf.InverseLerp(0,parameters.disapearStartLife,life);
			var color = spriteRenderer.color;
			color.a = opacity;
			spriteRenderer.color = color;
		}
	}
}
