// Stand-in for the iTween plug-in: a small tweener on the engine loop, with only the calls and hash keys the
// game uses. Each tween is an iTween component added to its target; it advances every Update (by unscaled
// time when "ignoretimescale" is true), sends "onupdate" and "oncomplete" by name with SendMessage to the
// target, and removes itself when done or stopped. A stopped tween leaves the target where it is.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		elastic
	}

	private enum Kind
	{
		Move,
		Scale,
		Value,
		PunchScale,
		ShakePosition,
		ShakeRotation
	}

	// Length of a tween whose hash gives no "time".
	private const float DEFAULT_TIME = 1f;

	// Every tween not yet finished or stopped.
	private static readonly List<iTween> running = new List<iTween>();

	static iTween()
	{
		Engine.onReset += () => running.Clear();
	}

	private Kind kind;
	private string tweenName;
	private float duration;
	private EaseType easeType;
	private bool ignoreTimeScale;
	private float elapsed;
	private bool done;

	private Vector3 fromVector;
	private Vector3 toVector;
	private bool moveX;
	private bool moveZ;
	private float fromValue;
	private float toValue;
	// Offset a punch or shake has added to the target so far, taken off again on the next step.
	private Vector3 appliedOffset;

	private string onUpdate;
	private string onComplete;
	private object onCompleteParams;
	private bool hasOnCompleteParams;

	public static Hashtable Hash(params object[] args)
	{
		if (args.Length % 2 != 0)
		{
			throw new ArgumentException("iTween.Hash takes key/value pairs");
		}
		Hashtable hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = launch(target, Kind.Move, args);
		tween.fromVector = target.transform.position;
		tween.toVector = tween.fromVector;
		if (args.ContainsKey("x"))
		{
			tween.moveX = true;
			tween.toVector.x = toFloat(args["x"]);
		}
		if (args.ContainsKey("z"))
		{
			tween.moveZ = true;
			tween.toVector.z = toFloat(args["z"]);
		}
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		ScaleTo(target, Hash("scale", scale, "time", time));
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		iTween tween = launch(target, Kind.Scale, args);
		tween.fromVector = target.transform.localScale;
		tween.toVector = args.ContainsKey("scale") ? (Vector3) args["scale"] : tween.fromVector;
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = launch(target, Kind.Value, args);
		tween.fromValue = args.ContainsKey("from") ? toFloat(args["from"]) : 0f;
		tween.toValue = args.ContainsKey("to") ? toFloat(args["to"]) : 0f;
	}

	public static void PunchScale(GameObject target, Vector3 amount, float time)
	{
		launch(target, Kind.PunchScale, Hash("time", time)).toVector = amount;
	}

	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		launch(target, Kind.ShakePosition, Hash("time", time)).toVector = amount;
	}

	public static void ShakeRotation(GameObject target, Vector3 amount, float time)
	{
		launch(target, Kind.ShakeRotation, Hash("time", time)).toVector = amount;
	}

	/// <summary>
	/// Stops every tween on the target.
	/// </summary>
	public static void Stop(GameObject target)
	{
		stopWhere(target, null);
	}

	/// <summary>
	/// Stops the target's tweens of that type ("move", "scale", "value", "punch", "shake"; any case) and
	/// those that were given that "name".
	/// </summary>
	public static void Stop(GameObject target, string typeOrName)
	{
		stopWhere(target, typeOrName);
	}

	private static void stopWhere(GameObject target, string typeOrName)
	{
		foreach (iTween tween in running.ToArray())
		{
			if (tween == null)
			{
				running.Remove(tween);
				continue;
			}
			if (tween.gameObject != target)
			{
				continue;
			}
			if (typeOrName == null || tween.tweenName == typeOrName
				|| string.Equals(typeName(tween.kind), typeOrName, StringComparison.OrdinalIgnoreCase))
			{
				tween.end();
			}
		}
	}

	private static string typeName(Kind kind)
	{
		switch (kind)
		{
			case Kind.Move: return "move";
			case Kind.Scale: return "scale";
			case Kind.Value: return "value";
			case Kind.PunchScale: return "punch";
			default: return "shake";
		}
	}

	// Adds the tween component with the common hash keys; a tween of the same kind still running on the
	// target is stopped first, so two never drive the same property (values are not a property: those
	// run side by side).
	private static iTween launch(GameObject target, Kind kind, Hashtable args)
	{
		if (kind != Kind.Value)
		{
			foreach (iTween other in running.ToArray())
			{
				if (other != null && other.kind == kind && other.gameObject == target)
				{
					other.end();
				}
			}
		}

		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.duration = args.ContainsKey("time") ? toFloat(args["time"]) : DEFAULT_TIME;
		tween.easeType = args.ContainsKey("easetype") ? (EaseType) args["easetype"] : EaseType.linear;
		tween.ignoreTimeScale = args.ContainsKey("ignoretimescale") && (bool) args["ignoretimescale"];
		tween.tweenName = args["name"] as string;
		tween.onUpdate = args["onupdate"] as string;
		tween.onComplete = args["oncomplete"] as string;
		tween.hasOnCompleteParams = args.ContainsKey("oncompleteparams");
		tween.onCompleteParams = args["oncompleteparams"];
		running.Add(tween);
		return tween;
	}

	private static float toFloat(object value)
	{
		return Convert.ToSingle(value);
	}

	private void Update()
	{
		if (done)
		{
			return;
		}

		elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;

		float t = duration > 0f ? Math.Min(elapsed / duration, 1f) : 1f;
		apply(t);
		if (t >= 1f)
		{
			finish();
		}
	}

	private void apply(float t)
	{
		float eased = t >= 1f ? 1f : ease(t);
		Transform target = transform;
		switch (kind)
		{
			case Kind.Move:
				Vector3 position = target.position;
				if (moveX) position.x = fromVector.x + (toVector.x - fromVector.x) * eased;
				if (moveZ) position.z = fromVector.z + (toVector.z - fromVector.z) * eased;
				target.position = position;
				break;
			case Kind.Scale:
				target.localScale = fromVector + (toVector - fromVector) * eased;
				break;
			case Kind.Value:
				if (onUpdate != null)
				{
					gameObject.SendMessage(onUpdate, fromValue + (toValue - fromValue) * eased, SendMessageOptions.DontRequireReceiver);
				}
				break;
			case Kind.PunchScale:
				// A bounce that dies away: out by the amount, back, a little under, and home at the end.
				Vector3 punch = t >= 1f ? Vector3.zero : toVector * ((float) (Math.Exp(-4.0 * t) * Math.Sin(6.0 * Math.PI * t)));
				target.localScale = target.localScale - appliedOffset + punch;
				appliedOffset = punch;
				break;
			case Kind.ShakePosition:
				Vector3 shake = t >= 1f ? Vector3.zero : randomOffset(1f - t);
				target.localPosition = target.localPosition - appliedOffset + shake;
				appliedOffset = shake;
				break;
			case Kind.ShakeRotation:
				Vector3 turn = t >= 1f ? Vector3.zero : randomOffset(1f - t);
				target.localEulerAngles = target.localEulerAngles - appliedOffset + turn;
				appliedOffset = turn;
				break;
		}
	}

	// A random offset within the shake amount on each axis, scaled down as the shake dies away.
	private Vector3 randomOffset(float strength)
	{
		return new Vector3(
			toVector.x * UnityEngine.Random.Range(-1f, 1f),
			toVector.y * UnityEngine.Random.Range(-1f, 1f),
			toVector.z * UnityEngine.Random.Range(-1f, 1f)) * strength;
	}

	private float ease(float t)
	{
		switch (easeType)
		{
			case EaseType.elastic:
				// Overshoots and settles on the end value.
				return (float) (1.0 - Math.Exp(-6.0 * t) * Math.Cos(3.0 * Math.PI * t));
			default:
				return t;
		}
	}

	private void finish()
	{
		end();
		if (onComplete != null)
		{
			if (hasOnCompleteParams)
			{
				gameObject.SendMessage(onComplete, onCompleteParams, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				gameObject.SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	private void end()
	{
		if (done)
		{
			return;
		}
		done = true;
		running.Remove(this);
		Destroy(this);
	}

	private void OnDestroy()
	{
		running.Remove(this);
	}
}
