using UnityEngine;

/// <summary>
/// Base of the objects that BBOrientationController moves when the screen turns. It registers in
/// Start, after setupAnimation, and deregisters when destroyed.
/// </summary>
public class BBOrientationAnimation : MonoBehaviour
{
	protected void Start()
	{
		setupAnimation();
		BBOrientationController.registerMover(this);
	}

	protected void OnDestroy()
	{
		BBOrientationController.deregisterMover(this);
	}

	public virtual void setupAnimation()
	{
	}

	public virtual void orientationWillChange()
	{
	}

	public virtual void moveToLerp(float lerpValue)
	{
	}

	public virtual void orientationDidChange()
	{
	}
}
