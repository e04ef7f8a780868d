// Stands in for iTween: the static API that src calls and the tween component it adds to the target, run each frame by the engine stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A tween is this component on the target GameObject. Each Update (game time, or unscaled time when
/// "ignoretimescale" is true) it waits out its "delay", then eases from the value at that moment to the
/// end value over "time" seconds (or the time that "speed" gives for the distance). At the end it sets
/// the end value, calls "oncomplete", and removes itself, or starts again for looptype loop / pingPong.
/// Keys are case-insensitive; ints and doubles count as floats.
/// </summary>
public partial class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
		easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc, linear, spring,
		easeInBounce, easeOutBounce, easeInOutBounce,
		easeInBack, easeOutBack, easeInOutBack,
		easeInElastic, easeOutElastic, easeInOutElastic,
		punch
	}

	public enum LoopType { none, loop, pingPong }

	const double Epsilon = 1e-5;
	static readonly List<iTween> tweens = new List<iTween>();

	enum Kind { Value, ScaleTo, MoveTo, MoveBy }

	Kind kind;
	Hashtable args;
	string tweenName;
	float time = 1f, delay;
	EaseType easeType = EaseType.easeOutExpo;
	LoopType loopType = LoopType.none;
	bool unscaled, isLocal, begun, running, reverse, done;
	double waited, runTime;
	Space space = Space.Self;

	// from / to as components: x, y, z (scale, position, MoveBy amount) or the ValueTo value's parts
	float[] from, to;
	Type valueType;
	Vector3 moved;
	Vector3[] spline;

	// ---- the API ----

	/// <summary>A Hashtable from key, value, key, value…</summary>
	public static Hashtable Hash(params object[] args)
	{
		if (args.Length % 2 != 0)
		{
			Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		var table = new Hashtable(args.Length / 2);
		for (int i = 0; i < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>Tweens a float, Vector2, Vector3 or Color from "from" to "to", passing each value to "onupdate".</summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		args = CleanArgs(args);
		if (args == null) return;
		if (!args.Contains("onupdate") || !args.Contains("from") || !args.Contains("to"))
		{
			Debug.LogError("iTween Error: ValueTo() requires an 'onupdate' callback function and a 'from' and 'to' property.");
			return;
		}
		object a = args["from"], b = args["to"];
		if (a == null || b == null || a.GetType() != b.GetType())
		{
			Debug.LogError("iTween Error: ValueTo() requires that the 'from' and 'to' arguments are the same types!");
			return;
		}
		if (Parts(a) == null)
		{
			Debug.LogError("iTween Error: ValueTo() cannot tween a " + a.GetType().Name + ".");
			return;
		}
		Launch(target, Kind.Value, args);
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		ScaleTo(target, Hash("scale", scale, "time", time));
	}

	/// <summary>Tweens localScale to "scale" (Vector3 or Transform) or to "x" / "y" / "z".</summary>
	public static void ScaleTo(GameObject target, Hashtable args)
	{
		args = CleanArgs(args);
		if (args != null) Launch(target, Kind.ScaleTo, args);
	}

	/// <summary>Sets localScale to the given scale at once and tweens it back to the scale it had.</summary>
	public static void ScaleFrom(GameObject target, Vector3 scale, float time)
	{
		var t = target.transform;
		var original = t.localScale;
		t.localScale = scale;
		ScaleTo(target, Hash("scale", original, "time", time));
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		MoveTo(target, Hash("position", position, "time", time));
	}

	/// <summary>Tweens the position (localPosition when "islocal") to "position" or "x" / "y" / "z", or along "path".</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		args = CleanArgs(args);
		if (args != null) Launch(target, Kind.MoveTo, args);
	}

	/// <summary>Moves by "amount" or "x" / "y" / "z", translated in "space" (Self unless told), as Transform.Translate does.</summary>
	public static void MoveBy(GameObject target, Hashtable args)
	{
		args = CleanArgs(args);
		if (args != null) Launch(target, Kind.MoveBy, args);
	}

	/// <summary>Stops every tween.</summary>
	public static void Stop()
	{
		foreach (var t in Live()) t.Dispose();
	}

	/// <summary>Stops the tweens on the target (not on its children).</summary>
	public static void Stop(GameObject target)
	{
		foreach (var t in target.GetComponents<iTween>()) t.Dispose();
	}

	/// <summary>Stops the tweens on the target and, when told, on its children.</summary>
	public static void Stop(GameObject target, bool includechildren)
	{
		Stop(target);
		if (includechildren)
			foreach (Transform child in target.transform) Stop(child.gameObject, true);
	}

	/// <summary>Stops the tweens given that "name".</summary>
	public static void StopByName(string name)
	{
		foreach (var t in Live())
			if (t.tweenName == name) t.Dispose();
	}

	// ---- launching ----

	static Hashtable CleanArgs(Hashtable given)
	{
		if (given == null) return null;
		var clean = new Hashtable(given.Count);
		foreach (DictionaryEntry e in given)
		{
			var v = e.Value;
			if (v is int || v is long || v is short || v is double || v is decimal) v = Convert.ToSingle(v);
			clean[e.Key.ToString().ToLowerInvariant()] = v;
		}
		return clean;
	}

	static IEnumerable<iTween> Live()
	{
		tweens.RemoveAll(t => t == null || t.done);
		return tweens.ToArray();
	}

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		var tween = (iTween)target.AddComponent(typeof(iTween));
		tween.kind = kind;
		tween.args = args;
		tween.tweenName = args["name"] as string;
		if (args["time"] is float) tween.time = (float)args["time"];
		if (args["delay"] is float) tween.delay = (float)args["delay"];
		if (args.Contains("easetype")) tween.easeType = ParseEnum(args["easetype"], EaseType.linear);
		if (args.Contains("looptype")) tween.loopType = ParseEnum(args["looptype"], LoopType.none);
		if (args["space"] is Space) tween.space = (Space)args["space"];
		tween.isLocal = args["islocal"] is bool && (bool)args["islocal"];
		tween.unscaled = args["ignoretimescale"] is bool && (bool)args["ignoretimescale"];
		if (kind == Kind.Value)
		{
			// values are read at launch; the others when the tween starts, after its delay
			tween.valueType = args["from"].GetType();
			tween.from = Parts(args["from"]);
			tween.to = Parts(args["to"]);
		}
		if (!tweens.Contains(tween)) tweens.Add(tween);
	}

	static T ParseEnum<T>(object value, T fallback) where T : struct
	{
		if (value is T) return (T)value;
		T parsed;
		if (value is string && Enum.TryParse((string)value, true, out parsed)) return parsed;
		if (value is float) return (T)Enum.ToObject(typeof(T), (int)(float)value);
		Debug.LogWarning("iTween: unknown " + typeof(T).Name + " '" + value + "', using " + fallback + ".");
		return fallback;
	}

	// ---- the frame ----

	void Awake()
	{
		if (!tweens.Contains(this)) tweens.Add(this);
	}

	void OnDestroy()
	{
		tweens.Remove(this);
	}

	void Update()
	{
		if (args == null || done) return;
		double dt = unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!running)
		{
			waited += dt;
			if (waited < delay - Epsilon) return;
			runTime = Math.Max(0.0, waited - delay);
			if (!begun && !Begin()) return;
			running = true;
			if (args.Contains("onstart")) Deliver("onstart", args["onstartparams"]);
		}
		else runTime += dt;

		if (runTime >= time - Epsilon)
		{
			// one end a frame; what is left over carries into the next cycle of a loop
			runTime = time > 0f ? Math.Min(Math.Max(0.0, runTime - time), time) : 0.0;
			Complete();
			return;
		}
		float eased = Ease(easeType, (float)(reverse ? 1.0 - runTime / time : runTime / time));
		Apply(eased);
		if (kind == Kind.Value) Deliver("onupdate", Current(eased));
		else if (args.Contains("onupdate")) Deliver("onupdate", args["onupdateparams"]);
	}

	/// <summary>Takes the start and end values and settles conflicts; false if this tween gave way.</summary>
	bool Begin()
	{
		// A running tween of the same kind on the object gives way to this one, or this one to it when both are alike.
		foreach (var other in GetComponents<iTween>())
		{
			if (other == this || !other.running || other.done || other.kind != kind || kind == Kind.Value) continue;
			if (SameArgs(other.args, args)) { Dispose(); return false; }
			other.Dispose();
		}
		var t = transform;
		switch (kind)
		{
			case Kind.ScaleTo:
				from = Parts(t.localScale);
				to = Parts(Target(t.localScale, "scale", tr => tr.localScale));
				break;
			case Kind.MoveTo:
				var now = isLocal ? t.localPosition : t.position;
				from = Parts(now);
				if (args.Contains("path")) MakeSpline(now);
				else to = Parts(Target(now, "position", tr => isLocal ? tr.localPosition : tr.position));
				break;
			case Kind.MoveBy:
				from = Parts(Vector3.zero);
				to = Parts(Target(Vector3.zero, "amount", tr => tr.position));
				moved = Vector3.zero;
				break;
		}
		if (args["speed"] is float)
		{
			float speed = (float)args["speed"];
			float distance = spline != null ? PathLength() : Distance(from, to);
			time = speed > 0f ? distance / speed : 0f;
		}
		begun = true;
		return true;
	}

	Vector3 Target(Vector3 start, string key, Func<Transform, Vector3> ofTransform)
	{
		var end = start;
		var given = args[key];
		if (given is Vector3) end = (Vector3)given;
		else if (given is Vector2) end = (Vector2)given;
		else if (given is Transform) end = ofTransform((Transform)given);
		if (args["x"] is float) end.x = (float)args["x"];
		if (args["y"] is float) end.y = (float)args["y"];
		if (args["z"] is float) end.z = (float)args["z"];
		return end;
	}

	/// <summary>Sets the end value and calls oncomplete; a loop turns back (pingPong) or jumps to the start (loop) and waits out its delay again.</summary>
	void Complete()
	{
		float end = reverse ? 0f : 1f;
		Apply(end);
		if (kind == Kind.Value) Deliver("onupdate", Current(end));
		if (loopType == LoopType.none) Dispose();
		else
		{
			if (loopType == LoopType.pingPong) reverse = !reverse;
			else Apply(0f);
			if (delay > 0f) { running = false; waited = runTime; runTime = 0.0; }
		}
		if (args.Contains("oncomplete")) Deliver("oncomplete", args["oncompleteparams"]);
	}

	void Dispose()
	{
		if (done) return;
		done = true;
		running = false;
		tweens.Remove(this);
		Destroy(this);
	}

	// ---- applying values ----

	void Apply(float eased)
	{
		var t = transform;
		switch (kind)
		{
			case Kind.ScaleTo:
				t.localScale = ToVector3(Lerp(from, to, eased));
				break;
			case Kind.MoveTo:
				var p = spline != null ? Interp(Mathf.Clamp01(eased)) : ToVector3(Lerp(from, to, eased));
				if (isLocal) t.localPosition = p; else t.position = p;
				break;
			case Kind.MoveBy:
				var now = ToVector3(Lerp(from, to, eased));
				t.Translate(now - moved, space);
				moved = now;
				break;
		}
	}

	object Current(float eased)
	{
		var v = Lerp(from, to, eased);
		if (valueType == typeof(float)) return v[0];
		if (valueType == typeof(Vector2)) return new Vector2(v[0], v[1]);
		if (valueType == typeof(Vector3)) return new Vector3(v[0], v[1], v[2]);
		return new Color(v[0], v[1], v[2], v[3]);
	}

	static float[] Parts(object value)
	{
		if (value is float) return new[] { (float)value };
		if (value is Vector2) { var v = (Vector2)value; return new[] { v.x, v.y }; }
		if (value is Vector3) { var v = (Vector3)value; return new[] { v.x, v.y, v.z }; }
		if (value is Color) { var c = (Color)value; return new[] { c.r, c.g, c.b, c.a }; }
		return null;
	}

	static Vector3 ToVector3(float[] v) { return new Vector3(v[0], v[1], v[2]); }

	static float[] Lerp(float[] a, float[] b, float eased)
	{
		var r = new float[a.Length];
		for (int i = 0; i < a.Length; i++) r[i] = a[i] + (b[i] - a[i]) * eased;
		return r;
	}

	static float Distance(float[] a, float[] b)
	{
		double sum = 0;
		for (int i = 0; i < a.Length; i++) sum += (b[i] - a[i]) * (double)(b[i] - a[i]);
		return (float)Math.Sqrt(sum);
	}

	static bool SameArgs(Hashtable a, Hashtable b)
	{
		if (a.Count != b.Count) return false;
		foreach (DictionaryEntry e in b)
			if (!a.Contains(e.Key) || !Equals(a[e.Key], e.Value)) return false;
		return true;
	}

	// ---- callbacks ----

	/// <summary>SendMessage of args[key] to args[key + "target"] (this object unless given), the value fitted to the receiver's parameter.</summary>
	void Deliver(string key, object value)
	{
		var method = args[key] as string;
		if (method == null)
		{
			Debug.LogError("iTween Error: Callback method references must be passed as a String!");
			return;
		}
		var given = args[key + "target"];
		var target = given is GameObject ? (GameObject)given : given is Component ? ((Component)given).gameObject : gameObject;
		if (target == null) return;
		var parameter = ParameterOf(target, method);
		if (parameter != null && value != null && !parameter.IsInstanceOfType(value))
		{
			object fitted;
			if (!Fit(value, parameter, out fitted))
			{
				Debug.LogError("Failed to call function " + method + " with a " + value.GetType().Name + ": it takes a " + parameter.Name + ".");
				return;
			}
			value = fitted;
		}
		target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>The parameter type of the first one-parameter method of that name on the object's scripts.</summary>
	static Type ParameterOf(GameObject target, string method)
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		foreach (var b in target.GetComponents<MonoBehaviour>())
			for (var t = b.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				var m = t.GetMethods(flags).FirstOrDefault(x => x.Name == method && !x.IsGenericMethodDefinition && x.GetParameters().Length == 1);
				if (m != null) return m.GetParameters()[0].ParameterType;
			}
		return null;
	}

	static bool IsNumber(object value) { return value != null && !(value is Enum) && IsNumber(value.GetType()); }

	static bool IsNumber(Type type) { return type.IsPrimitive && type != typeof(bool) && type != typeof(char) && type != typeof(IntPtr) && type != typeof(UIntPtr); }

	static bool Fit(object value, Type type, out object fitted)
	{
		fitted = null;
		if (value is Vector3 && type == typeof(Vector2)) { fitted = (Vector2)(Vector3)value; return true; }
		if (value is Vector2 && type == typeof(Vector3)) { fitted = (Vector3)(Vector2)value; return true; }
		if (IsNumber(value) && IsNumber(type))
		{
			var d = Convert.ToDouble(value);
			fitted = type == typeof(float) || type == typeof(double) ? Convert.ChangeType(d, type) : Convert.ChangeType(Math.Round(d), type);
			return true;
		}
		return false;
	}
}
