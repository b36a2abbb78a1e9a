// Stand-in for the iTween and iTweenPath plug-ins: tweens of position (by, to, along a path) and
// rotation in world space and of local scale, progressed by the player loop, with "oncomplete"
// sent by name to the object (or "oncompletetarget") when they end.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>Linear, or else an ease out.</summary>
	public enum EaseType
	{
		easeOutExpo,
		linear
	}

	enum Kind
	{
		MoveBy,
		MoveTo,
		ScaleTo,
		RotateBy
	}

	Kind kind;
	Hashtable args;
	float delay, duration, elapsed;
	bool begun;
	Vector3[] points;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[((string)args[i]).ToLowerInvariant()] = args[i + 1];
		}
		return table;
	}

	public static void MoveBy(GameObject target, Hashtable args)
	{
		Launch(target, Kind.MoveBy, args);
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.MoveTo, args);
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		Launch(target, Kind.ScaleTo, Hash("scale", scale, "time", time));
	}

	/// <summary>The amount counts whole turns on each axis.</summary>
	public static void RotateBy(GameObject target, Vector3 amount, float time)
	{
		Launch(target, Kind.RotateBy, Hash("amount", amount, "time", time));
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			DestroyImmediate(tween);
		}
	}

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.delay = Number("delay", args, 0f);
	}

	static float Number(string key, Hashtable args, float fallback)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	/// <summary>The points the tween goes through, worked out when it begins (after its delay).</summary>
	void Begin()
	{
		Vector3 from = kind == Kind.ScaleTo ? transform.localScale : kind == Kind.RotateBy ? transform.eulerAngles : transform.position;
		Vector3 to;
		if (kind == Kind.MoveTo && args["path"] is Vector3[] path)
		{
			points = new[] { from }.Concat(path).ToArray();
		}
		else
		{
			if (kind == Kind.MoveTo)
			{
				to = args["position"] is Transform t ? t.position : args.ContainsKey("position") ? (Vector3)args["position"] : new Vector3(Number("x", args, from.x), Number("y", args, from.y), Number("z", args, from.z));
			}
			else if (kind == Kind.ScaleTo)
			{
				to = (Vector3)args["scale"];
			}
			else if (kind == Kind.RotateBy)
			{
				to = from + (Vector3)args["amount"] * 360f;
			}
			else
			{
				to = from + (args.ContainsKey("amount") ? (Vector3)args["amount"] : new Vector3(Number("x", args, 0), Number("y", args, 0), Number("z", args, 0)));
			}
			points = new[] { from, to };
		}
		float length = 0;
		for (int i = 1; i < points.Length; i++)
		{
			length += Vector3.Distance(points[i - 1], points[i]);
		}
		duration = args.ContainsKey("speed") ? length / Number("speed", args, 1f) : Number("time", args, 1f);
	}

	internal void Tick()
	{
		if (delay > 0)
		{
			delay -= Time.deltaTime;
			return;
		}
		if (!begun)
		{
			begun = true;
			Begin();
		}
		elapsed += Time.deltaTime;
		float t = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
		bool linear = args["easetype"] is EaseType ease && ease == EaseType.linear;
		Apply(linear ? t : 1 - (1 - t) * (1 - t));
		if (t >= 1)
		{
			DestroyImmediate(this);
			if (args["oncomplete"] is string method)
			{
				GameObject target = args["oncompletetarget"] as GameObject ?? gameObject;
				target.SendMessage(method, args["oncompleteparams"]);
			}
		}
	}

	/// <summary>Sets the value at a fraction of the way along the points.</summary>
	void Apply(float fraction)
	{
		float along = fraction * (points.Length - 1);
		int segment = Math.Min((int)along, points.Length - 2);
		Vector3 value = Vector3.Lerp(points[segment], points[segment + 1], along - segment);
		if (kind == Kind.ScaleTo)
		{
			transform.localScale = value;
		}
		else if (kind == Kind.RotateBy)
		{
			transform.eulerAngles = value;
		}
		else
		{
			transform.position = value;
		}
	}
}

/// <summary>A named path of nodes that GetPath hands out while the path is enabled.</summary>
public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();
	static readonly Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

	void OnEnable()
	{
		paths[pathName.ToLowerInvariant()] = this;
	}

	void OnDisable()
	{
		paths.Remove(pathName.ToLowerInvariant());
	}

	public static Vector3[] GetPath(string requestedName)
	{
		return paths.TryGetValue(requestedName.ToLowerInvariant(), out iTweenPath path) ? path.nodes.ToArray() : null;
	}
}
