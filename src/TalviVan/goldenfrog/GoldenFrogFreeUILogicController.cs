/*
 * Adds a multiplier label to the free-spin play bar. Init instantiates the theme's multiplier
 * prefab under the play bar's base panel. Each stop that reports a wild reward shows "x" plus the
 * multiplier and pulses the label, the next spin start hides it, and leaving free spins destroys
 * the prefab. The aniStop flag is shared between OnRotationStart and the MultAnimation coroutine
 * and is the only thing that ends that loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using EvviRex;
using EvleRio;
using TalviVan;
using UnityEngine.UI;

namespace TalviVan.goldenfrog
{
	public class GoldenFrogFreeUILogicController : FreeUILogicController
	{
		private GameObject multiplier;
		private Text label_mult;

		private bool aniStop;

		protected override void Init ()
		{
			base.Init ();

			try
			{
				multiplier = UnityEngine.Object.Instantiate (SlotsResourcesLoader.GetGameObject(ThemeManager.GetInstance().GetThemeResourcesName()+"/prefabs/multiplier"), PlayBarUIController.Instance.basePanel.transform);
				// Sets x and y to the reciprocal of the scale DynamicAdaptation reports for the
				// transform, so a reported 0.8 gives 1.25; z stays 1.
				multiplier.transform.localScale = new Vector3(1.0f/DynamicAdaptation.GetScaleVector3(multiplier.transform).x, 1.0f/DynamicAdaptation.GetScaleVector3(multiplier.transform).y , 1.0f);
				label_mult = TranformHelper.FindTransformWithName(multiplier.transform,"label_mult").GetComponent<Text>();
				label_mult.gameObject.SetActive(false);
			}
			catch (Exception ex)
			{
				Debug.LogError(ex);
			}


		}

		public override void OnRotationStoped (SpinResult spinResult)
		{
			base.OnRotationStoped (spinResult);

			// The cast requires the type that GoldenFrogSlotsClasses.GetSpinResult names; any
			// other type throws here, before the try.
			GoldenFrogSpinResult result = (GoldenFrogSpinResult)spinResult;
			try
			{
				Debug.LogWarning(result.wild_reward);
				if(result.wild_reward)
				{
					label_mult.gameObject.SetActive(true);
					label_mult.text = "x" + result.wild_multiplier.ToString();
					// Cleared before the coroutine starts so that its loop runs; OnRotationStart
					// sets it back to true.
					aniStop = false;
					StartCoroutine(MultAnimation(label_mult.gameObject));
				}
			}
			catch (Exception ex)
			{
				Debug.LogError(ex);
			}
				
		}

		/// <summary>
		/// Each pass scales up to 1.5 over 0.5s and back to 1 after a 0.5s delay, then waits 1.3s
		/// of real time. The flag is checked only between passes, so a stop takes effect within
		/// about 1.3s.
		/// </summary>
		IEnumerator MultAnimation(GameObject obj)
		{
			while (aniStop == false)
			{
				try
				{
					iTween.ScaleTo (obj, new Vector3 (1.5f, 1.5f, 1.5f), 0.5f);
					iTween.ScaleTo (obj, iTween.Hash ("x", 1.0f, "y", 1.0f, "z", 1.0f, "delay", 0.5f, "time", 0.5f));
					
				}
				catch (Exception ex)
				{
					obj.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
					Debug.LogError (ex);
				}
				yield return new WaitForSecondsRealtime (1.3f);

			}
		}

		public override void OnRotationStart ()
		{
			base.OnRotationStart ();
			// Ends any running MultAnimation at its next check; the scale reset below puts the
			// label back to 1 if a pulse was midway.
			aniStop = true;
			try
			{
				label_mult.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
				label_mult.gameObject.SetActive (false);
			}
			catch (Exception ex)
			{
				Debug.LogError (ex);
			}

		}

		public override void SwitchNormalScene ()
		{
			try
			{
				// The prefab was parented to the play bar panel in Init, so it is removed before
				// the base class switches scenes.
				UnityEngine.Object.Destroy(multiplier);
			}
			catch (Exception ex)
			{
				Debug.LogError(ex);
				Debug.LogError("销毁倍数出错");
			}
			base.SwitchNormalScene();
		}
	}
}
