// The reading view: master layout with its prefabs, page cameras and flipper, nav strip, header, page markers, spacers, button bars.
using UnityEngine;
using static Build;

public static partial class GameScene
{
	static void Reading()
	{
		float pageHeight = H - 80;
		Camera pageCam = Cam("pageCamera", null, 0, 0, 0, 1 << Page, "MainCamera");
		// The nav strip rides with the page camera, behind the pages' links and images.
		GameObject nav = Obj("navStrip", pageCam.gameObject, 0, 0, 110).Scale(1, pageHeight);
		nav.layer = Page;
		Box(nav, 1, 1);
		nav.Add<BBCenterNavButton>();
		// As wide as the page camera shows the screen, in either orientation (its size stays, so a turned screen is H * H / W wide).
		BBOrientationScaler navScale = nav.Add<BBOrientationScaler>();
		Vector3 here = new Vector3(W, pageHeight, 1), turned = new Vector3(H * H / W, pageHeight, 1);
		navScale.portraitScale = W < H ? here : turned;
		navScale.landscapeScale = W < H ? turned : here;
		Camera overlay = Cam("overlayCamera", null, 0, 20000, 5, 1 << Overlay);
		// The page-turn edge, sized to the screen height when the screen is taller than it.
		GameObject cells = Obj("pageCells", overlay.gameObject, 0, 0, 100);
		cells.Add<BBOrientationPortraitSizer>();
		UISprite cell = Sprite("pageCell", cells, 0, 0, "pageEdge", atlas);
		Camera render = Cam("renderCamera", null, 0, 0, -1, 1 << Page);
		// The orientation controller points the sprites' atlas at its high (with HDAtlases, medium) resolution copy.
		BBOrientationController.instance.atlasSets.Add(new BBAtlasSet { referenceAtlas = atlas, mediumRezAtlas = Atlas(), highRezAtlas = Atlas() });
		render.enabled = false;

		GameObject word = Prefab("word", Page);
		word.Add<TextMesh>().font = uiFont;
		word.Add<MeshRenderer>();
		word.Add<BBLayoutWord>();
		GameObject page = Prefab("page", Page);
		BBLayoutPage lp = page.Add<BBLayoutPage>();
		lp.wordPrefab = word;
		lp.pageWidth = W * 0.8f;
		lp.pageHeight = pageHeight;
		GameObject placeholder = Prefab("placeholderPage", Page);
		BBLayoutPage pp = placeholder.Add<BBLayoutPage>();
		pp.isPlaceholder = true;
		pp.wordPrefab = word;
		pp.pageHeight = pageHeight;

		GameObject link = Prefab("linkButton", Page);
		Box(link, 24, 24);
		link.Add<UIImageButton>().target = Sprite("linkSprite", link, 0, 0, "linkArrowOff", atlas);
		link.Add<BBLayoutImage>();
		link.Add<BBStoryLinkAction>();
		BBLinkButtonSoundAction sound = link.Add<BBLinkButtonSoundAction>();
		sound.linkSound = Clip("link");
		sound.combatSound = Clip("fight");
		sound.skillSound = Clip("skill");
		sound.rollSound = Clip("roll");
		sound.tradeSound = Clip("trade");

		GameObject holder = Obj("pageHolder", Page);
		holder.Add<BBOrientationPageNotifier>();
		GameObject ml = Obj("masterLayout", 0, "masterLayout");
		BBMasterLayout m = ml.Add<BBMasterLayout>();
		m.pagePrefab = page;
		m.placeholderPagePrefab = placeholder;
		m.pageHolder = holder;
		m.referenceWordMesh = Obj("referenceWord", ml).Hide().Add<TextMesh>();
		m.referenceWordMesh.font = uiFont;
		m.pageLayoutDistance = Mathf.Max(W, H) * 1.5f;
		m.portraitFontScaleFactor = 1;
		m.linkManager = ml.Add<BBLayoutLinkManager>();
		m.linkManager.arrowButtonPrefab = link;
		m.imageManager = ml.Add<BBLayoutImageManager>();
		m.imageManager.nonMaskedImagePrefab = InlineImage("inlineImage");
		m.imageManager.maskedImagePrefab = InlineImage("maskedInlineImage");
		ml.Add<BBOrientationLayout>().layout = m;

		// The page dots ride on an edger, so they keep to the bottom edge as the screen turns.
		GameObject bottom = Obj("bottomEdge", ui, 0, -H / 2);
		bottom.Add<BBOrientationEdger>().edge = BBFrameEdge.SOUTH_CENTER;
		GameObject marker = Obj("pageMarker", bottom, 0, 30);
		GameObject dot = Prefab("pageDot", UI).Scale(8, 8);
		dot.Add<UISprite>().spriteName = "pageDot";
		dot.Add<BBPageMarker>();
		BBPageMarkerController mc = marker.Add<BBPageMarkerController>();
		mc.markerPrefab = dot;
		mc.markerSpacing = 14;

		BBPageFlipper f = Obj("pageFlipper").Add<BBPageFlipper>();
		f.pageCamera = pageCam;
		f.overlayCamera = overlay;
		f.renderCamera = render;
		f.masterLayout = m;
		f.markerController = mc;
		f.flipAnimator = f.gameObject.Add<BBCameraPageFlipper>();
		f.flipAnimator.pageFlipCam = overlay;
		f.flipAnimator.pageCell = cell.gameObject;
		f.flipAnimator.pageHeight = H;
		f.flipAnimator.pageCellWidth = 40;
		m.pageFlipper = f;

		GameObject spacer = Prefab("spacer", Page);
		Sprite("spacerSprite", spacer, 0, 0, "spacer", atlas);
		Obj("spacerController").Add<BBSpacerController>().spacerPrefab = spacer;

		// Header: the book title, in portrait in turn with the section header at each page turn; the section number in the top right corner.
		GameObject header = Obj("header", ui, 0, H / 2, -1);
		header.Add<BBOrientationEdger>().edge = BBFrameEdge.NORTH_CENTER;
		BBConfigTextMesh title = Text("title", header, 0, -16, "", uiFont).gameObject.Add<BBConfigTextMesh>();
		title.configKey = "bookTitle";
		title.maxWidth = W - 40;
		title.textColor = Color.black;
		TextMesh sectionHeader = Text("sectionHeader", header, 0, -16, "Section", uiFont);
		GameObject corner = Obj("headerCorner", ui, W / 2, H / 2, -1);
		corner.Add<BBOrientationEdger>().edge = BBFrameEdge.NORTH_EAST;
		Obj("sectionNumber", corner, -24, -16).Add<UILabel>().gameObject.Add<BBPageNumberDisplay>();
		BBPortraitHeader ph = header.Add<BBPortraitHeader>();
		ph.titleHeader = title;
		ph.sectionHeader = sectionHeader;

		// Page buttons, slid in and out by a tap in the middle of the page (filled in GameSceneSettings.cs).
		BBButtonSlider slider = Obj("buttonSlider").Add<BBButtonSlider>();
		slider.topButtons = topButtons = Obj("topButtons", ui, 0, H / 2 - 50);
		slider.cheatButtons = cheatButtons = Obj("cheatButtons", ui, 0, H / 2 - 84);
		slider.bottomButtons = bottomButtons = Obj("bottomButtons", ui, 0, -H / 2 + 30);
		slider.bottomButtonsNonGame = nonGameButtons = Obj("bottomButtonsNonGame", ui, 0, -H / 2 + 30);
		slider.pageMarker = marker;

		Common.BigImage(ui);
	}

	static GameObject InlineImage(string name)
	{
		GameObject g = Prefab(name, Page);
		Box(g, 1, 1);
		BBInlineImage image = g.Add<BBInlineImage>();
		image.imageRenderer = Quad("picture", g, 0, 0, 0, 1, 1, Color.white);
		g.Add<BBImageBigifier>();
		return g;
	}
}
