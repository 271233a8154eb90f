/*
 * Moves the object back and forth along its rigidbody's forward axis turned by angleOffset. After
 * startDelay it alternates between moving for moveTime at speed and pausing for waitTime,
 * reversing speed at each pause; state 0 is the delay, 1 is moving and 2 is waiting.
 */
using UnityEngine;


public class MovingBarrierScript : BaseGO {

	public float startDelay;
	public float moveTime;
	public float waitTime;
	public float speed;
	public Vector3 angleOffset;

	float timer;
	Vector3 moveV = Vector3.right;

	void Start() {
		state = 0;
		timer = startDelay;

		moveV = GetComponent<Rigidbody>().rotation * Vector3.forward;
		moveV = Quaternion.Euler(angleOffset) * moveV;
	}

	void FixedUpdate() {
		var delta = Time.deltaTime;
		var curpos = transform.position;

		if (state == 0 ) {
			timer -= delta;
			if (timer <= 0) {
				state = 1;
				timer = moveTime;
			}
			return;
		}

		if (state == 1) {
			transform.position = curpos + moveV * speed * Time.deltaTime;

			timer -= delta;
			if (timer <= 0) {
				timer = waitTime;
				state = 2;
				speed *= -1;
			}
		}
		else if (state == 2) {
			timer -= delta;
			if (timer <= 0) {
				state = 1;
				timer = moveTime;
			}
		}


	}
}
