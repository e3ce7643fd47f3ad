/*
 * Sits in the boot scene and lives on (DontDestroyOnLoad). Brings the Loader scene in additively
 * and, once the boot scene's first animation is over (FirstLoading), the Menu. Then it moves
 * between the game's scenes behind a black page: Load shows the page, its animation's EndShowing
 * event loads the scene by its Scenes name, the scene reports with IAmLoaded and the page hides
 * again (EndHiding event -> DeactiveBlackPage). CurrentScene is the scene asked for, LastScene the
 * one before it (Menu at start-up), AvailbeScene the last scene that reported itself loaded.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
	public static SceneLoader Instance;

	public GameObject BlackPage;
	public Animator BlackPageAnimator;
	public FirstLoading MyFirstLoading;

	public Scenes CurrentScene = Scenes.Menu;
	public Scenes AvailbeScene;
	public Scenes LastScene;

	public float ScreenHeight;
	public float ScreenDpi;

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);

		ScreenHeight = Screen.height;
		ScreenDpi = Screen.dpi;
	}

	void Start()
	{
		StartCoroutine(LoadLoader());
	}

	IEnumerator LoadLoader()
	{
		// FirstLoading listens for the Loader scene from its Start.
		yield return null;
		SceneManager.LoadScene(Scenes.Loader.ToString(), LoadSceneMode.Additive);
	}

	void Update()
	{
		// Loader came in before the first animation ended (FirstLoading.Load): Menu follows its end.
		if (MyFirstLoading != null && MyFirstLoading.Load && MyFirstLoading.EndAnimation)
		{
			MyFirstLoading.Load = false;
			Destroy(MyFirstLoading.MyGameObject);
			Load(Scenes.Menu);
		}
	}

	public void Load(Scenes scene)
	{
		LastScene = CurrentScene;
		CurrentScene = scene;

		BlackPage.SetActive(true);
		BlackPageAnimator.SetBool("Show", true);
	}

	public void EndShowing()
	{
		SceneManager.LoadScene(CurrentScene.ToString());
	}

	public void IAmLoaded(Scenes scene)
	{
		AvailbeScene = scene;
		BlackPageAnimator.SetBool("Show", false);
	}

	public void DeactiveBlackPage()
	{
		BlackPage.SetActive(false);
	}
}
