/*
 * Trails a particle effect behind one finger. The first Began touch claims its finger id and
 * spawns a paused effect at that point; moving plays it looping, stationary or lifted touches
 * switch it to one-shot zero-lifetime bursts, and lifting frees the finger.
 */
using UnityEngine;

class MyTouch : MonoBehaviour {
	ParticleSystem particles;
	public ParticleSystem particlePerfab;

	/// <summary>
	/// -999 marks that no finger is being tracked.
	/// </summary>
	int fingerId = -999;

	void Start () {
		
	}

	void FixedUpdate () {
		foreach (Touch touch in Input.touches) {
			if (fingerId == -999 && touch.phase == TouchPhase.Began) {//一指触控按下
				fingerId = touch.fingerId;
				particlePerfab = Resources.Load<GameObject> ("particle/prefab/home/finger").GetComponent<ParticleSystem> ();
				if (particles != null)
					Destroy (particles.gameObject, 1.5f);
				particles = Instantiate (particlePerfab, Vector3.zero, Quaternion.identity);
				particles.transform.parent = transform;
				particles.transform.localScale = new Vector3 (1f, 1f, 1f);
				particles.Pause ();
				particles.transform.position = GetWorldPos (touch.position);
				continue;
			}
			// A touch from any other finger ends this frame's loop, so touches after it wait for
			// the next FixedUpdate.
			if (fingerId != touch.fingerId)
				return;

			if (touch.phase == TouchPhase.Moved) {
				var ma = particles.main;
				ma.loop = true;
				ParticleSystem.MinMaxCurve startLifetime = ma.startLifetime;
				startLifetime.mode = ParticleSystemCurveMode.TwoConstants;
				startLifetime.constantMax = 1.5f;
				startLifetime.constantMin = 0.5f;
				ma.startLifetime = startLifetime;
				if (!particles.isPlaying) {
					particles.Play ();
				}
				particles.transform.position = GetWorldPos (touch.position);
			} else if (touch.phase == TouchPhase.Ended) {
				var ma = particles.main;
				ma.loop = false;
				ma.startLifetime = 0;
				particles.Play ();
				particles.transform.position = GetWorldPos (touch.position);
				fingerId = -999;
			} else if (touch.phase == TouchPhase.Stationary) {
				var ma = particles.main;
				ma.loop = false;
				ma.startLifetime = 0;
				particles.Play ();
				particles.transform.position = GetWorldPos (touch.position);
			}
		}
	}

	public Vector3 GetWorldPos (Vector2 screenPos) {
		return Camera.main.ScreenToWorldPoint (new Vector3 (screenPos.x, screenPos.y, 0));
	}
}
