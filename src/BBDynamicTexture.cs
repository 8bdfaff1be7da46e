using UnityEngine;

public class BBDynamicTexture : MonoBehaviour
{
	public Color color1 = Color.blue;
	public Color color2 = Color.red;
	Texture2D newTex;
	
	// Use this for initialization
	void Start()
	{	
		changeDiceColor( color1, color2 );
	}
	
	// Update is called once per frame
	void Update()
	{	
		changeDiceColor( color1, color2 );
		
		transform.Rotate( Vector3.one * 25.0f * Time.deltaTime );
	}
	
	/// <summary>
	/// Builds a 2x2 point-filtered texture, with the left column in color1 and the right column in
	/// color2. It uses the fields, not the parameters a and b, and repaints the one texture it
	/// creates on the first call.
	/// </summary>
	void changeDiceColor( Color a, Color b )
	{
		if( newTex == null )
			newTex = new Texture2D( 2, 2, TextureFormat.ARGB32, false );
		newTex.SetPixel( 0, 0, color1 );
		newTex.SetPixel( 0, 1, color1 );
		newTex.SetPixel( 1, 0, color2 );
		newTex.SetPixel( 1, 1, color2 );
		newTex.Apply( );
		
		newTex.filterMode = FilterMode.Point;
		newTex.wrapMode = TextureWrapMode.Clamp;
		
		renderer.material.mainTexture = newTex;
	}
}
