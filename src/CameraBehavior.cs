/*
 * Keeps the camera centred on one or two caterpillars and zooms out when two drift apart, holding
 * still while the win screen plays. Each caterpillar's centre is the midpoint of its head and
 * tail; with two caterpillars, the camera aims at the midpoint of those two centres.
 */
using UnityEngine;

public class CameraBehavior : MonoBehaviour
{
	public GameObject headObject1;
	public GameObject tailObject1;

	public GameObject headObject2;
	public GameObject tailObject2;

	new Camera camera;

	void Start()
	{
		camera = GetComponent<Camera>();
	}

	void Update()
	{
		if (WinScreen.instance != null && WinScreen.instance.isPlaying)
		{
			return;
		}

		var pos1Diff = (this.tailObject1.transform.position - this.headObject1.transform.position) / 2f;

		var newCameraPos = this.headObject1.transform.position + pos1Diff;

		float orthoAmount = 2f;

		if (headObject2 != null && tailObject2 != null)
		{
			var pos2Diff = (this.tailObject2.transform.position - this.headObject2.transform.position) / 2f;

			var pos3 = this.headObject2.transform.position + pos2Diff;
			var pos3Diff = (pos3 - newCameraPos) / 2f;
			var newCameraPos2 = newCameraPos + pos3Diff;

			// Moves a quarter of the remaining distance each frame.
			this.transform.position = Vector3.Lerp(this.transform.position, newCameraPos2, 0.25f);

			var catDiff = pos3 - newCameraPos;
			// The vertical gap is checked against 2.5, the horizontal gap against 4.
			var catDiffY = Mathf.Abs(catDiff.y);
			var catDiffX = Mathf.Abs(catDiff.x);
			if (catDiffY > 2.5f || catDiffX > 4f)
			{
				// CALCULATE NEW SIZE
				var yDiff = 0f;
				var xDiff = 0f;
				if(catDiffY > 2.5f) {
					// Size is twice the gap's ratio to its limit, so it starts just above the
					// default 2 and grows evenly. For example, a vertical gap of 5 gives 4, a
					// horizontal gap of 6 gives 3, and the larger, 4, is used.
					yDiff = (catDiffY / 2.5f) * 2f;
				}
				if(catDiffX > 4f) {
					xDiff = (catDiffX / 4f) * 2f;
				}

				orthoAmount = yDiff > xDiff ? yDiff : xDiff;
			}
		}
		else
		{
			this.transform.position = Vector3.Lerp(this.transform.position, newCameraPos, 0.25f);
		}

		// Zooms out by a quarter of the difference per frame, but zooms back in by only a tenth.
		if (orthoAmount > camera.orthographicSize) {
			camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, orthoAmount, 0.25f);
		}
		else {
			camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, orthoAmount, 0.1f);
		}
	}
}
