/*
 * Keeps one scene-surviving instance that loads a flash material once and applies it, with star
 * effects, to key buttons of the active scene. Static AddParticle overloads instantiate effect
 * prefabs, by resource path or by object, under a parent and optionally place them; the Set
 * helpers walk an object's particle systems to shift sorting order and, in the Windows editor,
 * swap shaders.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TalviVan;

public class ParticleManager : Common.MonoSingleton<ParticleManager> {

	// 所有粒子路径
	public static string lobby_Bg = "particle/prefab/lobby/lobby_bg";
	public static string someStar = "particle/prefab/lobby/somestar";
	public static string levelStar = "particle/prefab/Bar/levstar";
	public static string level = "particle/prefab/Bar/level";
	public static string respin_frame = "particle/prefab/GloriousLiberty/respin_frame";
	public static string coinstars = "particle/prefab/GloriousLiberty/coinstars";
	public static string collect = "particle/prefab/GloriousLiberty/collect";
	public static string collect_fly = "particle/prefab/GloriousLiberty/collect_fly";
	public static string fly = "particle/prefab/GloriousLiberty/fly";
	public static string reset_respin = "particle/prefab/GloriousLiberty/reset_respin";

	/// <summary>
	/// Null until Init runs; both scene setups assign it to a button image.
	/// </summary>
	Material Flash;

	protected override void Init () {
		base.Init ();
		//预加载资源
		DontDestroyOnLoad (this);

		Flash = Resources.Load<Material> ("particle/mat/UI_Flash");
	}

	void OnDestroy () {

	}

	/// <summary>
	/// 所有界面特效初始化源
	/// </summary>
	public void InitSceneParticle () {
		string currentScene = SceneManager.GetActiveScene ().name;
		// Loading scenes need no setup, and any unlisted scene only logs a warning.
		switch (currentScene) {
			case "Loading_game":
				break;
			case "lobby":
				InitLobbySceneParticle (null);
				break;
			case "Loading_theme":
				InitThemeSceneParticle ();
				break;
			case "Loading_lobby":
				break;
			case "Theme":
				InitThemeSceneParticle ();
				break;
			default:
				Debug.LogWarning ("Init Particle Failed! Current Scene is" + SceneManager.GetActiveScene ().name);
				break;
		}
	}

	public void InitLobbySceneParticle (string name) {
		GameObject canvas = GameObject.Find ("Canvas");
		// Looks up the named subtree of the root Canvas, then its buy coins button, which gets the
		// flash material and a started star effect as a child.
		Transform targetParent = canvas.transform.FindTransformWithName (name);
		Transform target = targetParent.FindChildByName<Transform> ("buy_coins_btn");
		target.GetComponent<Image> ().material = Flash;
		ParticleManager.AddParticle (someStar, target).Play ();
	}

	private void InitLoadingGameSceneParticle () {

	}

	private void InitLoadingThemeSceneParticle () {

	}

	private void InitThemeSceneParticle () {

		// Needs the bottom bar controller to exist already in the scene.
		BottomBarUIController.Instance.mButton_Spin.GetComponent<Image> ().material = Flash;

	}

	public static ParticleSystem AddParticle (string particlePath, Transform targetParent) {
		GameObject toload = Resources.Load<GameObject> (particlePath);
		GameObject paticle = GameObject.Instantiate (toload, targetParent);
		// The returned system is the one on the instance's root object, not its children.
		ParticleSystem prefab = paticle.GetComponent<ParticleSystem> ();
		return prefab;
	}

	/// <summary>
	/// 根据物体添加特效
	/// </summary>
	/// <param name="gameObject"></param>
	/// <param name="targetParent"></param>
	/// <returns></returns>
	public static ParticleSystem AddParticle (GameObject gameObject, Transform targetParent) {
		GameObject paticle = GameObject.Instantiate (gameObject, targetParent);
		ParticleSystem prefab = paticle.GetComponent<ParticleSystem> ();
		if (Application.platform == RuntimePlatform.WindowsEditor) {
			Renderer prefabRender = prefab.GetComponent<Renderer> ();
			// Renderer.material gives this renderer its own material copy, so the shader swap
			// leaves the prefab's asset untouched.
			prefabRender.material.shader = Shader.Find ("Particles/Additive");
		}
		return prefab;
	}

	/// <summary>
	/// 根据物体添加特效并指定位置
	/// </summary>
	/// <param name="gameObject"></param>
	/// <param name="targetParent"></param>
	/// <param name="Position"></param>
	/// <returns></returns>
	public static ParticleSystem AddParticle (GameObject gameObject, Transform targetParent, Vector3 Position, bool isLocal) {
		ParticleSystem prefab = ParticleManager.AddParticle (gameObject, targetParent);
		// Position is applied after parenting, so with isLocal it is an offset from the parent.
		if (isLocal) {
			prefab.transform.localPosition = Position;
		} else {
			prefab.transform.position = Position;
		}
		return prefab;
	}

	public static ParticleSystem AddParticle (string particlePath, Transform targetParent, Vector3 Position, bool isLocal) {
		ParticleSystem prefab = ParticleManager.AddParticle (particlePath, targetParent);
		if (isLocal) {
			prefab.transform.localPosition = Position;
		} else {
			prefab.transform.position = Position;
		}
		return prefab;
	}

	/// <summary>
	/// 设置粒子渲染层与渲染材料
	/// </summary>
	public static void SetParticle (GameObject game, int addRenderOrder = 0) {
		if (game == null) {
			return;
		}
		// Covers the object itself and its active descendants.
		ParticleSystem[] plist = game.GetComponentsInChildren<ParticleSystem> ();

		for (int j = 0; j < plist.Length; j++) {
			Renderer render = plist[j].GetComponent<Renderer> ();
			if (render == null) {
				continue;
			}
			if (addRenderOrder != 0) {
				// Offsets accumulate: an order of 5 shifted by 3 becomes 8, and a second call
				// makes 11.
				render.sortingOrder = render.sortingOrder + addRenderOrder;
			}
			if (Application.platform == RuntimePlatform.WindowsEditor && render.sharedMaterial != null) {
				// Changing sharedMaterial affects every renderer that uses that material asset.
				render.sharedMaterial.shader = Shader.Find ("Particles/Additive");
			}
		}
	}

	/// <summary>
	/// 设置粒子材料渲染
	/// </summary>
	public static void SetDefultParticle (GameObject game) {
		if (game == null) {
			return;
		}
		ParticleSystem[] plist = game.GetComponentsInChildren<ParticleSystem> ();

		for (int j = 0; j < plist.Length; j++) {
			// Outside the Windows editor the loop changes nothing.
			if (Application.platform == RuntimePlatform.WindowsEditor) {
				Renderer render = plist[j].GetComponent<Renderer> ();
				render.sharedMaterial.shader = Shader.Find ("UI/Default");
			}
		}
	}
}
