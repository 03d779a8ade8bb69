/*
 * Plays the level through Level.Play lines, then checks the result on its objects: grabbing, stick
 * pushes, sprites, segments, the save point, bursting and respawning, the win, the camera and the
 * sound pool, then the branches that refuse and the list helpers' edge rules. Each test starts
 * from Play, which builds a new Level, and its constructor empties the static scene, pads and
 * clock, so no test sees another's objects. A frame is 1/60 s, so frame counts below are times: 30
 * frames are 0.5 s, and 121 are just over 2 s.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine's scene is static, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job through the level that the start builds, played by pad input, then the
/// branches that refuse.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Fails with the line as its message when Level.Play refuses it, so no test goes on from input
	/// that did nothing.
	/// </summary>
	static Level Play(params string[] lines)
	{
		var level = new Level();
		foreach (var line in lines)
		{
			Assert.True(level.Play(line), line);
		}
		return level;
	}

	[Fact]
	public void StickPushesAnEndTwiceAsHardWhileTheOtherHolds()
	{
		// The tail starts at x = -0.6, so adding 0.6 gives how far ten frames of LeftX pushed it;
		// in the second run the head's trigger is held from the first frame.
		var alone = Play("1", "10 LeftX=1").caterpillars[0].caterTail.transform.position.x + 0.6f;
		var swinging = Play("1 RightTrigger=1", "10 LeftX=1").caterpillars[0].caterTail.transform.position.x + 0.6f;

		Assert.True(alone > 0.1f);
		Assert.InRange(swinging / alone, 1.99f, 2.01f);
	}

	[Fact]
	public void GrabHoldsAnEndAtTheWallOrCrateAndReleaseUndoesIt()
	{
		// Half trigger is enough here: the head at x 0.6 is 0.65 from the wall at 1.25, which
		// equals the radii 0.5 + 0.15.
		var level = Play("1 RightTrigger=0.5", "30");
		var head = level.caterpillars[0].caterHead;
		var tail = level.caterpillars[0].caterTail;

		Assert.True(head.IsGrabbing);
		// One frame's fall from rest is 9.81 × (1/60)² ≈ 0.0027, inside this range, while the free
		// tail goes on falling.
		Assert.InRange(head.transform.position.y, -0.01f, 0f);
		Assert.True(tail.transform.position.y < -0.2f);
		Assert.Same(head.friendlyAnchor, head.grabJoint.connectedBody);
		Assert.Equal(0.25f, tail.rigidbody.gravityScale);
		Assert.Equal(1f, head.chargeSprite.color.a);
		Assert.Same(head.overSlotOn, head.overSlot.sprite);
		Assert.True(head.sweat.isPlaying);

		level.Play("30 RightTrigger=0");
		Assert.False(head.IsGrabbing);
		Assert.True(head.transform.position.y < -0.2f);
		Assert.False(head.grabJoint.enabled);
		Assert.Equal(1f, tail.rigidbody.gravityScale);
		Assert.Equal(0f, head.chargeSprite.color.a);
		Assert.Same(head.overSlotOff, head.overSlot.sprite);
		Assert.False(head.sweat.isPlaying);

		// The 2 suffix drives pad 2: its head at 5.1 is 0.45 from the crate at 5.55, exactly the
		// radii 0.3 + 0.15.
		level = Play("1 RightTrigger2=1");
		head = level.caterpillars[1].caterHead;
		level.crate.transform.position += new Vector3(1f, 1f, 0f);
		level.Play("1");
		Assert.Same(level.crate.GetComponent<Rigidbody2D>(), head.grabJoint.connectedBody);
		// Moving the crate by (1, 1) carries the held head with it at the same 0.45 offset: 6.55 −
		// 0.45 = 6.1, and y becomes 1.
		Assert.Equal(6.1f, head.transform.position.x, 2);
		Assert.Equal(1f, head.transform.position.y, 2);
	}

	[Fact]
	public void EachPlayerLoadsTheSpritesOfItsNumber()
	{
		var level = Play("1");
		for (int player = 0; player < 4; ++player)
		{
			var caterpillar = level.caterpillars[player / 2];
			var end = player % 2 == 0 ? caterpillar.caterHead : caterpillar.caterTail;
			// Players 0 to 3 give cat_head_01 to cat_head_04, with heads on even numbers and tails
			// on odd; segments go by pad, so 01 for pad 1 and 02 for pad 2.
			Assert.Equal("cat_head_0" + (player + 1), end.mainSprite.sprite.name);
			Assert.Equal(end.mainSprite.sprite.name, end.chargeSprite.sprite.name);
			Assert.Matches(player % 2 == 0 ? "^cat_eyes_0[1-6]_idle$" : "^cat_clench_0[1-4]_off$", end.overSlot.sprite.name);
			Assert.Equal(end.overSlot.sprite.name.Replace("_idle", "_blink").Replace("_off", "_on"), end.overSlotOn.name);
			foreach (var segment in caterpillar.gameObject.GetComponentsInChildren<SegmentBehavior>(true))
			{
				Assert.Equal("cat_body_0" + (player / 2 + 1) + "_main", segment.circle.sprite.name);
				Assert.Equal("cat_body_0" + (player / 2 + 1) + "_joint", segment.joint.sprite.name);
			}
		}
	}

	[Fact]
	public void SegmentsFloatWhileFreeStopWhileHeldAndTurnToTheirTarget()
	{
		var level = Play("1 RightTrigger=1");
		var segments = level.caterpillars[0].gameObject.GetComponentsInChildren<SegmentBehavior>(true);
		// Segments have no gravity while the head holds, and 0.2 once it lets go.
		Assert.All(segments, x => Assert.Equal(0f, x.rigidbody.gravityScale));

		level.Play("30 RightTrigger=0");
		Assert.All(segments, x => Assert.Equal(0.2f, x.rigidbody.gravityScale));
		// The head, the first one's target, falls faster than the segments.
		Assert.True(segments[0].circle.transform.right.y < -0.1f);
		foreach (var segment in segments)
		{
			var toTarget = ((Vector2)(segment.target.position - segment.circle.transform.position)).normalized;
			Assert.Equal(toTarget.x, segment.circle.transform.right.x, 3);
			Assert.Equal(toTarget.y, segment.circle.transform.right.y, 3);
		}
	}

	[Fact]
	public void SavePointMovesTheRespawnPoint()
	{
		// Half a second of LeftY must bring the tail from (-0.6, 0) to within 0.3 + 0.15 = 0.45 of
		// the save point at (-0.6, 1).
		var level = Play("30 LeftY=-1");

		Assert.Equal(level.savePoint.transform.position, level.caterpillars[0].lastSpawnPoint);
	}

	[Fact]
	public void HoldingButton19BurstsAndRebuildsAtTheRespawnPoint()
	{
		var level = Play("1");
		var caterpillar = level.caterpillars[0];
		var sprites = caterpillar.gameObject.GetComponentsInChildren<SpriteRenderer>(true);
		caterpillar.SaveLastPosition(new Vector3(-3f, 2f, 0f));

		// 121 frames of holding pass two seconds; the next 0.6 s come before the rebuild, and the
		// 1 s after that reaches it.
		level.Play("121 Joystick1Button19=1");
		level.Play("36 Joystick1Button19=0");
		Assert.All(sprites, x => Assert.False(x.enabled));
		Assert.True(caterpillar.caterHead.rigidbody.isKinematic);

		level.Play("60");
		Assert.All(sprites, x => Assert.True(x.enabled));
		Assert.Equal(new Vector3(-3f, 2f, 0f), caterpillar.transform.position);
		// Rebuilt around the saved point (-3, 2): the head at -3 + 0.6, the tail at -3 − 0.6, and
		// the tail has fallen less than 0.1 since.
		Assert.Equal(-2.4f, caterpillar.caterHead.transform.position.x, 2);
		Assert.Equal(-3.6f, caterpillar.caterTail.transform.position.x, 2);
		Assert.InRange(caterpillar.caterTail.transform.position.y, 1.9f, 2f);
		Assert.False(caterpillar.caterHead.rigidbody.isKinematic);
		Assert.True(caterpillar.caterHead.friendlyAnchor.isKinematic);
	}

	[Fact]
	public void TouchingTheCookieWinsAndTheCameraHolds()
	{
		// The head holds the wall while LeftY drives the tail up to the cookie at (-0.6, 2.5);
		// after the win the camera has to stay put, even though input goes on.
		var level = Play("1 RightTrigger=1", "25 LeftY=-1");
		var held = level.camera.transform.position;
		var sources = SoundManager.instance.gameObject.GetComponentsInChildren<AudioSource>(true);

		Assert.True(WinScreen.instance.isPlaying);
		Assert.DoesNotContain(sources, x => x.isPlaying && x.clip == SoundManager.instance.theme);
		Assert.Contains(sources, x => x.isPlaying && x.clip == SoundManager.instance.gameEnd);
		level.Play("30 LeftY=0 RightTrigger=0");
		Assert.Equal(held, level.camera.transform.position);
	}

	[Fact]
	public void CameraFollowsAndZoomsBetweenTheCaterpillars()
	{
		var level = Play("30");
		// The camera sits midway between the roots at 0 and 4.5 and zooms out past size 2 as the
		// ends fall; once both caterpillars are together it centres on 0 and goes back to 2.
		Assert.Equal(2.25f, level.camera.transform.position.x, 2);
		Assert.True(level.camera.transform.position.y < -0.5f);
		Assert.True(level.camera.orthographicSize > 2.2f);

		level.caterpillars[1].transform.position = level.caterpillars[0].transform.position;
		level.Play("60");
		Assert.Equal(0f, level.camera.transform.position.x, 2);
		Assert.InRange(level.camera.orthographicSize, 2f, 2.01f);
	}

	[Fact]
	public void SoundManagerPlaysOnItsPool()
	{
		Play("1");
		var sound = SoundManager.instance;

		sound.PlayGrunt();
		sound.PlayYay();
		sound.PlayPop(6);
		var sources = sound.gameObject.GetComponentsInChildren<AudioSource>(true);
		Assert.Equal(4, sources.Length);
		Assert.Contains(sources, x => x.isPlaying && x.clip == sound.pops[0]);

		sound.PlayPartyBlower();
		Assert.Equal(5, sound.gameObject.GetComponentsInChildren<AudioSource>(true).Length);

		// A one-second frame outlasts the short clips, because a source plays only for its clip's
		// length, so the four later plays are expected to fit into the five sources already there.
		Engine.Frame(1f);
		sound.PlayFalling();
		sound.PlayApplause();
		sound.PlayEnding();
		sound.PlayMenuTheme();
		Assert.Equal(5, sound.gameObject.GetComponentsInChildren<AudioSource>(true).Length);
	}

	[Fact]
	public void SafeLinqKeepsItsEdgeRules()
	{
		var empty = new List<int>();
		int[] numbers = { 3, 1, 2, 1 };

		Assert.Equal(3, numbers.Max(x => x));
		// On an empty list Max gives int.MinValue and Min gives int.MaxValue, with no throw;
		// Skip(-1) keeps everything, Any(null) only asks whether anything is there, and Except(1)
		// drops every 1.
		Assert.Equal(int.MinValue, empty.Max(x => x));
		Assert.Equal(1, numbers.Min(x => x));
		Assert.Equal(int.MaxValue, empty.Min(x => x));
		Assert.Equal(new[] { 3, 1 }, numbers.Take(2));
		Assert.Empty(numbers.Take(0));
		Assert.Equal(new[] { 2, 1 }, numbers.Skip(2));
		Assert.Equal(numbers, numbers.Skip(-1));
		Assert.True(numbers.Any(null));
		Assert.False(empty.Any(null));
		Assert.False(numbers.Any(x => x > 3));
		Assert.Equal(new[] { 3, 2 }, numbers.Except(1));
		Assert.Equal(new[] { 3 }, numbers.Except(new[] { 1, 2 }));
		Assert.True(numbers.Contains(2));
		Assert.Equal(2, numbers.Count(x => x == 1));
		// 3 + 1 + 2 + 1 = 7; Where keeps 3 and 2, which double to 6 and 4; Take(2) keeps 3 and 1,
		// and each is doubled in place.
		Assert.Equal(7, numbers.Sum(x => x));
		Assert.Equal(2, numbers.FirstOrDefault(x => x > 1 && x < 3));
		Assert.Equal(0, empty.FirstOrDefault());
		Assert.Equal(new[] { 6, 4 }, numbers.Where(x => x > 1).Select(x => x * 2).ToList());
		Assert.Equal(new[] { 3, 3, 1, 1 }, numbers.Take(2).SelectMany(x => new[] { x, x }));
	}

	[Fact]
	public void NoGrabWithoutAFullTriggerBesideSomethingToGrab()
	{
		// The tail at -0.6 touches its own last segment at -0.3, because 0.3 equals the radii 0.15
		// + 0.15.
		var level = Play("2 RightTrigger=0.4 LeftTrigger=1");
		var head = level.caterpillars[0].caterHead;
		var tail = level.caterpillars[0].caterTail;

		// Under 0.5 beside the wall; full beside only its own segment, which is tagged.
		Assert.False(head.IsGrabbing);
		Assert.False(tail.IsGrabbing);

		// Nothing to grab: the save point is not tagged.
		tail.transform.position = level.savePoint.transform.position;
		level.Play("1");
		Assert.False(tail.IsGrabbing);

		// The crate wins over the wall.
		level.crate.transform.position = head.transform.position + new Vector3(0f, 0.3f, 0f);
		// The crate, set 0.3 above the head, and the wall are both in reach here.
		level.Play("1 RightTrigger=1");
		Assert.Same(level.crate.GetComponent<Rigidbody2D>(), head.grabJoint.connectedBody);
	}

	[Fact]
	public void NoBurstUnlessHeldTwoSecondsInOneGoNorDuringARespawn()
	{
		// Two holds of 1.5 s each, split by a one-frame release, and neither reaches two seconds.
		var level = Play("90 Joystick1Button19=1", "1 Joystick1Button19=0", "90 Joystick1Button19=1");
		var caterpillar = level.caterpillars[0];
		Assert.False(caterpillar.caterHead.rigidbody.isKinematic);

		caterpillar.Respawn();
		// 18 frames between the two respawns and 108 after: 2.1 s after the first in all.
		level.Play("18 Joystick1Button19=0");
		caterpillar.Respawn();
		level.Play("108");
		// Rebuilt once, at 1.5 s, and falling since: a second respawn would have pulled it back.
		Assert.False(caterpillar.caterHead.rigidbody.isKinematic);
		Assert.True(caterpillar.caterHead.transform.position.y < caterpillar.lastSpawnPoint.y - 1f);
	}

	[Fact]
	public void CookieAndSavePointIgnoreWhatIsNotAnEnd()
	{
		var level = Play("1");
		var segment = level.caterpillars[0].gameObject.GetComponentsInChildren<SegmentBehavior>(true)[0];

		segment.transform.position = level.cookie.transform.position;
		level.Play("1");
		segment.transform.position = level.savePoint.transform.position;
		level.Play("1");

		Assert.False(WinScreen.instance.isPlaying);
		// The respawn point stays at the first root's start, the origin, because a segment is not
		// an end.
		Assert.Equal(new Vector3(0f, 0f, 0f), level.caterpillars[0].lastSpawnPoint);
	}
}
