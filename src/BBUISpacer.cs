/*
 * Places this object horizontally at a fraction of the game width, centred on zero.
 */
using UnityEngine;

public class BBUISpacer : MonoBehaviour {
    float pixelJitter;
    public float normalizedXPosition = 0.5f;

    void Start() 
    {
        float gameHeight = BBGameScreen.Height();
        float aspectRatio = (float)BBGameScreen.Height() / (float)BBGameScreen.Width();
        // Dividing the height by height/width gives the game width back.
        float gameWidth = gameHeight / aspectRatio;

        Vector3 localPosition = transform.localPosition;
        // 0.5 gives x = 0, 0 gives -width/2 and 1 gives +width/2.
        localPosition.x = gameWidth/ -2f + normalizedXPosition * gameWidth;
        localPosition.x += UnityEngine.Random.Range(-pixelJitter / 2f, pixelJitter / 2f);
        transform.localPosition = localPosition;
    }
}
