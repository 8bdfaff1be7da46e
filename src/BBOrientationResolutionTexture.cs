/*
 * After each orientation change, sets this object's UITexture to the texture for the controller's
 * resolution mode. The mode is already current, because the controller computes it before looping
 * over movers. Without a UITexture the method does nothing.
 */
using UnityEngine;

public class BBOrientationResolutionTexture : BBOrientationAnimation {
								
	public Texture lowRezTexture;	
	public Texture standardRezTexture;		
	public Texture highRezTexture;	
	
	public override void orientationDidChange () {
		UITexture texture = GetComponent<UITexture>();
		if(texture == null){
			return;
		}
		if(BBOrientationController.instance.resolutionMode == OrientationResolution.Low){
			texture.mainTexture = lowRezTexture;
			return;
		}
		if(BBOrientationController.instance.resolutionMode == OrientationResolution.Standard){
			texture.mainTexture = standardRezTexture;
			return;
		}
		if(BBOrientationController.instance.resolutionMode == OrientationResolution.High){
			texture.mainTexture = highRezTexture;
			return;
		}
	}
}
