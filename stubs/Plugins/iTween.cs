// Stand-in for the iTween plug-in (a tween engine): plain linear tweens written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour
{
	// Accepted for the callers; every tween here runs linearly.
	public enum EaseType { easeOutBack, easeOutBounce, easeOutExpo }

	private enum Kind { Move, Scale, Fade }

	private static readonly List<iTween> s_Running = new List<iTween>();
	private static GameObject s_Fade;
	private static float s_FadeAlpha;

	private Kind m_Kind;
	private bool m_IsLocal;
	private Vector3 m_From, m_To;
	private float m_Time, m_Elapsed;
	private string m_OnComplete;
	private GameObject m_OnCompleteTarget;

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, false); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, true); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, false); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, true); }

	// The fade object only carries the fade's alpha (nothing is drawn).
	public static GameObject CameraFadeAdd(Texture2D texture)
	{
		if (s_Fade == null)
		{
			s_Fade = new GameObject("iTween Camera Fade");
			s_FadeAlpha = 0;
		}
		return s_Fade;
	}

	public static void CameraFadeFrom(float amount, float time)
	{
		Hashtable args = new Hashtable();
		args["amount"] = amount;
		args["time"] = time;
		Launch(CameraFadeAdd(null), args, Kind.Fade, true);
	}

	public static void CameraFadeTo(Hashtable args) { Launch(CameraFadeAdd(null), args, Kind.Fade, false); }

	private static void Launch(GameObject target, Hashtable args, Kind kind, bool from)
	{
		s_Running.RemoveAll(t => t == null);
		foreach (iTween running in s_Running.FindAll(t => t.gameObject == target && t.m_Kind == kind))
		{
			running.Stop();
		}

		iTween tween = target.AddComponent<iTween>();
		tween.m_Kind = kind;
		tween.m_IsLocal = kind == Kind.Move && Arg(args, "islocal") is bool local && local;
		Vector3 own = tween.Value;
		// Only x and y are read for moves and scales, and z keeps its current value. Keys such as
		// position, z and delay are ignored in this stub, while iTween honours them.
		Vector3 given = kind == Kind.Fade
			? new Vector3(Number(args, "amount", own.x), 0, 0)
			: new Vector3(Number(args, "x", own.x), Number(args, "y", own.y), own.z);
		tween.m_From = from ? given : own;
		tween.m_To = from ? own : given;
		tween.m_Time = Number(args, "time", 1f);
		tween.m_OnComplete = Arg(args, "oncomplete") as string;
		tween.m_OnCompleteTarget = Arg(args, "oncompletetarget") as GameObject ?? target;
		tween.Value = tween.m_From;
		s_Running.Add(tween);
	}

	private Vector3 Value
	{
		get
		{
			switch (m_Kind)
			{
				case Kind.Scale: return transform.localScale;
				case Kind.Fade: return new Vector3(s_FadeAlpha, 0, 0);
				default: return m_IsLocal ? transform.localPosition : transform.position;
			}
		}
		set
		{
			if (m_Kind == Kind.Scale) transform.localScale = value;
			else if (m_Kind == Kind.Fade) s_FadeAlpha = value.x;
			else if (m_IsLocal) transform.localPosition = value;
			else transform.position = value;
		}
	}

	private void Update()
	{
		m_Elapsed += Time.deltaTime;
		float t = m_Time > 0 ? Math.Min(1f, m_Elapsed / m_Time) : 1f;
		Value = new Vector3(m_From.x + (m_To.x - m_From.x) * t, m_From.y + (m_To.y - m_From.y) * t, m_From.z + (m_To.z - m_From.z) * t);
		if (t >= 1f)
		{
			Stop();
			if (!string.IsNullOrEmpty(m_OnComplete) && m_OnCompleteTarget != null)
			{
				// The message is sent without an argument: oncompleteparams is not read here,
				// though iTween passes it to the method.
				m_OnCompleteTarget.SendMessage(m_OnComplete);
			}
		}
	}

	private void Stop()
	{
		s_Running.Remove(this);
		Destroy(this);
	}

	// Keys are read in any case ("onComplete" is "oncomplete"); numbers may be int, float or double.
	private static object Arg(Hashtable args, string key)
	{
		foreach (DictionaryEntry entry in args)
		{
			if (string.Equals(entry.Key as string, key, StringComparison.OrdinalIgnoreCase)) return entry.Value;
		}
		return null;
	}

	private static float Number(Hashtable args, string key, float missing)
	{
		object value = Arg(args, key);
		return value == null ? missing : Convert.ToSingle(value, CultureInfo.InvariantCulture);
	}
}
