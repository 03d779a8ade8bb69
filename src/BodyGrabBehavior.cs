/*
 * Drives one end of a caterpillar from one player's stick and trigger. A trigger press near a
 * tagged collider pins this end with a joint, letting go frees it, and the stick pushes the body
 * every frame. Each end tells its paired otherBody when it grabs or lets go, so while one end
 * holds, the free end gets lighter gravity and double stick force. Setup must be called with the
 * owning caterpillar before MarkSavePoint, which forwards save points to it.
 */
using UnityEngine;

public class BodyGrabBehavior : MonoBehaviour
{
	public Rigidbody2D rigidbody;

	public BodyGrabBehavior otherBody;

	public SpriteRenderer mainSprite;
	public SpriteRenderer chargeSprite;
	public SpriteRenderer overSlot;

	public FixedJoint2D grabJoint;

	public Rigidbody2D friendlyAnchor;

	[HideInInspector]
	public Sprite overSlotOn;
	[HideInInspector]
	public Sprite overSlotOff;

	public bool IsGrabbing;

	public GameObject rootObject;

	public int playerNumber;

	public ParticleSystem sweat;

	private string triggerInput;
	private string xAxisInput;
	private string yAxisInput;

	private CaterpillarBehavior parent;

	public void Setup(CaterpillarBehavior parent)
	{
		this.parent = parent;
	}

	void Start()
	{
		rigidbody = GetComponent<Rigidbody2D>();

		// Players 0 and 2 read the right stick and trigger, 1 and 3 the left, using the axes
		// suffixed "2" for the second pad; any other number leaves the input names unset.
		switch (playerNumber)
		{
		case 1:
			triggerInput = "LeftTrigger";
			xAxisInput = "LeftX";
			yAxisInput = "LeftY";
			break;
		case 0:
			triggerInput = "RightTrigger";
			xAxisInput = "RightX";
			yAxisInput = "RightY";
			break;
		case 3:
			triggerInput = "LeftTrigger2";
			xAxisInput = "LeftX2";
			yAxisInput = "LeftY2";
			break;
		case 2:
			triggerInput = "RightTrigger2";
			xAxisInput = "RightX2";
			yAxisInput = "RightY2";
			break;
		}

		// Sprite files are numbered from 1, so player 2 loads cat_head_03.
		LoadImage(playerNumber + 1);
	}

	void Update()
	{
		if (Input.GetAxis(triggerInput) >= 0.5f && !this.IsGrabbing)
		{
			var colliders = Physics2D.OverlapCircleAll(transform.position, 0.17f);

			// Drops colliders under this object's parent, so an end cannot grab its own
			// caterpillar's parts.
			var validColliders = colliders.Where(x => !x.transform.IsChildOf(transform.parent)).ToList();

			if (validColliders.Any(x => x.tag.Equals("GrabStatic") || x.tag.Equals("GrabDynamic")))
			{
				IsGrabbing = true;
				otherBody.OtherDidGrab();

				chargeSprite.setAlpha(1);
				overSlot.sprite = overSlotOn;
				sweat.Play();

                // A dynamic target wins even when a static one is also in range.
                if (validColliders.Any(x => x.tag.Equals("GrabDynamic")))
				{
                    SoundManager.instance.PlayGrunt();
                    var dynamicObject = validColliders.FirstOrDefault(x => x.tag.Equals("GrabDynamic"));
					grabJoint.anchor = new Vector2(0f, 0f);
					// Storing this end's position in the target's local space keeps the current
					// offset, so the held object moves with this end instead of snapping to it.
					var anchor = dynamicObject.transform.InverseTransformPoint(transform.position);
					grabJoint.connectedAnchor = anchor;
					grabJoint.connectedBody = dynamicObject.GetComponent<Rigidbody2D>();
					grabJoint.enabled = true;
				}
				else
				{
                    SoundManager.instance.PlayGrunt();
                    // For a static grip the friendly anchor body is moved under this end and
                    // joined at its origin, pinning the end where it is.
                    friendlyAnchor.transform.position = transform.position;
					grabJoint.connectedBody = friendlyAnchor;
					grabJoint.connectedAnchor = new Vector2(0f, 0f);
					grabJoint.anchor = new Vector2(0f, 0f);
				}

				grabJoint.enabled = true;
			}
		}

		// Release needs the trigger under 0.5, the grab's threshold, so an axis of exactly 0.5
		// holds on.
		if (IsGrabbing && Input.GetAxis(triggerInput) < 0.5f)
		{
			IsGrabbing = false;
			otherBody.OtherDidRelease();

			this.chargeSprite.setAlpha(0);
			this.overSlot.sprite = overSlotOff;
			sweat.Stop();

			grabJoint.connectedBody = null;
			grabJoint.enabled = false;
		}

		// Positive Y axis values push down.
		var inputForce = Input.GetAxis(xAxisInput) * Vector2.right + Input.GetAxis(yAxisInput) * Vector2.down;
		if (inputForce.magnitude > 1)
		{
			inputForce.Normalize();
		}

		// Only the stick's direction counts. The force is its unit vector times 8 for the free end
		// while the other end holds, and times 4 otherwise. It is zero with the stick centred.
		if (this.otherBody.IsGrabbing && !this.IsGrabbing)
		{
			this.rigidbody.AddForce(inputForce.normalized * 8f);
		}
		else
		{
			this.rigidbody.AddForce(inputForce.normalized * 4f);
		}
	}

	public void OtherDidGrab()
	{
		// Called by the other end when it grabs; quarter gravity lets this end swing up while the
		// other holds.
		rigidbody.gravityScale = 0.25f;
	}

	public void OtherDidRelease()
	{
		rigidbody.gravityScale = 1f;
	}

	public void LoadImage(int num)
	{
		var mainSpriteStr = string.Format("Sprites/cat_head_{0:D2}", num);
		mainSprite.sprite = ResourceTools.Instantiate<Sprite>(mainSpriteStr);
		chargeSprite.sprite = ResourceTools.Instantiate<Sprite>(mainSpriteStr);

		// Even player numbers get one of six eye variants and odd ones one of four clench
		// variants, because Random.Range with ints excludes the upper bound.
		if(playerNumber % 2 == 0) {
			int variant = Random.Range(1, 7);
			var onSpriteStr = string.Format("Sprites/cat_eyes_{0:D2}_blink", variant);
			var offSpriteStr = string.Format("Sprites/cat_eyes_{0:D2}_idle", variant);
			overSlotOn = ResourceTools.Instantiate<Sprite>(onSpriteStr);
			overSlotOff = ResourceTools.Instantiate<Sprite>(offSpriteStr);
		}
		else {
			int variant = Random.Range(1, 5);
			var onSpriteStr = string.Format("Sprites/cat_clench_{0:D2}_on", variant);
			var offSpriteStr = string.Format("Sprites/cat_clench_{0:D2}_off", variant);
			overSlotOn = ResourceTools.Instantiate<Sprite>(onSpriteStr);
			overSlotOff = ResourceTools.Instantiate<Sprite>(offSpriteStr);
		}

		overSlot.sprite = overSlotOff;
	}

	public void MarkSavePoint(Transform point)
	{
		parent.SaveLastPosition(point.position);
	}
}
