/*
 * Animates the player's level label and progress bar. Start wires up UI found through the top bar
 * and ancestor objects and attaches a level effect; RefreshLevel tweens the bar over one second
 * toward the user's level percent, and when the shown level differs from the real one it tweens to
 * 0 and runs a level-up player, after which ChangeFinished fills the bar and shows the new level.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class UserLevChange : MonoBehaviour {
	public static UserLevChange Instance;
	private Text level_text;
	private Image level_process;
	private Transform level_up;
	private Transform level_bar;
	private ParticleSystem particle;

	private void Awake () {
		Instance = this;
	}

	private void Start () {
		level_text = TalviVan.TopBarUIController.Instance.user_level;
		Debug.Log ("level_text:" + level_text);
		level_process = TalviVan.TopBarUIController.Instance.user_level_bar;
		Debug.Log ("level_process:" + level_process);
		level_up = transform.parent.parent.FindTransformWithName ("Level_up");
		Debug.Log ("level_up:" + level_up);
		level_bar = transform.parent.parent.FindTransformWithName ("Bar");
		Debug.Log ("level_bar:" + level_bar);
		particle = ParticleManager.AddParticle (ParticleManager.level, level_bar.transform);
		particle.Play ();

		level_text.text = EvleRio.UserData.user.GetUserLevel ().ToString ();
		// Starting full means the first refresh drains the bar to the current percent.
		level_process.fillAmount = 1;
		RefreshLevel (null);
	}

	public static void OnRefreshLevel (TalviVan.SpinResult result) {
		Instance.RefreshLevel (result);
	}

	public void RefreshLevel (TalviVan.SpinResult spinResult) {
		Debug.Log("刷新level");
		float start = level_process.fillAmount;
		float end = EvleRio.UserData.user.GetUserLevelPercent ();
		// The label still shows the old level during the tween, which is how a level-up is
		// detected.
		if (level_text.text != EvleRio.UserData.user.GetUserLevel ().ToString () &&
			level_text.text != string.Empty) {
			end = 0f;
			FaceBook.LogAchievedLevelEvent(EvleRio.UserData.user.GetUserLevel().ToString());
			TalviVan.LevelUpPlayer upPlayer = level_up.gameObject.AddComponent<TalviVan.LevelUpPlayer> ();
			upPlayer.SetSpinResult (spinResult);
			StartCoroutine (upPlayer.Play ());
		}
		// iTween invokes ChangeProcess and ChangeFinished by name on this object, so renaming them
		// stops the updates.
		iTween.ValueTo (gameObject,
			iTween.Hash ("from", start, "to", end, "time", 1, "onupdate", "ChangeProcess", "onupdatetarget", gameObject, "oncomplete", "ChangeFinished", "oncompleteparams", end, "oncompletetarget", gameObject));

	}

	void ChangeProcess (float value) {
		level_process.fillAmount = value;
	}

	void ChangeFinished (float end) {
		float target = end;
		if (end == 0f) {
			target = 1f;
			level_process.fillAmount = target;
			level_text.text = EvleRio.UserData.user.GetUserLevel ().ToString ();
		}
	}

	public void OnUserLevelUp (JsonData jsonData) {
	}
}
