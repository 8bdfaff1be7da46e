/*
 * Wraps one TextMesh word for layout: it sizes the word for static or dynamic fonts, squeezes it
 * horizontally and reports its rendered width.
 */
using UnityEngine;

public class BBLayoutWord : MonoBehaviour {

    public TextMesh textMesh;
    public bool dropShadow;

    void Awake() {
        textMesh = (TextMesh)GetComponent( typeof( TextMesh ) );
    }

    public void setStaticFontSize( float fontSize ) {

        transform.localScale = Vector3.one * fontSize;
        textMesh.characterSize = BBFontController.staticFontCharacterSize;

    }

    public void setFontSize( float fontSize ) {

        textMesh.characterSize = 10.0f;
        textMesh.fontSize = (int)fontSize;
        transform.localScale = Vector3.one;

    }

    /// <summary>
    /// Multiplies only the x scale, so repeated calls compound; setFontSize and setStaticFontSize
    /// reset the scale.
    /// </summary>
    public void compress( float factor ) {
        Vector3 curScale = transform.localScale;
        curScale.x *= factor;
        transform.localScale = curScale;
    }

    public float wordWidth() {
        return renderer.bounds.size.x;
    }
}
