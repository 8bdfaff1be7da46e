// Stand-in for UnityEngine's enums (only the values the game, the host and the tests use; DeviceOrientation.Unknown is a never-set field's value).
namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
	public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum FontStyle { Normal, Bold }
	public enum TextAnchor { UpperLeft, UpperRight }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum TextureWrapMode { Clamp }
	public enum TextureFormat { ARGB32 }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
	public enum FullScreenMovieControlMode { CancelOnInput }
	public enum FilterMode { Point }
}
