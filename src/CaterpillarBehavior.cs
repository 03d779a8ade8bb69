/*
 * Owns a caterpillar's head and tail, stores its respawn point, and runs a hold-to-respawn button
 * and the respawn sequence. Start records each descendant's local position so that DoRespawn can
 * rebuild the shape after popping every part. It then hands itself to both ends so save points
 * reach SaveLastPosition. isDying gates Update and Respawn, so only one sequence runs at a time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class CaterpillarBehavior : MonoBehaviour
{
	public BodyGrabBehavior caterHead;
	public BodyGrabBehavior caterTail;

	public ParticleSystem smokePuff;
	public Vector3 lastSpawnPoint;

	public ParticleSystem confettiPuff;

	Dictionary<Transform, Vector3> originalPositions;

	bool isDying;

	void Start()
	{
		originalPositions = new Dictionary<Transform, Vector3>();

		this.SaveLastPosition(transform.position);

		foreach (Transform trans in gameObject.GetComponentsInChildren<Transform>(true))
		{
			if (trans != transform)
			{
				originalPositions.Add(trans, trans.localPosition);
			}
		}

		this.caterHead.Setup(this);
		this.caterTail.Setup(this);
	}

	float deathTime;
	float deathTimeMax = 2f;

	KeyCode GetSuicideButton()
	{
		// Players 0 and 1 share the first pad, and players 2 and 3 the second.
		if (caterHead.playerNumber < 2)
		{
			return KeyCode.Joystick1Button19;
		}
		return KeyCode.Joystick2Button19;
	}

	void Update()
	{
		if (!isDying)
		{
			if (Input.GetKey(GetSuicideButton()))
			{
				deathTime += Time.deltaTime;

				// Shake strength ramps from 0 to 2 over the two-second hold; releasing the button
				// restarts the count.
				float len = ((deathTime / deathTimeMax) * 2f);
				this.caterHead.rigidbody.AddForce(new Vector2(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)) * len, ForceMode2D.Impulse);
				this.caterTail.rigidbody.AddForce(new Vector2(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)) * len, ForceMode2D.Impulse);
			}
			else if (deathTime > 0)
			{
				deathTime = 0f;
			}

			if (deathTime >= deathTimeMax)
			{
				Respawn();
				deathTime = 0f;
			}
		}
	}

	public void Respawn()
	{
		if (!isDying)
		{
			StartCoroutine(DoRespawn());
		}
	}

	IEnumerator DoRespawn()
	{
		// Making the bodies kinematic stops physics from moving parts while they pop and are put
		// back.
		this.isDying = true;

		// DO THE DESPAWN
		var originalSprites = gameObject.GetComponentsInChildren<SpriteRenderer>(true);
		var originalRigidbodies = gameObject.GetComponentsInChildren<Rigidbody2D>(true);

		// All of the transforms of the cat
		var allTransforms = new List<Transform>();
		allTransforms.Add(caterHead.transform);
		allTransforms.Add(caterTail.transform);

		var segments = gameObject.GetComponentsInChildren<SegmentBehavior>(true);
		foreach (var segment in segments)
		{
			allTransforms.Add(segment.transform);
		}

		foreach (var rigid in originalRigidbodies)
		{
			rigid.isKinematic = true;
		}

		SoundManager.instance.PlayYay();

		var goConfig = new GoTweenConfig();
		goConfig.shake(Vector2.one * 0.2f, GoShakeType.Position);

		var count = allTransforms.Count;

		while (allTransforms.Count > 0)
		{
			var timeToDestroyTransform = 0.2f;
			// Parts pop one at a time in random order, 0.1 seconds apart, each one shaken as its
			// sprites hide.
			var poppedPart = allTransforms.PopRandom();
			Go.to(poppedPart, timeToDestroyTransform, goConfig);

			yield return new WaitForSeconds(timeToDestroyTransform / 2f);


			// SHOW A PUFF WHERE WE JUST JUST VANISHED
			for (int i = 0; i < originalSprites.Length; ++i)
			{
				// Sprites sit one or two levels under a part's transform, so both the parent and
				// the grandparent are checked.
				if (originalSprites[i].transform.parent == poppedPart || originalSprites[i].transform.parent.parent == poppedPart)
				{
					originalSprites[i].enabled = false;
				}
			}

			smokePuff.transform.position = poppedPart.position;
			smokePuff.Emit(25);
			// Passes 1 for the first part, 2 for the next, and so on.
			SoundManager.instance.PlayPop(count - allTransforms.Count);
		}

		// WAIT A SEC BEFORE RESPAWNING THE CATS
		yield return new WaitForSeconds(1.0f);

		// The root moves to the last save point and every child returns to its recorded local
		// position, restoring the starting pose there.
		transform.position = lastSpawnPoint;
		foreach (var transform in originalPositions.Keys)
		{
			transform.localPosition = originalPositions[transform];
		}

		foreach (var sprite in originalSprites)
		{
			sprite.enabled = true;
		}

		foreach (var rigid in originalRigidbodies)
		{
			// Bodies whose names contain "Anchor" stay kinematic.
			if (!rigid.transform.name.Contains("Anchor"))
			{
				rigid.isKinematic = false;
			}
		}

		confettiPuff.Emit(30);
		confettiPuff.Play();

		SoundManager.instance.PlayPartyBlower();

		this.isDying = false;
	}

	public void SaveLastPosition(Vector3 point)
	{
		lastSpawnPoint = point;
	}
}
