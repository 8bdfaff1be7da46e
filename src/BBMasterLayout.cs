/*
 * Drives layout of the current book section on screen. Start loads the book and section if needed,
 * reads font settings and schedules a reflow; turnto and the link callbacks change section and
 * reflow it. A reflow coroutine refreshes page width, column spacing and line height in
 * BBLayoutSection. It then lays out one page per frame, two in landscape, until the section is
 * used up, and finally notifies links, listeners and queued completion actions. needsReflow and
 * reflowingNow stop a second request from starting a parallel reflow.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BBMasterLayout : MonoBehaviour {

    public BBGameController gameController;

    public GameObject gameControllerPrefab, configControllerPrefab;
    public BBPageFlipper pageFlipper;

    bool isForceUpdate = true;

    public string bookName;
    public Color fontColor, headerFontColor;

    #region layout parameters
    public GameObject pagePrefab;
    public GameObject placeholderPagePrefab;
    public GameObject pageHolder;
    public TextMesh referenceWordMesh;
    #endregion

    #region layout Section
    public BBLayoutSection layoutSection;
    #endregion

    public int sectionID;
    public int pageCount;
    private float fontSize;
    private float fontScaleFactor = 1;

    public BBLayoutLinkManager linkManager;
    public BBLayoutImageManager imageManager;
    public float pageLayoutDistance;
    public float columnLayoutDistance;
    public float portraitFontScaleFactor;

    public bool needsReflow;
    public bool reflowingNow;

    public bool modifyCharacter = true;

    /// <summary>
    /// Actions queued through setSectionNeedsReflow; they run once at the end of the next reflow
    /// that finishes, then are cleared.
    /// </summary>
    private List<Action> reflowCompletionActions = new List<Action>();
    
    public bool showSectionNumbers = true;

    void Start() {

        gameController = BBGameController.instance;
        linkManager.linkDelegate = this;

        if ( gameController.book == null ) BBGameController.loadMainBook();
        imageManager.imageMeta = gameController.book.imageMeta;

        // A stored size of 0 means none is set yet, so the configured default is stored.
        if ( PlayerPrefs.GetFloat( "BBFontSize", 0 ) == 0 ) {
            //set the default font size

            fontSize = BBConfigManager.instance.floatForKey( "unityDefaultFontScale" );
            PlayerPrefs.SetFloat( "BBFontSize", fontSize );
        }

        BBNotificationServer.instance.addObserver( gameObject, "BBUpdateFont" );

        if ( gameController.section == null ) gameController.loadCurrentCharacterSection();

        // Font values are read before the first reflow so the line height uses them.
        updateFont();

        setSectionNeedsReflow();


    }

    public void forceUpdate() {
        if ( !isForceUpdate ) {
            isForceUpdate = true;
        }
    }

    /// <summary>
    /// IDs below -1 are commands rather than sections: -100 to -102 choose a difficulty, -900 opens
    /// the configured report link, -300 opens the review link, and -200 to -299 open more books.
    /// Other IDs do nothing.
    /// </summary>
    public void handleSpecialSection( int sectionID ) {

        if ( sectionID == -100 ) {

            PlayerPrefs.SetString( "BBCharacterCreateDifficulty", "DifficultyLevelClassic" );
            return;
        }

        if ( sectionID == -101 ) {
            PlayerPrefs.SetString( "BBCharacterCreateDifficulty", "DifficultyLevelBookworm" );
            return;
        }

        if ( sectionID == -102 ) {
            PlayerPrefs.SetString( "BBCharacterCreateDifficulty", "DifficultyLevelNovice" );
            return;
        }

        if ( sectionID == -900 ) {
            string reportLink = BBConfigManager.instance.stringForKey( "problemReportLink" );
            if ( reportLink != null ) Application.OpenURL( reportLink );
            return;
        }

        if ( sectionID == -300 ) {
            BBConfigManager.openReviewLink();
            return;
        }

        if ( sectionID <= -200 && sectionID > -300 ) {
            BBConfigManager.openMoreBooksLink();
            return;
        }
    }

    public void jumpToSection( int sectionID ) {

        imageManager.clearCache();
        turnto( sectionID );
    }

    public void linkActionTo( int sectionID ) {

        imageManager.clearCache();
        turnto( sectionID );
    }

    public void rollDidComplete() {
        gameController.autoSave();
        linkManager.refreshLinks();
    }

    public void turnto( int sectionID ) {

        int currentSectionID = gameController.section.sectionID;

        // Command IDs leave the current section unchanged.
        if ( sectionID < -1 ) {
            handleSpecialSection( sectionID );
            return;
        }

        gameController.changeSection( sectionID );

        // -1 ends the book: a sound notification is posted and the main menu loads, with no
        // reflow.
        if ( sectionID == -1 ) {  //book complete

            if ( !gameController.nonGameBook ) {
                BBNotificationServer.instance.postNotification( "BBPlayTheEnd" );
            } else {
                BBNotificationServer.instance.postNotification( "BBPlayBoxCheck" );
            }

            BBSceneLoadController sceneController = FindObjectOfType( typeof( BBSceneLoadController ) ) as BBSceneLoadController;
            sceneController.loadLevelInBackground( "mainMenu" );

            return;
        }

        pageFlipper.prepareFlip();
        reflowWithSection( gameController.section );

        // The flip runs forward when moving to a higher section ID.
        if ( sectionID > currentSectionID ) {
            pageFlipper.doSectionChangeFlip( true );
        } else {
            pageFlipper.doSectionChangeFlip( false );
        }
        // Preloading the linked sections waits half a second, after the reflow and flip have
        // started.
        Invoke( "preloadNextSections", 0.5f );
    }

    //turto's followup to load link section states
    public void preloadNextSections() {
        gameController.autoSave();

        linkManager.preloadLinkSections();
    }

    public void updateFont() {

        // Reads the stored size, falling back to 10.
        fontSize = PlayerPrefs.GetFloat( "BBFontSize", 10 );

        // Static fonts scale the reference mesh by fontSize with line spacing 2 and link scale
        // 1.5; dynamic fonts set the TextMesh size, with portrait scaling by
        // portraitFontScaleFactor.
        if ( !BBFontController.instance.dynamicFonts ) {
            referenceWordMesh.transform.localScale = Vector3.one * fontSize;
            referenceWordMesh.GetComponent<TextMesh>().characterSize = BBFontController.staticFontCharacterSize;
            fontScaleFactor = 1;

            //link scale factor is used when insetting line spacing, 1 is standard, > 1 is space it out
            linkManager.linkScaleFactor = 1.5f;
            referenceWordMesh.GetComponent<TextMesh>().lineSpacing = 2;

            return;

        } else {
            referenceWordMesh.GetComponent<TextMesh>().font = BBFontController.instance.regularTextFont();
            referenceWordMesh.GetComponent<TextMesh>().fontSize = (int)fontSize;
            referenceWordMesh.GetComponent<TextMesh>().characterSize = 10;
            //link scale factor is used when insetting line spacing, 1 is standard, > 1 is space it out
            if ( !BBOrientationController.instance.isLandscape ) {

                linkManager.linkScaleFactor = portraitFontScaleFactor;
                fontScaleFactor = portraitFontScaleFactor;
                referenceWordMesh.transform.localScale = Vector3.one * portraitFontScaleFactor;

            } else {

                fontScaleFactor = 1.0f;
                linkManager.linkScaleFactor = 1.0f;
                referenceWordMesh.GetComponent<TextMesh>().fontSize = (int)fontSize;
                referenceWordMesh.transform.localScale = Vector3.one;

            }
        }
    }

    public void BBUpdateFont() {
        updateFont();
        if ( gameController == null || gameController.section == null ) return;

        // Reflows without applying the section configs again; it is skipped until a section
        // exists.
        StartCoroutine( doReflowWithSection( gameController.section,false ) );

    }

    public void testFont() {

        // Shrinks the stored size by 1 and, through Invoke, repeats every 10 seconds, posting
        // BBUpdateFont each time.
        fontSize = PlayerPrefs.GetFloat( "BBFontSize", 10 );
        fontSize--;
        PlayerPrefs.SetFloat( "BBFontSize", fontSize );

        BBNotificationServer.instance.postNotification( "BBUpdateFont" );

        Invoke( "testFont", 10f );
    }

    public float fullWidth() {

        // orthographicSize is half the visible height, so world units per pixel are size / (height
        // / 2). Example: size 5, height 1000, width 1600: ratio 0.01, width 16.
        float aCamOrthoSize = Camera.mainCamera.orthographicSize;
        float cameraRatio = BBGameScreen.Height();
        cameraRatio /= 2.0f;
        cameraRatio = aCamOrthoSize / cameraRatio;
        float screenWidth = BBGameScreen.Width();
        screenWidth *= cameraRatio;
        return screenWidth;
    }

    public void setSectionNeedsReflow( Action completion ) {

        // The action is queued even when a reflow is already pending, and it runs when that reflow
        // finishes.
        reflowCompletionActions.Add( completion );

        setSectionNeedsReflow();
    }

    public void setSectionNeedsReflow() {
        setSectionNeedsReflow( true );
    }

    public void setSectionNeedsReflow( bool applyConfigs ) {
        // Requests made while one is already pending collapse into it.
        if ( needsReflow ) {
            return;
        }

        needsReflow = true;
        StartCoroutine( reflowNextFrame( applyConfigs ) );
        
    }

    
    IEnumerator reflowNextFrame( bool applyConfigs ) {
        yield return null;

        // needsReflow clears only after this start, so requests during the waiting frame collapse
        // into this one.
        StartCoroutine( doReflowWithSection( gameController.section,applyConfigs ) );

        needsReflow = false;
    }

    public void reflowWithSection( BBSection section ) {
        StartCoroutine( doReflowWithSection( section,true ) );
    }

    IEnumerator doReflowWithSection( BBSection section, bool applyConfigs ) {

        // A reflow already running ends this one at once; the running one still runs any queued
        // completion actions.
        if ( reflowingNow ) {
            yield break;
        }
        reflowingNow = true;
        pageCount = 0;

        if ( applyConfigs ) {
            section.applyConfigs();
        }

        updateLayoutValues();

        if ( sectionID != section.sectionID ) {
            isForceUpdate = true;

        }
        sectionID = section.sectionID;

        // The camera is parked while pages are rebuilt.
        pageFlipper.parkCamera();

        layoutSection.prepareLayout( section );

        bool morePages = true;
        while ( morePages ) {
            morePages = layoutSection.layoutNextPage();

            //lay extra page
            if ( BBOrientationController.instance.isLandscape ) {
                if ( morePages ) {
                    morePages = layoutSection.layoutNextPage();
                } else {
                    layoutSection.addPlaceholderToEnd();
                    layoutSection.flipPages();
                }

            }

            pageCount++;
            // Once the page the flipper shows exists, the camera moves back to it before the
            // remaining pages are laid out.
            if ( pageCount == pageFlipper.pageIndex + 1 ) {
                pageFlipper.resetCameraToIndex();
            }

            // One page, or one landscape pair, is laid out per frame.
            yield return null;
        }

        // Pages left over from a longer earlier layout are moved out of view.
        layoutSection.parkUnused();
        isForceUpdate = false;

        linkManager.notifyLinks();

        BBNotificationServer.instance.postNotification( "BBSectionDidReflow" );

        pageFlipper.updatePageMarker();

        foreach ( var thingWhatToDo in reflowCompletionActions ) {
            thingWhatToDo();
        }

        reflowCompletionActions.Clear();

        reflowingNow = false;
    }

    //call when the page layout for all pages is invalid
    //calculate the page page width and column width
    //and GO!
    void updateLayoutValues() {
        // Landscape pages are 35% of the screen width with columns a quarter apart; portrait pages
        // are 80% with columns half apart. Example: fullWidth 16 gives a 5.6-wide landscape page
        // and column distance 4.
        float pWidth = 0;
        if ( BBOrientationController.instance.isLandscape ) {

            pWidth = fullWidth() * 0.35f;
            columnLayoutDistance = fullWidth() / 4.0f;
            pageFlipper.cameraPageDistance = pageLayoutDistance * 2;

        } else {

            pWidth = fullWidth() * 0.8f;
            columnLayoutDistance = fullWidth() / 2.0f;
            pageFlipper.cameraPageDistance = columnLayoutDistance * 2;
        }

        if ( layoutSection == null ) {
            isForceUpdate = true;
            layoutSection = new BBLayoutSection();
        }

        layoutSection.pageWidth = pWidth;
        layoutSection.pagePrefab = pagePrefab;
        layoutSection.pageHolder = pageHolder;
        layoutSection.placeholderPrefab = placeholderPagePrefab;
        layoutSection.pageDistance = pageLayoutDistance;
        layoutSection.columnDistance = columnLayoutDistance;

        // The int cast applies only to fontSize. Example: fontSize 10.5, lineSpacing 2, factor 1
        // gives lineHeight 20.
        layoutSection.lineHeight = ( int ) fontSize * referenceWordMesh.lineSpacing * fontScaleFactor;
        layoutSection.normalFont = BBFontController.instance.regularTextFont();
        layoutSection.boldFont = BBFontController.instance.boldTextFont();
        layoutSection.italicFont = BBFontController.instance.italicTextFont();

        layoutSection.linkManager = linkManager;
        layoutSection.imageManager = imageManager;

        layoutSection.fontSize = fontSize;
        layoutSection.fontScaleFactor = fontScaleFactor;

        // Pooled pages get the new size as well, since earlier layouts set theirs.
        if ( layoutSection.pages != null ) {
            for ( int i = 0; i < layoutSection.pages.Count; i++ ) {
                layoutSection.pageAtIndex( i ).fontSize = fontSize;
            }
        }
    }

}
