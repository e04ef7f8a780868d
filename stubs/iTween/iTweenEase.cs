// Stands in for iTween: its ease curves (Robert Penner's equations, as fractions of the way) and the Catmull-Rom path of MoveTo "path".
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class iTween
{
	/// <summary>The eased fraction for t in [0, 1]; 0 at t = 0 and 1 at t = 1 (between, some overshoot).</summary>
	static float Ease(EaseType type, float t)
	{
		const float HalfPi = (float)(Math.PI / 2), TwoPi = (float)(Math.PI * 2);
		float v;
		switch (type)
		{
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return -t * (t - 2f);
			case EaseType.easeInOutQuad:
				v = t * 2f;
				if (v < 1f) return 0.5f * v * v;
				v--;
				return -0.5f * (v * (v - 2f) - 1f);
			case EaseType.easeInCubic: return t * t * t;
			case EaseType.easeOutCubic: v = t - 1f; return v * v * v + 1f;
			case EaseType.easeInOutCubic:
				v = t * 2f;
				if (v < 1f) return 0.5f * v * v * v;
				v -= 2f;
				return 0.5f * (v * v * v + 2f);
			case EaseType.easeInQuart: return t * t * t * t;
			case EaseType.easeOutQuart: v = t - 1f; return -(v * v * v * v - 1f);
			case EaseType.easeInOutQuart:
				v = t * 2f;
				if (v < 1f) return 0.5f * v * v * v * v;
				v -= 2f;
				return -0.5f * (v * v * v * v - 2f);
			case EaseType.easeInQuint: return t * t * t * t * t;
			case EaseType.easeOutQuint: v = t - 1f; return v * v * v * v * v + 1f;
			case EaseType.easeInOutQuint:
				v = t * 2f;
				if (v < 1f) return 0.5f * v * v * v * v * v;
				v -= 2f;
				return 0.5f * (v * v * v * v * v + 2f);
			case EaseType.easeInSine: return 1f - Mathf.Cos(t * HalfPi);
			case EaseType.easeOutSine: return Mathf.Sin(t * HalfPi);
			case EaseType.easeInOutSine: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
			case EaseType.easeInExpo: return Mathf.Pow(2f, 10f * (t - 1f));
			case EaseType.easeOutExpo: return 1f - Mathf.Pow(2f, -10f * t);
			case EaseType.easeInOutExpo:
				v = t * 2f;
				if (v < 1f) return 0.5f * Mathf.Pow(2f, 10f * (v - 1f));
				v--;
				return 0.5f * (2f - Mathf.Pow(2f, -10f * v));
			case EaseType.easeInCirc: return -(Mathf.Sqrt(1f - t * t) - 1f);
			case EaseType.easeOutCirc: v = t - 1f; return Mathf.Sqrt(1f - v * v);
			case EaseType.easeInOutCirc:
				v = t * 2f;
				if (v < 1f) return -0.5f * (Mathf.Sqrt(1f - v * v) - 1f);
				v -= 2f;
				return 0.5f * (Mathf.Sqrt(1f - v * v) + 1f);
			case EaseType.spring:
				return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
			case EaseType.easeInBounce: return 1f - Bounce(1f - t);
			case EaseType.easeOutBounce: return Bounce(t);
			case EaseType.easeInOutBounce:
				return t < 0.5f ? (1f - Bounce(1f - t * 2f)) * 0.5f : Bounce(t * 2f - 1f) * 0.5f + 0.5f;
			case EaseType.easeInBack:
				return t * t * ((1.70158f + 1f) * t - 1.70158f);
			case EaseType.easeOutBack:
				v = t - 1f;
				return v * v * ((1.70158f + 1f) * v + 1.70158f) + 1f;
			case EaseType.easeInOutBack:
			{
				const float s = 1.70158f * 1.525f;
				v = t * 2f;
				if (v < 1f) return 0.5f * (v * v * ((s + 1f) * v - s));
				v -= 2f;
				return 0.5f * (v * v * ((s + 1f) * v + s) + 2f);
			}
			case EaseType.easeInElastic:
			{
				if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
				const float p = 0.3f, s = p / 4f;
				v = t - 1f;
				return -(Mathf.Pow(2f, 10f * v) * Mathf.Sin((v - s) * TwoPi / p));
			}
			case EaseType.easeOutElastic:
			{
				if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
				const float p = 0.3f, s = p / 4f;
				return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - s) * TwoPi / p) + 1f;
			}
			case EaseType.easeInOutElastic:
			{
				if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
				const float p = 0.3f * 1.5f, s = p / 4f;
				v = t * 2f - 1f;
				if (v < 0f) return -0.5f * (Mathf.Pow(2f, 10f * v) * Mathf.Sin((v - s) * TwoPi / p));
				return Mathf.Pow(2f, -10f * v) * Mathf.Sin((v - s) * TwoPi / p) * 0.5f + 1f;
			}
			default: // linear; punch (a shake, not a way from start to end) too
				return t;
		}
	}

	static float Bounce(float t)
	{
		if (t < 1f / 2.75f) return 7.5625f * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}

	// ---- MoveTo "path": a Catmull-Rom spline through the current position and the given points ----

	void MakeSpline(Vector3 now)
	{
		var points = new List<Vector3>();
		var given = args["path"];
		if (given is Vector3[]) points.AddRange((Vector3[])given);
		else if (given is Transform[])
			foreach (var tr in (Transform[])given) points.Add(isLocal ? tr.localPosition : tr.position);
		bool fromHere = !(args["movetopath"] is bool) || (bool)args["movetopath"];
		// An empty path here becomes a path from the current position to itself, where iTween
		// reads the first given point without a check and so fails on an empty array.
		if (points.Count == 0 || (fromHere && points[0] != now)) points.Insert(0, now);
		if (points.Count == 1) points.Add(points[0]);
		int n = points.Count;
		spline = new Vector3[n + 2];
		points.CopyTo(spline, 1);
		spline[0] = points[0] + (points[0] - points[1]);
		spline[n + 1] = points[n - 1] + (points[n - 1] - points[n - 2]);
	}

	Vector3 Interp(float t)
	{
		int sections = spline.Length - 3;
		int current = Math.Min((int)Math.Floor(t * sections), sections - 1);
		float u = t * sections - current;
		Vector3 a = spline[current], b = spline[current + 1], c = spline[current + 2], d = spline[current + 3];
		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
	}

	float PathLength()
	{
		const int steps = 20;
		float length = 0f;
		var previous = Interp(0f);
		int count = (spline.Length - 3) * steps;
		for (int i = 1; i <= count; i++)
		{
			var p = Interp((float)i / count);
			length += Vector3.Distance(previous, p);
			previous = p;
		}
		return length;
	}
}
