/*
 * Lays out one page of text by placing pooled word objects on pooled line records. Layout fills
 * from the top-left corner of a pageWidth by pageHeight box centred on the page's transform. setup
 * fills both pools once, and clear resets the insertion point and hides every word before each new
 * layout. The add and break calls then move the insertion point downward and return false when
 * content would fall below the bottom edge. layoutLines finishes the page, and both pools grow on
 * demand and are reused across layouts.
 */
using UnityEngine;
using System.Collections;

public class BBLayoutPage : MonoBehaviour {

    public float pageWidth = 300;
    public float pageHeight = 460;

    /// <summary>
    /// Pooled line records; only entries below lineIndex belong to the current layout.
    /// </summary>
    private ArrayList lines = new ArrayList();
    /// <summary>
    /// Pooled word components; only entries below wordIndex are shown in the current layout, and
    /// clear hides the rest.
    /// </summary>
    private ArrayList words = new ArrayList();
    private ArrayList subViews = new ArrayList();
    public int startTokenIndex, endTokenIndex;
    public BBTextAlignment textAlignment = BBTextAlignment.JUSTIFY;

    public GameObject wordPrefab;
    private BBLayoutWord referenceWord;

    public Font font;
    public bool dynamicFonts = true;
    public float fontSize = 8;
    public float fontScaleFactor = 1;
    public bool dropShadow;

    /// <summary>
    /// lineHeight is the height passed to clear plus lineHeightAddition.
    /// </summary>
    float lineHeight;
    /// <summary>
    /// lineInsertion is the top-left of the next line in local space and moves down as content is
    /// added; lineInsertionStart keeps the top so addSpacer can measure how much height was used.
    /// </summary>
    Vector3 lineInsertion, lineInsertionStart;

    int lineIndex, wordIndex,
        lineHeightAddition;

    BBLayoutLine currentLine;

    public int pageNumber, pageCount;
    public bool isPlaceholder;

    void OnDrawGizmos() {
        Gizmos.color = new Color( 1, 0, 1, 0.25f );
        Gizmos.DrawCube( transform.position, new Vector3( pageWidth, pageHeight, 1 ) );
        Gizmos.DrawWireCube( transform.position, new Vector3( pageWidth, pageHeight, 1 ) );
        Gizmos.DrawWireCube( transform.position, new Vector3( pageWidth - 3, pageHeight - 3, 1 ) );
    }

    void Start() {
        // Only the per-page flag is switched off here; word sizing in nextAvailableWord reads the
        // global BBFontController flag.
        dynamicFonts = false;
        BBNotificationServer.instance.addObserver( gameObject, "BBUpdateFont" );

    }

    /// <summary>
    /// Must run before clear or any add call: it creates 10 line records and 20 word objects
    /// parented to this page, and both pools grow later as needed.
    /// </summary>
    public void setup() {
        //establish lines
        for ( int i = 0; i < 10; ++i ) {
            BBLayoutLine line = new BBLayoutLine();
            lines.Add( line );
        }

        // Without a prefab the lines exist but no words are pooled.
        if ( wordPrefab == null ) {
            print( "NO WORD PREFAB IN LAYOUT PAGE" );
            return;
        }

        //instantiate words
        for ( int i = 0; i < 20; ++i ) {
            GameObject wordObject = (GameObject)Instantiate( wordPrefab );
            wordObject.name = "word " + words.Count;
            wordObject.transform.parent = transform;
            BBLayoutWord word = (BBLayoutWord)wordObject.GetComponent( typeof( BBLayoutWord ) );
            words.Add( word );
        }

        lineIndex = 0;
        wordIndex = 0;

        lineHeightAddition = 5;

    }

    /// <summary>
    /// Example: newLineHeight 20 gives lineHeight 25, and a 300 by 460 page starts inserting at
    /// (-150, 230), its top-left corner.
    /// </summary>
    public void clear( float newLineHeight ) {

        lineHeight = newLineHeight;
        lineHeight += lineHeightAddition;

        lineInsertion = Vector3.zero;
        lineInsertion.x -= pageWidth / 2;
        lineInsertion.y += pageHeight / 2;

        lineInsertionStart = lineInsertion;

        lineIndex = 0;
        wordIndex = 0;

        currentLine = nextAvailableLine();

        // Hides all pooled words and empties their text so words from an earlier layout do not
        // show.
        foreach ( BBLayoutWord word in words ) {
            word.gameObject.SetActive( false );
            word.textMesh.text = string.Empty;
        }

        subViews.Clear();
    }

    public BBLayoutWord nextAvailableWord() {

        // Every pooled word is in use, so one more is created; the pool keeps it for later
        // layouts.
        if ( wordIndex == words.Count ) {
            GameObject wordObject = (GameObject)Instantiate( wordPrefab );
            wordObject.name = "word " + words.Count;
            wordObject.transform.parent = transform;
            BBLayoutWord word = (BBLayoutWord)wordObject.GetComponent( typeof( BBLayoutWord ) );
            words.Add( word );
        }

        BBLayoutWord ret = words[wordIndex++] as BBLayoutWord;
        ret.gameObject.SetActive( true );

        // Dynamic fonts set the TextMesh font size and scale by fontScaleFactor; static fonts
        // scale the transform by fontSize instead.
        if ( BBFontController.instance.dynamicFonts ) {
            ret.setFontSize( fontSize );
            ret.transform.localScale = Vector3.one * fontScaleFactor;
        } else {
            ret.setStaticFontSize( fontSize );
        }

        return ret;

    }

    /// <summary>
    /// Resets the next pooled line, creating one if the pool is used up, to start at the current
    /// insertion point with this page's width, alignment and height.
    /// </summary>
    public BBLayoutLine nextAvailableLine() {

        if ( lineIndex == lines.Count ) {
            BBLayoutLine newLine = new BBLayoutLine();
            lines.Add( newLine );
        }

        BBLayoutLine ret = lines[lineIndex] as BBLayoutLine;
        ret.width = pageWidth;
        ret.clearToPoint( lineInsertion );
        ret.textAlignment = textAlignment;
        ret.height = lineHeight;

        // Space width is a sixth of the line height cut to an int, with values below 5 replaced by
        // 6. Example: lineHeight 25 gives 4, so 6; lineHeight 42 gives 7.
        int spacer = (int)( lineHeight / 6.0f );
        if ( spacer < 5 ) spacer = 6;
        ret.spaceWidth = spacer;

        lineIndex++;

        return ret;
    }

    /// <summary>
    /// Returns false only when the word fits neither on the current line nor on a new one, so the
    /// caller keeps the token for the next page.
    /// </summary>
    public bool addWord( string content ) {

        BBLayoutWord word = nextAvailableWord();
        word.textMesh.text = content;
        word.textMesh.font = font;
        word.gameObject.renderer.material = font.material;

        // Bold style stands in for the drop shadow only with dynamic fonts; otherwise fontStyle is
        // left untouched.
        if ( BBFontController.instance.dynamicFonts ) {

            if ( dropShadow ) {
                word.textMesh.fontStyle = FontStyle.Bold;
            } else {
                word.textMesh.fontStyle = FontStyle.Normal;
            }
        }

        word.dropShadow = dropShadow;

        if ( currentLine.addWord( word ) ) return true;

        if ( !addNewLine() ) {  //rolled past the end of the page
            // The word is handed back hidden and empty, but wordIndex stays advanced.
            word.gameObject.SetActive( false );
            word.textMesh.text = string.Empty;
            return false;
        }

        currentLine.addWord( word );


        return true;
    }

    public bool addNewLine() {

        if ( wordIndex == 0 ) return true;

        lineInsertion.y -= lineHeight;
        if ( lineInsertion.y - lineHeight < pageHeight / -2 ) {
            return false;
        }

        currentLine = nextAvailableLine();

        return true;
    }

    public void layoutLines() {
        addClearLine();

        for ( int i = 0; i < lineIndex; ++i ) {
            BBLayoutLine line = lines[i] as BBLayoutLine;
            line.layout();
        }
    }
    
    /// <summary>
    /// Measures how far content reaches down from the top and, if the space left is at least the
    /// configured cutoff, shows a spacer texture centred in it. Example: page 460, 300 used:
    /// remainder 160, insert.y -70, bar at -150.
    /// </summary>
    public void addSpacer() {

        float adjustedLine = lineInsertionStart.y - lineInsertion.y;
        float remainder = pageHeight - adjustedLine;

        Vector3 insert = Vector3.zero;
        insert.y = pageHeight / 2.0f - adjustedLine;

        if ( remainder < BBConfigManager.instance.floatForKey( "unitySpacerPositionCutoff" ) ) return;

        Vector3 spacerBar = insert;
        spacerBar.x = 0;
        spacerBar.z = 0;

        spacerBar.y -= remainder / 2.0f;

        BBSpacerController.instance.showTextureAtPoint( spacerBar, gameObject );

    }
    
    /// <summary>
    /// Adds a gap of a third of a line; the result is false when a full line would no longer fit,
    /// with the insertion point already moved.
    /// </summary>
    public bool addClearLine() {

        if ( wordIndex == 0 ) return true;

        lineInsertion.y -= lineHeight / 3.0f;
        if ( lineInsertion.y - lineHeight < pageHeight / -2 ) return false;

        return true;
    }

    /// <summary>
    /// Marks the current line as ending in a break; ignored before any word is on the page.
    /// </summary>
    public bool addLinebreak() {
        if ( wordIndex == 0 ) return true;
        currentLine.linebreak = true;
        return true;
    }

    public bool addIndent() {
        // Indent width is fixed at 30 units and is applied even on an empty page.
        currentLine.addIndent( 30 );
        return true;
    }

    /// <summary>
    /// Works like addWord, but places a link button together with a word showing its text; the
    /// button joins subViews only once it is placed.
    /// </summary>
    public bool addButtonView( BBLayoutImage subview, string word ) {

        subview.transform.parent = transform;

        BBLayoutWord wordImg = nextAvailableWord();
        wordImg.textMesh.text = word;
        wordImg.textMesh.font = font;
        wordImg.gameObject.renderer.material = font.material;

        // The global flag, as addWord uses, so a pooled word does not keep an old style.
        if ( BBFontController.instance.dynamicFonts ) {

            if ( dropShadow ) {
                wordImg.textMesh.fontStyle = FontStyle.Bold;
            } else {
                wordImg.textMesh.fontStyle = FontStyle.Normal;
            }
        }

        wordImg.dropShadow = dropShadow;

        if ( currentLine.addButtonView( subview, wordImg ) ) {
            subViews.Add( subview );
            return true;
        }

        if ( !addNewLine() ) {  //rolled past the end of the page
            wordImg.gameObject.SetActive( false );
            wordImg.textMesh.text = string.Empty;
            return false;
        }

        currentLine.addButtonView( subview, wordImg );
        subViews.Add( subview );

        return true;
    }

    /// <summary>
    /// Places an inline image centred horizontally below the insertion point, with configured gaps
    /// above it (only after text) and below it. Example: insertion y 100, image height 80: centre
    /// at y 60.
    /// </summary>
    public bool addImageView( BBInlineImage theImage ) {

        // The gap above is taken before the fit test and stays taken if the image does not fit.
        if ( wordIndex > 0 ) {  //space out from text
            lineInsertion.y -= BBConfigManager.instance.floatForKey( "imageSpaceAbove" );
        }

        if ( lineInsertion.y - theImage.finalHeight < pageHeight / -2 ) {
            return false;
        }

        float adjustedPageHeight = pageHeight / 2.0f;
        float adjustedLineHeight = adjustedPageHeight - lineInsertion.y;
        Vector3 myPos = Vector3.zero;
        myPos.y = adjustedPageHeight - adjustedLineHeight;
        myPos.y -= theImage.finalHeight / 2.0f;

        theImage.transform.parent = transform;
        theImage.transform.localPosition = myPos;

        // The image sets up its collider if it handles this message; no receiver is required.
        theImage.gameObject.SendMessage( "placeRemoteCollider", SendMessageOptions.DontRequireReceiver );

        lineInsertion.y -= theImage.finalHeight;
        lineInsertion.y -= BBConfigManager.instance.floatForKey( "imageSpaceBelow" );
        // The line above the image ends there and is laid out now, before it is taken for the text
        // that restarts below the image and its bottom spacing.
        currentLine.linebreak = true;
        currentLine.layout();
        currentLine.clearToPoint( lineInsertion );

        return true;
    }

}
