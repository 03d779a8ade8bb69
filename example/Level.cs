using System;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// The level built in code, as a scene would hold it: two caterpillars, one per pad, a wall, a
/// crate, a save point, the cookie, the camera and the sound; then it plays pad input by frames.
/// </summary>
public class Level
{
	static readonly string[] axisNames = { "RightTrigger", "RightX", "RightY", "LeftTrigger", "LeftX", "LeftY" };

	public readonly CaterpillarBehavior[] caterpillars = new CaterpillarBehavior[2];
	public readonly GameObject wall;
	public readonly GameObject crate;
	public readonly GameObject savePoint;
	public readonly GameObject cookie;
	public readonly Camera camera;

	public Level()
	{
		Engine.Clear();
		caterpillars[0] = BuildCaterpillar(1, new Vector3(0f, 0f, 0f));
		caterpillars[1] = BuildCaterpillar(2, new Vector3(4.5f, 0f, 0f));

		// Within grabbing reach of pad 1's head, and the crate of pad 2's.
		wall = Part("Wall", null, new Vector3(1.25f, 0f, 0f), 0.5f);
		wall.tag = "GrabStatic";
		crate = Part("Crate", null, new Vector3(5.55f, 0f, 0f), 0.3f);
		crate.tag = "GrabDynamic";
		crate.AddComponent<Rigidbody2D>().gravityScale = 0f;

		// Above pad 1's tail: the save point on the way up, the cookie higher.
		savePoint = Part("SavePoint", null, new Vector3(-0.6f, 1f, 0f), 0.3f);
		savePoint.GetComponent<CircleCollider2D>().isTrigger = true;
		savePoint.AddComponent<SavePoint>();
		cookie = Part("Cookie", null, new Vector3(-0.6f, 2.5f, 0f), 0.3f);
		cookie.AddComponent<Cookie>();

		var view = Part("Camera", null, new Vector3(2.25f, 0f, 0f), 0f);
		camera = view.AddComponent<Camera>();
		camera.orthographicSize = 2f;
		var follow = view.AddComponent<CameraBehavior>();
		follow.headObject1 = caterpillars[0].caterHead.gameObject;
		follow.tailObject1 = caterpillars[0].caterTail.gameObject;
		follow.headObject2 = caterpillars[1].caterHead.gameObject;
		follow.tailObject2 = caterpillars[1].caterTail.gameObject;

		new GameObject("SoundManager").AddComponent<SoundManager>();
		new GameObject("WinScreen").AddComponent<WinScreen>();
		SoundManager.instance.PlayGameTheme();
	}

	/// <summary>
	/// Pad 1 plays players 0 (head) and 1 (tail), pad 2 players 2 and 3.
	/// </summary>
	static CaterpillarBehavior BuildCaterpillar(int pad, Vector3 at)
	{
		var root = Part("Caterpillar" + pad, null, at, 0f);
		var caterpillar = root.AddComponent<CaterpillarBehavior>();
		caterpillar.caterHead = BuildEnd(root, "Head", pad * 2 - 2, 0.6f);
		caterpillar.caterTail = BuildEnd(root, "Tail", pad * 2 - 1, -0.6f);
		caterpillar.caterHead.otherBody = caterpillar.caterTail;
		caterpillar.caterTail.otherBody = caterpillar.caterHead;

		// Each segment aims at the next part toward the head; the other caterpillar may grab it.
		var target = caterpillar.caterHead.transform;
		for (int i = 0; i < 3; ++i)
		{
			var part = Part("Segment", root.transform, new Vector3(0.3f - 0.3f * i, 0f, 0f), 0.15f);
			part.tag = "GrabDynamic";
			var segment = part.AddComponent<SegmentBehavior>();
			segment.rigidbody = part.AddComponent<Rigidbody2D>();
			segment.rigidbody.mass = 0.1f;
			segment.headBehavior = caterpillar.caterHead;
			segment.tailBehavior = caterpillar.caterTail;
			segment.target = target;
			segment.circle = Part("Circle", part.transform, Vector3.zero, 0f).AddComponent<SpriteRenderer>();
			segment.joint = Part("Joint", part.transform, Vector3.zero, 0f).AddComponent<SpriteRenderer>();
			segment.LoadImage(pad);
			target = part.transform;
		}

		caterpillar.smokePuff = Part("Smoke", root.transform, Vector3.zero, 0f).AddComponent<ParticleSystem>();
		caterpillar.confettiPuff = Part("Confetti", root.transform, Vector3.zero, 0f).AddComponent<ParticleSystem>();
		return caterpillar;
	}

	/// <summary>
	/// A light end, so that a stick's force of 4 lifts it against gravity.
	/// </summary>
	static BodyGrabBehavior BuildEnd(GameObject root, string name, int playerNumber, float x)
	{
		var part = Part(name, root.transform, new Vector3(x, 0f, 0f), 0.15f);
		var end = part.AddComponent<BodyGrabBehavior>();
		end.playerNumber = playerNumber;
		end.rootObject = root;
		part.AddComponent<Rigidbody2D>().mass = 0.25f;
		end.grabJoint = part.AddComponent<FixedJoint2D>();
		end.grabJoint.enabled = false;
		end.mainSprite = Part("Main", part.transform, Vector3.zero, 0f).AddComponent<SpriteRenderer>();
		end.chargeSprite = Part("Charge", part.transform, Vector3.zero, 0f).AddComponent<SpriteRenderer>();
		end.chargeSprite.setAlpha(0);
		end.overSlot = Part("OverSlot", part.transform, Vector3.zero, 0f).AddComponent<SpriteRenderer>();
		end.sweat = Part("Sweat", part.transform, Vector3.zero, 0f).AddComponent<ParticleSystem>();
		end.friendlyAnchor = Part(name + "Anchor", root.transform, new Vector3(x, 0f, 0f), 0f).AddComponent<Rigidbody2D>();
		end.friendlyAnchor.isKinematic = true;
		return end;
	}

	/// <summary>
	/// A new object under the parent, with a circle collider when the radius is above 0.
	/// </summary>
	static GameObject Part(string name, Transform parent, Vector3 localPosition, float radius)
	{
		var part = new GameObject(name);
		part.transform.SetParent(parent);
		part.transform.localPosition = localPosition;
		if (radius > 0f)
		{
			part.AddComponent<CircleCollider2D>().radius = radius;
		}
		return part;
	}

	/// <summary>
	/// Reads "FRAMES [NAME=VALUE ...]": sets the named axes and buttons, which hold until set
	/// again, then runs that many frames of 1/60 s. False, with nothing done, for a line it can't
	/// read.
	/// </summary>
	public bool Play(string line)
	{
		var words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		int frames;
		if (words.Length == 0 || !int.TryParse(words[0], out frames) || frames < 0)
		{
			return false;
		}

		var names = new string[words.Length];
		var values = new float[words.Length];
		for (int i = 1; i < words.Length; ++i)
		{
			var pair = words[i].Split('=');
			names[i] = pair[0];
			var axis = names[i].EndsWith("2") ? names[i].Substring(0, names[i].Length - 1) : names[i];
			if (pair.Length != 2 || !float.TryParse(pair[1], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i])
				|| (Enum.IsDefined(typeof(KeyCode), names[i]) ? values[i] != 0f && values[i] != 1f : Array.IndexOf(axisNames, axis) < 0))
			{
				return false;
			}
		}

		for (int i = 1; i < words.Length; ++i)
		{
			if (Enum.IsDefined(typeof(KeyCode), names[i]))
			{
				Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), names[i]), values[i] == 1f);
			}
			else
			{
				Input.SetAxis(names[i], values[i]);
			}
		}

		for (int i = 0; i < frames; ++i)
		{
			Engine.Frame(1f / 60f);
		}
		return true;
	}

	/// <summary>
	/// Each end's position and whether it holds on, each respawn point, and the camera.
	/// </summary>
	public string State()
	{
		var text = new StringBuilder(string.Format(CultureInfo.InvariantCulture, "t={0:F2}", Time.time));
		for (int i = 0; i < caterpillars.Length; ++i)
		{
			var head = caterpillars[i].caterHead;
			var tail = caterpillars[i].caterTail;
			text.AppendFormat(" | pad{0} head {1} {2} tail {3} {4} respawn {5}", i + 1,
				(Vector2)head.transform.position, head.IsGrabbing ? "held" : "free",
				(Vector2)tail.transform.position, tail.IsGrabbing ? "held" : "free",
				(Vector2)caterpillars[i].lastSpawnPoint);
		}
		text.AppendFormat(CultureInfo.InvariantCulture, " | camera {0} size {1:F2}", (Vector2)camera.transform.position, camera.orthographicSize);
		return text.ToString();
	}
}
