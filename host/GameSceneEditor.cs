// The debug editor window (immediate-mode GUI), closed until its "Editor" button opens it.
using UnityEngine;
using static Build;

public static partial class GameScene
{
	static void DebugEditor()
	{
		BBEditorGUI e = Obj("debugEditor").Add<BBEditorGUI>();
		e.skin = new GUISkin();
		e.windowIsOpen = false;
		e.windowWidth = W;
		e.windowHeight = H;
	}
}
