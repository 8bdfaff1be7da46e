// Stand-in for GoKit's tween extensions: linear localPosition / localEulerAngles tweens advanced by Engine each frame.
using System.Collections.Generic;
using UnityEngine;

public class GoTween
{
	internal static readonly List<GoTween> all = new List<GoTween>();
	Transform target;
	bool angles;
	Vector3 from, to;
	float duration, elapsed;

	internal static GoTween Start(Transform t, bool angles, float duration, Vector3 end)
	{
		all.RemoveAll(w => ReferenceEquals(w.target, t) && w.angles == angles);
		GoTween tw = new GoTween { target = t, angles = angles, from = angles ? t.localEulerAngles : t.localPosition, to = end, duration = duration };
		if (duration <= 0) tw.Apply(1);
		else all.Add(tw);
		return tw;
	}

	void Apply(float k)
	{
		Vector3 v = Vector3.Lerp(from, to, k);
		if (angles) target.localEulerAngles = v;
		else target.localPosition = v;
	}

	internal static void Advance(float dt)
	{
		foreach (GoTween tw in all.ToArray())
		{
			if (tw.target == null) { all.Remove(tw); continue; }
			tw.elapsed += dt;
			tw.Apply(tw.elapsed / tw.duration);
			if (tw.elapsed >= tw.duration) all.Remove(tw);
		}
	}
}

public static class GoKitTweenExtensions
{
	public static GoTween localPositionTo(this Transform self, float duration, Vector3 endValue) => GoTween.Start(self, false, duration, endValue);
	public static GoTween localEularAnglesTo(this Transform self, float duration, Vector3 endValue) => GoTween.Start(self, true, duration, endValue);
}
