// Scene 2: the section editor (a text area per token), its raw JSON view and the save button.
using UnityEngine;
using static Build;

public static class EditorScene
{
	public static void Create()
	{
		Camera cam = Cam("editorCamera", null, 0, 0, 0, 1 << UI, "MainCamera");
		// This scene has no touch controller: a button that raycasts touches and clicks itself.
		GameObject help = Button("standaloneButton", Obj("editorButtons", UI), Screen.width / 2f - 20, Screen.height / 2f - 20, "?", 24, 24, typeof(BBTestAction));
		BBStandaloneButton sb = help.Add<BBStandaloneButton>();
		sb.raycastCamera = cam;
		sb.cullingMask = 1 << UI;
		Obj("guiController").Add<BBGUIController>().skin = new GUISkin();
		GameObject tagEditor = Prefab("tagEditor", 0);
		tagEditor.Add<BBGUITagEditor>();
		GameObject editor = Obj("sectionEditor", null, 0, 0, 0, typeof(BBEditableSection), typeof(BBEditorController));
		BBGUISectionEditor se = editor.Add<BBGUISectionEditor>();
		se.tagEditorPrefab = tagEditor;
		BBGUIRawJSONView raw = Obj("rawJSONView").Add<BBGUIRawJSONView>();
		raw.editor = se;
		raw.height = Screen.height / 3f;
		BBGUIButton save = Obj("saveButton").Add<BBGUIButton>();
		save.buttonLabel = "Save";
		save.message = "saveCurrentSection";
		save.target = editor;
		save.placement = new Rect(0.02f, 0.02f, 0.2f, 0.06f);
	}
}
