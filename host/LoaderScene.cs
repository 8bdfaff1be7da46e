// Scene 0: picks the intro movie on the first start, else goes straight to the main menu.
using UnityEngine;
using static Build;

public static class LoaderScene
{
	public static void Create()
	{
		Common.Services(false);
		Cam("loaderCamera", null, 0, 0, 0, 1 << UI, "MainCamera");
		GameObject menuLoader = Prefab("mainMenuLoader", 0);
		menuLoader.Add<BBSceneLoadController>().levelToLoad = "mainMenu";
		GameObject introLoader = Prefab("introLoader", 0);
		introLoader.Add<BBHandheldMoviePlayer>().sceneToLoad = 1;
		BBLoadScenePicker picker = Obj("loadScenePicker").Add<BBLoadScenePicker>();
		picker.mainMenuLoader = menuLoader;
		picker.introLoader = introLoader;
		picker.osVersionForVideo = BBSystemHelper.osVersion - 1;
	}
}
