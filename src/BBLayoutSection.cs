/*
 * Breaks a BBSection's token list into BBLayoutPage objects, one page per layoutNextPage call,
 * after prepareLayout resets the counters. Tokens are strings (words), BBStoryLink links or
 * Hashtable tags, and handleTag applies tags that change font, alignment, filtering and breaks.
 * tokenIndex carries the position from one page to the next. Pages are pooled in pages, with
 * pageIndex counting those laid out; spare pages and the single shared placeholder are parked out
 * of view. positionPageAtIndex lines pages up, in pairs in landscape.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BBLayoutSection {
    #region inspector
    public float pageDistance;
    public float pageWidth = 400;
    public float columnDistance;
    public GameObject pagePrefab;
    public GameObject placeholderPrefab;
    public GameObject wordPrefab;
    public GameObject pageHolder;
    public BBLayoutLinkManager linkManager;
    public BBLayoutImageManager imageManager;
    public Font normalFont, boldFont, italicFont, currentFont;
    public float fontSize, fontScaleFactor;
    #endregion
    /// <summary>
    /// Pooled pages; the first pageIndex entries belong to the current layout, including a
    /// placeholder if one was inserted.
    /// </summary>
    public ArrayList pages = new ArrayList();
    public int pageIndex;
    int tokenIndex;
    public BBTextAlignment textAlignment;
    bool boldRequiresDropshadow;
    bool bold;
    /// <summary>
    /// While true, every token is skipped until a filter tag clears it.
    /// </summary>
    bool filterIsActive;
    /// <summary>
    /// Set for a page's retry so that soft pagebreak tags end the page.
    /// </summary>
    bool forceAllPageBreaks;

    public float lineHeight;

    /// <summary>
    /// Page on which a soft pagebreak tag was seen; if that page then overflows, it is laid out
    /// again with forceAllPageBreaks.
    /// </summary>
    BBLayoutPage pageBreakPage;
    BBLayoutPage thisPage;
    BBLayoutPage placeholderPage;

    /// <summary>
    /// Carries an indent across a page boundary so a paragraph that starts at the end of one page
    /// keeps its indent on the next.
    /// </summary>
    public bool lastTagWasIndent;

    public BBSection section;

    public BBLayoutPage pageAtIndex( int aPageIndex ) {
        return pages[aPageIndex] as BBLayoutPage;
    }

    /// <summary>
    /// Counts all pages laid out so far, placeholders included.
    /// </summary>
    public int pageCount() {
        return pageIndex;
    }

    public void insertPlaceholderAtBeginning() {

        insertPlaceholder( 0 );

    }

    public void addPlaceholderToEnd() {
        insertPlaceholder( pageIndex );
    }

    /// <summary>
    /// Reuses one placeholder instance, created on first need, inserts it into pages and counts it
    /// as laid out.
    /// </summary>
    public void insertPlaceholder( int index ) {

        if ( placeholderPage == null ) {

            GameObject pageObject = (GameObject)UnityEngine.Object.Instantiate( placeholderPrefab );
            pageObject.name = "placeholderPage";

            pageObject.transform.parent = pageHolder.transform;

            placeholderPage = (BBLayoutPage)pageObject.GetComponent( typeof( BBLayoutPage ) );

        }

        pages.Insert( index, placeholderPage );
        positionPageAtIndex( placeholderPage, pageIndex );
        pageIndex++;

    }

    /// <summary>
    /// Must precede the first layoutNextPage of a section. With pageIndex at 0, parkUnused parks
    /// every pooled page before the placeholder is taken out of pages.
    /// </summary>
    public void prepareLayout( BBSection theSection ) {

        section = theSection;

        tokenIndex = 0;
        pageIndex = 0;

        parkUnused();

        BBSpacerController.instance.clearSpacers( section.sectionID );

        pages.Remove( placeholderPage );
        parkPage( placeholderPage );

        forceAllPageBreaks = false;

        lastTagWasIndent = false;

        linkManager.clearLinks();

    }

    /// <summary>
    /// When the layout is one text page plus the placeholder, swaps their positions so the text
    /// page sits at index 1.
    /// </summary>
    public void flipPages() {

        if ( pageIndex == 2 && pageAtIndex( 1 ).isPlaceholder ) {

            BBSpacerController.instance.clearSpacers( section.sectionID );

            positionPageAtIndex( pageAtIndex( 0 ), 1 );
            positionPageAtIndex( pageAtIndex( 1 ), 0 );

        }

    }

    /// <summary>
    /// Restores per-page defaults, so each page starts justified in the normal font, not bold, with
    /// no pagebreak seen; it ends with boldRequiresDropshadow true.
    /// </summary>
    public void resetPageLayout() {

        pageBreakPage = null;
        textAlignment = BBTextAlignment.JUSTIFY;
        currentFont = normalFont;
        boldRequiresDropshadow = false;
        bold = false;

        boldRequiresDropshadow = true;

    }

    /// <summary>
    /// Each token either succeeds and advances tokenIndex or ends the page, and the failing token
    /// stays at tokenIndex to open the next page. Returns true while tokens remain and false at the
    /// end or with no page.
    /// </summary>
    public bool layoutNextPage() {

        if ( tokenIndex == section.tokenList.Count ) return false;

        forceAllPageBreaks = false;

        resetPageLayout();

        thisPage = nextAvailablePage();
        if ( thisPage == null ) return false;

        object obj;
        bool success = false;
        // Start position and filter state are saved so an overflow retry can replay this page from
        // its first token.
        int previousTokenIndex = tokenIndex;
        bool previousFilterIsActive = filterIsActive;

        if ( lastTagWasIndent ) {
            thisPage.addIndent();
        }

        while ( tokenIndex < section.tokenList.Count ) {

            bool indentBefore = lastTagWasIndent;
            lastTagWasIndent = false;
            obj = section.tokenList[tokenIndex];
            success = false;

            // Tags are handled before the filter test so a filter tag can switch filtering off.
            if ( obj is Hashtable && handleTag( obj as Hashtable ) ) {
                success = true;
            }

            // handleTag returns true for every tag while a filter is active, so all tokens are
            // consumed without effect.
            if ( filterIsActive ) {
                tokenIndex++;
                continue;
            }

            if ( obj is string && thisPage.addWord( obj as string ) ) {
                success = true;
            }


            if ( obj is BBStoryLink && handleLink( obj as BBStoryLink ) ) {
                success = true;
            }

            if ( success ) {
                tokenIndex++;
                continue;
            }

            // The retry keeps forceAllPageBreaks set, and in that mode a pagebreak tag never sets
            // pageBreakPage, so a page is retried at most once.
            if ( pageBreakPage == thisPage ) {
                forceAllPageBreaks = true;
                resetPageLayout();
                tokenIndex = previousTokenIndex;
                filterIsActive = previousFilterIsActive;
                resetPage( thisPage );                   //try again with pagebreaks nuked
                continue;
            }

            // The token that did not fit opens the next page, with the indent that came before it.
            lastTagWasIndent = indentBefore;
            break;
        }


        // The last page of the section marks its final line as ending in a break.
        if ( tokenIndex >= section.tokenList.Count ) {
            thisPage.addLinebreak();
        }

        thisPage.layoutLines();
        positionPageAtIndex( thisPage, pageIndex );
        pageIndex++;

        if ( tokenIndex < section.tokenList.Count ) return true;

        return false;
    }

    /// <summary>
    /// Creates, sets up and pools a new page when all pooled pages are in use, then resets it with
    /// the current font state.
    /// </summary>
    public BBLayoutPage nextAvailablePage() {

        if ( pageIndex == pages.Count ) {
            GameObject pageObject = (GameObject)UnityEngine.Object.Instantiate( pagePrefab );
            pageObject.name = "page_" + pageIndex;
            pageObject.transform.parent = pageHolder.transform;
            BBLayoutPage newPage = (BBLayoutPage)pageObject.GetComponent( typeof( BBLayoutPage ) );
            newPage.pageWidth = pageWidth;
            newPage.setup();
            pages.Add( newPage );
        }

        BBLayoutPage ret = pages[pageIndex] as BBLayoutPage;
        resetPage( ret );

        return ret;
    }

    public void resetPage( BBLayoutPage thePage ) {

        thePage.font = currentFont;
        thePage.fontSize = fontSize;
        thePage.fontScaleFactor = fontScaleFactor;
        thePage.dropShadow = false;

        thePage.pageWidth = pageWidth;

        // A drop shadow is given only while the bold font is active.
        if ( bold ) thePage.dropShadow = boldRequiresDropshadow;

        thePage.textAlignment = textAlignment;
        thePage.clear( lineHeight );

    }

    /// <summary>
    /// Landscape pairs pages: with pageDistance 800 and columnDistance 200, index 2 goes to x 1400
    /// and index 3 to 1800. Portrait spaces pages 2 * columnDistance apart. pageCount records
    /// pageIndex at call time.
    /// </summary>
    public void positionPageAtIndex( BBLayoutPage thePage, int index ) {

        Vector3 newPosition = Vector3.zero;
        if ( BBOrientationController.instance.isLandscape ) {
            if ( index % 2 == 0 ) {  //right side
                newPosition.x += pageDistance * index;
                newPosition.x -= columnDistance;
            } else {
                newPosition.x += pageDistance * ( index - 1 );
                newPosition.x += columnDistance;
            }
        } else {
            newPosition.x += columnDistance * 2 * index;
        }
        thePage.gameObject.transform.localPosition = newPosition;

        thePage.pageNumber = index + 1;
        thePage.pageCount = pageIndex;

        if ( !thePage.isPlaceholder ) {
            thePage.addSpacer();
        }

    }

    public void parkUnused() {
        for ( int i = pageIndex; i < pages.Count; i++ ) {
            BBLayoutPage thePage = pages[i] as BBLayoutPage;
            parkPage( thePage );

        }
    }

    public void parkPage( BBLayoutPage thePage ) {

        // The placeholder may not exist yet when prepareLayout parks it.
        if ( thePage == null ) return;

        // Parked pages are moved 1000 units below rather than deactivated.
        thePage.gameObject.transform.localPosition = Vector3.down * 1000;
    }

    #region TAG Handling
    public bool handleLink( BBStoryLink link ) {

        BBLayoutImage newLink = linkManager.buttonForStorylink( link );

        // The button's label is the last entry of linkWords.
        string content = link.linkWords[link.linkWords.Count - 1] as string;

        return thisPage.addButtonView( newLink, content );
    }

    public bool handleImage( Hashtable record ) {

        BBInlineImage newImage = imageManager.imageForRecord( record );

        // The achievement is granted for the image value even when no image is returned.
        BBAchievementController.instance.gainAchievementWithImage( record["value"] as string );

        // A missing image counts as handled, so layout carries on.
        if ( newImage == null )
            return true;

        return thisPage.addImageView( newImage );
    }

    /// <summary>
    /// Returns false only when the tag ends the page; every other tag, known or not, counts as
    /// consumed.
    /// </summary>
    public bool handleTag( Hashtable record ) {

        string recordType = record["type"] as string;

        // checkFilter's result decides whether the following tokens are skipped.
        if ( recordType == "filter" ) { // better be nested inside of a filter
            filterIsActive = BBConfigManager.checkFilter( record );
            return true;
        }

        // While filtering, every other tag is consumed without effect.
        if ( filterIsActive ) return true;

        if ( recordType == "parabreak" ) {
            thisPage.addLinebreak();
            thisPage.addClearLine();
            // No room for the new line: the page ends here and the break, with its indent, opens the next.
            if ( !thisPage.addNewLine() ) return false;
            thisPage.addIndent();

            lastTagWasIndent = true;
            return true;
        }

        if ( recordType == "linebreak" ) {
            thisPage.addLinebreak();
            return true;
        }

        if ( recordType == "indent" ) {
            thisPage.addIndent();
            lastTagWasIndent = true;
            return true;
        }

        if ( recordType == "clearline" ) {
            thisPage.addLinebreak();
            thisPage.addClearLine();
            // The new-line result is ignored, so a clearline tag never ends the page.
            thisPage.addNewLine();
            return true;
        }

        if ( recordType == "image" ) {
            return handleImage( record );
        }

        if ( recordType == "font" ) {
            // Each font tag starts from the normal, non-bold font; values other than italic and
            // bold leave it normal.
            currentFont = normalFont;
            bold = false;
            thisPage.dropShadow = false;

            string fontType = record["value"] as string;
            if ( fontType == "italic" ) currentFont = italicFont;

            if ( fontType == "bold" ) {
                currentFont = boldFont;
                bold = true;
                thisPage.dropShadow = boldRequiresDropshadow;
            }

            thisPage.font = currentFont;
        }

        if ( recordType == "forcePagebreak" ) {
            // A forced break ends the page; it is no overflow, so an earlier soft break does not retry it.
            pageBreakPage = null;
            tokenIndex++;
            return false;
        }

        // On the first pass a soft break only records the page; during a retry it ends the page
        // after consuming the tag.
        if ( recordType == "pagebreak" ) {
            if ( forceAllPageBreaks ) {
                tokenIndex++;
                return false;
            }
            pageBreakPage = thisPage;
            return true;
        }

        if ( recordType == "align" ) {
            // Values other than left and center mean justified.
            textAlignment = BBTextAlignment.JUSTIFY;
            string alignType = record["value"] as string;
            if ( alignType == "left" ) textAlignment = BBTextAlignment.LEFT;
            if ( alignType == "center" ) textAlignment = BBTextAlignment.CENTER;

            thisPage.textAlignment = textAlignment;
            return true;
        }

        return true;
    }
    #endregion
}
