/*
 * Moves a laser object straight up in local space to y 1350, at 3000 units per second, while a
 * frame animation plays. When it arrives it stops and snaps back to where it started.
 * BuildFireLaser must run before PlayAnimation because it records the origin and the target. For
 * example, at 60 frames per second the laser moves 50 units a frame, so it covers 1350 units in 27
 * frames.
 */
using UnityEngine;

namespace TalviVan.peachtreasures
{
	public class PeachTreasuresFireLaser : MonoBehaviour
	{
		private const float OFFSET_Y = 1350;
		private const float SPEED = 3000;

		private Vector3 originPosition;
		private Vector3 targetPosition;
		private FrameAnimation frameAni;

		private string aniName;
		private LaserAniState aniState;

		public void BuildFireLaser(string ani_name)
		{
			originPosition = transform.localPosition;
			targetPosition = new Vector3(originPosition.x, OFFSET_Y, originPosition.z);
			aniName = ani_name;
		}

		public void PlayAnimation()
		{
			// A new FrameAnimation is added each time this is played, and StopAnimation only drops
			// the reference.
			frameAni = gameObject.AddComponent<FrameAnimation>();
			frameAni.SetRecover(false);
			frameAni.InitAnimationList(aniName);
			frameAni.Play(0.17f, 0, int.MaxValue);
			aniState = LaserAniState.PLAYING;
		}

		public void StopAnimation()
		{
			if (frameAni != null)
			{
				frameAni.Stop();
				frameAni = null;
			}
			// Snapping back lets the same laser play again from its start.
			transform.localPosition = originPosition;
			aniState = LaserAniState.IDLE;
		}

		private void Update()
		{
			if (aniState == LaserAniState.PLAYING)
			{
				transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetPosition, SPEED * Time.deltaTime);
				// The 1-unit tolerance stops the laser just below the target instead of waiting
				// for an exact match.
				if (transform.localPosition.y >= targetPosition.y - 1)
				{
					StopAnimation();
				}
			}
		}
	}
}
