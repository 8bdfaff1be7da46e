/*
 * Lays out one line of words and link buttons. Callers reset it with clearToPoint, add words with
 * addWord, or a word plus its button with addButtonView, until one returns false, and then call
 * layout. Each added item goes at a running insertion point and its width joins a running total.
 * The fit checks may accept a slight overflow by setting a compress factor below 1. layout sends
 * compress to each item and repositions the items for the line's alignment.
 */
using UnityEngine;
using System.Collections;

public class BBLayoutLine {
	public float width;
	public float height;
	public int spaceWidth = 2;

	/// <summary>
	/// Holds BBLayoutWord and BBLayoutImage components in placement order; the layout code tells
	/// them apart by exact type.
	/// </summary>
	ArrayList words = new ArrayList();
	public int inlineYOffset;

	public Vector3 drawPoint;
	Vector3 insertionPoint;
	
	/// <summary>
	/// Drops below 1 after a fit check accepts an overflow; layoutJustify may raise it to 1.1 when
	/// gaps would be too wide.
	/// </summary>
	float wordCompressFactor = 1f;
	
	public float totalWordWidth;
	
	/// <summary>
	/// Extra width that a squeezed line with a button may run past its width.
	/// </summary>
	public float imageOverlineThreshold = 21f;
	public float spaceWidthCompressionMax = 0.6f;
	/// <summary>
	/// Gap width at which justification stretches the words instead of widening the gaps.
	/// </summary>
	public float uglySpaceThreshold = 20f;
	
	public bool linebreak;
	/// <summary>
	/// Right edge of the line, fixed by clearToPoint from the width at that moment.
	/// </summary>
	float maxX;
	
	public BBTextAlignment textAlignment = BBTextAlignment.JUSTIFY;
	
	/// <summary>
	/// Set to -5 when a button was fitted by trimming 5 units; imageOffset then shifts every button
	/// on the line left by 5.
	/// </summary>
	float squeezyImageXOffset;
	bool hasImage;
	
	public void clearToPoint(Vector3 newDrawPoint) {
		words.Clear();
		drawPoint = newDrawPoint;
		insertionPoint = newDrawPoint;
		wordCompressFactor = 1f;
		totalWordWidth = 0f;
		squeezyImageXOffset = 0f;
		linebreak = false;
		hasImage = false;
		maxX = drawPoint.x + width;
	}
	
	public bool addWord(BBLayoutWord word) {
		if (linebreak) {
			return false;
		}
		
		float wordWidth = word.wordWidth();
		if (!canISqueezeItIn(wordWidth)) {
			return false;
		}
		
		// Placed at the left-aligned spot for now; layout may move it later.
		word.gameObject.transform.localPosition = insertionPoint;
		words.Add(word);
		totalWordWidth = totalWordWidth + wordWidth;
		insertionPoint.x = insertionPoint.x + wordWidth + spaceWidth;
		return true;
	}
	
	public void layout() {
		// Compression is sent before any repositioning because layoutJustify reads each word's
		// renderer bounds.
		if (wordCompressFactor < 1) {
			foreach (MonoBehaviour word in words) {
				word.SendMessage("compress",wordCompressFactor,SendMessageOptions.DontRequireReceiver);
			}
		}
		// A line that took its last word in on the slack is full: it closes up as a justified line
		// does, or it would run past the width.
		if (textAlignment != BBTextAlignment.JUSTIFY && wordCompressFactor < 1) {
			layoutJustify();
			return;
		}
		// Left-aligned lines keep the positions that addWord gave them.
		if (textAlignment == BBTextAlignment.LEFT) {
			return;
		}
		
		if (textAlignment == BBTextAlignment.CENTER) {
			layoutCenterAlign();
			return;
		}
		
		if (textAlignment == BBTextAlignment.JUSTIFY) {
			layoutJustify();
			return;
		}
	}
	
	public void layoutCenterAlign() {
		// Centers by halving the leftover space. insertionPoint ends one space past the last item,
		// so that space is added back. With maxX 300 and insertionPoint 262, diff is (38 + 2) / 2
		// = 20.
		float diff = maxX - insertionPoint.x;
		diff += spaceWidth;
		diff /= 2;
		
		Vector3 tmpVect;
		foreach (MonoBehaviour word in words) {
			tmpVect = word.gameObject.transform.localPosition;
			tmpVect.x += diff;
			word.gameObject.transform.localPosition = tmpVect;
		}
	}
	
	/// <summary>
	/// Spreads the leftover width across the gaps, stretching items to 1.1 when the gaps would
	/// reach uglySpaceThreshold, and places the items from drawPoint.
	/// </summary>
	public void layoutLeftAlign() {
		float spaceDifference = width - (totalWordWidth*wordCompressFactor);
		spaceDifference = spaceDifference / (words.Count -1);

		if (spaceDifference >= uglySpaceThreshold) {
			wordCompressFactor = 1.1f;
			spaceDifference = width - (totalWordWidth*wordCompressFactor);
			spaceDifference = spaceDifference / (words.Count -1);
		
			foreach (MonoBehaviour word in words) {
				word.SendMessage("compress",wordCompressFactor,SendMessageOptions.DontRequireReceiver);
			}
		}
		
		Vector3 tmpVect = drawPoint;
		foreach (MonoBehaviour aMonoWord in words) {
			if (aMonoWord.GetType() == typeof(BBLayoutWord)) {
				aMonoWord.gameObject.transform.localPosition = tmpVect;
				tmpVect.x = tmpVect.x + (aMonoWord.gameObject.renderer.bounds.size.x + spaceDifference);
				continue;
			}
			
			if (aMonoWord.GetType() == typeof(BBLayoutImage)) {
				BBLayoutImage anImage = aMonoWord as BBLayoutImage;
				float imageWidth = anImage.pixelWidth();
				aMonoWord.gameObject.transform.localPosition = tmpVect + imageOffset(anImage);
				tmpVect.x = tmpVect.x + imageWidth + spaceDifference;
				continue;
			}
			
		}
		
	}
	
	public void layoutJustify() {
		// A hard-broken line that needed no squeeze, or a lone word, stays left-aligned instead of
		// being stretched.
		if ((linebreak && wordCompressFactor >= 1f) || words.Count == 1) {
			return;
		}
		
		// For width 300, with items totaling 240 over 5 items, each of the 4 gaps is 60 / 4 = 15.
		float spaceDifference = width - (totalWordWidth*wordCompressFactor);
		// A squeezed line with a button may use the extra imageOverlineThreshold, matching what
		// willImageFit allowed.
		if (hasImage && (wordCompressFactor < 1f)) {
			spaceDifference = width + imageOverlineThreshold - (totalWordWidth*wordCompressFactor);
		}
		
		
		spaceDifference = spaceDifference / (words.Count -1);

		// Gaps this wide stretch every item to 1.1 and are recomputed from the stretched total.
		// For example, width 300 and a total of 250 over 2 items give a gap of 50; after the
		// stretch the gap is 300 - 275 = 25.
		if (spaceDifference >= uglySpaceThreshold) {
			wordCompressFactor = 1.1f;
			spaceDifference = width - (totalWordWidth*wordCompressFactor);
			spaceDifference = spaceDifference / (words.Count -1);
		
			foreach (MonoBehaviour word in words) {
				word.SendMessage("compress",wordCompressFactor,SendMessageOptions.DontRequireReceiver);
			}
		}
		
		Vector3 tmpVect = drawPoint;
		
		// Snaps y to a whole screen pixel, with 768 units over screenHeight pixels and y measured
		// from -384. At screenHeight 1536 a pixel is 0.5 units, so y 10.3 gives 394.3 / 0.5 =
		// 788.6, which rounds to 789 and ends as y 10.5.
		float pixelWidth = 768f/BBOrientationController.screenHeight;
		float onPixelY = (tmpVect.y + 384f)/pixelWidth;
		onPixelY = Mathf.RoundToInt(onPixelY)*pixelWidth;
		tmpVect.y = onPixelY - 384f;
		
		foreach (MonoBehaviour aMonoWord in words) {
			// Words advance by their renderer width plus the gap; buttons advance by pixelWidth
			// and are lifted by imageOffset.
			if (aMonoWord.GetType() == typeof(BBLayoutWord)) {
				aMonoWord.gameObject.transform.localPosition = tmpVect;
				tmpVect.x = tmpVect.x + (aMonoWord.gameObject.renderer.bounds.size.x + spaceDifference);
				continue;
			}
			
			if (aMonoWord.GetType() == typeof(BBLayoutImage)) {
				BBLayoutImage anImage = aMonoWord as BBLayoutImage;
				float imageWidth = anImage.pixelWidth();
				aMonoWord.gameObject.transform.localPosition = tmpVect + imageOffset(anImage);
				tmpVect.x = tmpVect.x + imageWidth + spaceDifference;
				continue;
			}
			
		}
	}
	
	/// <summary>
	/// Shifts the start and narrows the width but leaves maxX as it is. It must follow
	/// clearToPoint, which resets both points.
	/// </summary>
	public void addIndent(int indentWidth) {
		drawPoint.x = drawPoint.x + indentWidth;
		insertionPoint.x = insertionPoint.x + indentWidth;
		width -= indentWidth;
	}
	
	/// <summary>
	/// Lifts a button by a quarter of its sprite height and applies any -5 squeeze shift.
	/// </summary>
	public Vector3 imageOffset(BBLayoutImage image) {
		Vector3 offsetVector = Vector3.zero;
		UIImageButton anImageButton = image.gameObject.GetComponent<UIImageButton>();
		UISprite aSprite = anImageButton.target;
		offsetVector.y += aSprite.transform.localScale.y/4;
		offsetVector.x += squeezyImageXOffset;
		return offsetVector;
	}
	
	public bool addButtonView(BBLayoutImage subview, BBLayoutWord word) {
		if (linebreak) {
			return false;
		}
		
		UIImageButton anImageButton = subview.gameObject.GetComponent<UIImageButton>();
		UISprite aSprite = anImageButton.target;
		float spriteWidth = aSprite.transform.localScale.x;
		float wordWidth = word.wordWidth();
		if (!willImageFit(wordWidth, spriteWidth)) {
			return false;
		}

		// The word is placed only after the fit check on word and button together, so neither
		// lands alone; a word that does not fit takes its button with it to the next line.
		if (!addWord(word)) {
			return false;
		}
		// Steps back over the space that addWord left, so the button sits flush against its word.
		insertionPoint.x = insertionPoint.x - spaceWidth;
		subview.gameObject.transform.localPosition = insertionPoint + imageOffset(subview);

		subview.gameObject.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
		
		words.Add(subview);
		// The button's width counts in totalWordWidth, so justification treats it like a word.
		totalWordWidth = totalWordWidth + spriteWidth;
		insertionPoint.x = insertionPoint.x + spriteWidth + spaceWidth;
		hasImage = true;
		return true;
	}
	
	/// <summary>
	/// Tries looser fits in turn: plain room up to maxX, then an overflow within the slack (0.6 of
	/// a space per placed item), then the line's total width shrunk by 1% or 2%. With 5 items the
	/// slack is 5 * 2 * 0.6 = 6, so a word ending 4 past maxX is accepted at 0.99. A later roomy
	/// word does not reset the factor to 1.
	/// </summary>
	public bool canISqueezeItIn(float wordWidth) {
		if ((wordWidth + insertionPoint.x) <= maxX) {
				return true;
		}
		
		float slackThreshold = (float)words.Count * (float)spaceWidth * spaceWidthCompressionMax;
		if ((wordWidth + insertionPoint.x) <= (maxX + slackThreshold)) {
			wordCompressFactor = 0.99f;
			return true;
		}
		
		float widthFactor = (wordWidth + totalWordWidth + slackThreshold);
		
		if ((widthFactor * 0.99f) < width) {
			wordCompressFactor = 0.99f;
			return true;
		}
		
		if ((widthFactor * 0.98f) < width) {
			wordCompressFactor = 0.98f;
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Checks the word and button together against maxX plus the slack, then against width plus
	/// imageOverlineThreshold at 0.99. Last, it treats the button as 5 units narrower, which also
	/// records the -5 shift.
	/// </summary>
	public bool willImageFit(float wordWidth, float imageWidth) {
		float slackThreshold = (float)words.Count * (float)spaceWidth * spaceWidthCompressionMax;
		if ((imageWidth + wordWidth + insertionPoint.x) <= (maxX + slackThreshold)) {
			return true;
		}

		float widthFactor = (wordWidth + totalWordWidth + slackThreshold + imageWidth);
		if ((widthFactor * 0.99f) <= (width + imageOverlineThreshold)) {
			wordCompressFactor = 0.99f;
			return true;
		}

		widthFactor = (wordWidth + totalWordWidth + slackThreshold + imageWidth - 5);
		if ((widthFactor * 0.99f) <= (width + imageOverlineThreshold)) {
			wordCompressFactor = 0.99f;
			squeezyImageXOffset = -5;
			return true;
		}
// this is an attempt to keep those three dot images  from creeping out to the image threshold.		
		return false;
	}
}
