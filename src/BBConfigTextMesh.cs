using UnityEngine;

/// <summary>
/// TextMesh showing a config string, shrunk until it fits maxWidth.
/// </summary>
public class BBConfigTextMesh : MonoBehaviour {
    public string configKey;
    public Color textColor;
    public float maxWidth;
    TextMesh theMesh;

    void Start() 
    {
        theMesh = (TextMesh)GetComponent(typeof(TextMesh));
        theMesh.text = BBConfigManager.instance.stringForKey(configKey);
        Vector3 localScale = transform.localScale;
        // Shrinks in steps of 0.5 and stops at the last positive scale when maxWidth cannot be reached.
        while(renderer.bounds.size.x > maxWidth && localScale.x > 0.5f) {
            localScale.x -= 0.5f;
            localScale.y -= 0.5f;
            localScale.z -= 0.5f;
            transform.localScale = localScale;
        }
        BBFontController.setLabelFont(theMesh);
        // Sets the colour on this mesh's own material, once the label font has set the font's, so
        // meshes sharing a font keep their own colours.
        renderer.material.color = textColor;
        if(BBNotificationServer.instance != null) {
            BBNotificationServer.instance.addObserver(gameObject, "BBConfigDidUpdate");
        }
    }
    public void BBConfigDidUpdate() 
    {
        // Text updates on config change, but the width fit is not redone.
        theMesh.text = BBConfigManager.instance.stringForKey(configKey);
    }

}
