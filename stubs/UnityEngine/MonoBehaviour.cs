// Stand-in for the Unity engine's MonoBehaviour, coroutines, Invoke and message calls (engine not
// available here). Messages are found by name, private methods included, as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{

		/// <summary>
		/// A null routine is not refused in this stub, unlike Unity, which throws a
		/// NullReferenceException at once; here it is pushed like any other routine, and on an
		/// active object the exception from MoveNext is caught in Advance and reported, so the
		/// caller gets back a finished Coroutine instead of an exception.
		/// </summary>
		public Coroutine StartCoroutine (IEnumerator routine)
		{
			return Coroutines.Start (this, routine, null);
		}

		public Coroutine StartCoroutine (string methodName) { return StartCoroutine (methodName, null); }

		public Coroutine StartCoroutine (string methodName, object value)
		{
			MethodInfo m = Messages.Find (GetType (), methodName, value == null ? 0 : 1);
			if (m == null) {
				Debug.LogError ("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = m.Invoke (this, m.GetParameters ().Length == 0 ? null : new object[] { value }) as IEnumerator;
			return routine == null ? null : Coroutines.Start (this, routine, methodName);
		}

		/// <summary>Stops the coroutines of this behaviour that were started by this method name.</summary>
		public void StopCoroutine (string methodName) { Coroutines.Stop (this, methodName); }

		public void StopAllCoroutines () { Coroutines.Stop (this, null); }

		/// <summary>
		/// When no method of that name exists, this stub drops the call without a message
		/// (Messages.Call returns false and RunInvokes ignores that), unlike Unity, which logs an
		/// error that the method couldn't be called.
		/// </summary>
		public void Invoke (string methodName, float time) { Coroutines.AddInvoke (this, methodName, time); }

		public static void print (object message) { Debug.Log (message); }
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator> ();
		internal object waitingOn;
		internal float resumeAt;
		internal bool done;
	}

	/// <summary>Finds and calls the engine's messages (Awake, Update, OnTriggerEnter...) by name.</summary>
	static class Messages
	{
		static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo> ();

		internal static MethodInfo Find (Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			MethodInfo found;
			if (cache.TryGetValue (key, out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethod && m.GetParameters ().Length <= argCount
						&& (found == null || m.GetParameters ().Length > found.GetParameters ().Length))
						found = m;
			cache [key] = found;
			return found;
		}

		/// <summary>Calls the named method of c if it has one; a returned IEnumerator runs as a coroutine.</summary>
		internal static bool Call (Component c, string name, object arg, bool withArg)
		{
			MethodInfo m = Find (c.GetType (), name, withArg ? 1 : 0);
			if (m == null)
				return false;
			ParameterInfo[] ps = m.GetParameters ();
			if (ps.Length == 1 && arg != null && !ps [0].ParameterType.IsInstanceOfType (arg))
				return false;
			object result;
			try {
				result = m.Invoke (m.IsStatic ? null : c, ps.Length == 0 ? null : new object[] { arg });
			} catch (TargetInvocationException e) {
				EngineHost.ReportException (e.InnerException);
				return true;
			}
			IEnumerator routine = result as IEnumerator;
			if (routine != null && c is MonoBehaviour)
				Coroutines.Start ((MonoBehaviour)c, routine, null);
			return true;
		}
	}

	/// <summary>The scheduler behind StartCoroutine and Invoke.</summary>
	static class Coroutines
	{
		internal static List<Coroutine> running = new List<Coroutine> ();
		static List<InvokeCall> invokes = new List<InvokeCall> ();

		class InvokeCall
		{
			public MonoBehaviour owner;
			public string method;
			public float at;
		}

		internal static void Reset ()
		{
			running.Clear ();
			invokes.Clear ();
		}

		internal static Coroutine Start (MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine ();
			co.owner = owner;
			co.methodName = methodName;
			co.stack.Push (routine);
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError ("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				co.done = true;
				return co;
			}
			running.Add (co);
			Advance (co);
			return co;
		}

		internal static void Stop (MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in running)
				if (co.owner == (object)owner && (methodName == null || co.methodName == methodName))
					co.done = true;
			running.RemoveAll (co => co.done);
		}

		internal static void StopOn (GameObject go)
		{
			foreach (Coroutine co in running)
				if (co.owner.gameObject == (object)go)
					co.done = true;
			running.RemoveAll (co => co.done);
			invokes.RemoveAll (i => i.owner.gameObject == (object)go && go.destroyed);
		}

		/// <summary>Runs the coroutine until it yields something to wait for.</summary>
		static void Advance (Coroutine co)
		{
			while (!co.done) {
				if (co.owner.destroyed || co.owner.gameObject == null || !co.owner.gameObject.activeInHierarchy) {
					co.done = true;
					break;
				}
				IEnumerator top = co.stack.Peek ();
				bool more;
				try {
					more = top.MoveNext ();
				} catch (Exception e) {
					EngineHost.ReportException (e);
					co.done = true;
					break;
				}
				if (!more) {
					co.stack.Pop ();
					if (co.stack.Count == 0)
						co.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) {
					co.stack.Push ((IEnumerator)y);
					continue;
				}
				co.waitingOn = y;
				if (y is WaitForSeconds)
					co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				if (y is Coroutine && ((Coroutine)y).done)
					continue;
				break;
			}
			if (co.done)
				running.Remove (co);
		}

		/// <summary>Resumes the coroutines whose wait of this phase is over.</summary>
		internal static void Resume (string phase)
		{
			foreach (Coroutine co in running.ToArray ()) {
				if (co.done)
					continue;
				object w = co.waitingOn;
				bool ready;
				if (phase == "fixed")
					ready = w is WaitForFixedUpdate;
				else if (phase == "endOfFrame")
					ready = w is WaitForEndOfFrame;
				else if (w is WaitForSeconds)
					ready = Time.time >= co.resumeAt;
				else if (w is Coroutine)
					ready = ((Coroutine)w).done;
				else if (w is AsyncOperation)
					ready = ((AsyncOperation)w).isDone;
				else if (w is WWW)
					ready = ((WWW)w).isDone;
				else
					ready = !(w is WaitForFixedUpdate || w is WaitForEndOfFrame);
				if (ready) {
					co.waitingOn = null;
					Advance (co);
				}
			}
			running.RemoveAll (co => co.done);
		}

		internal static void AddInvoke (MonoBehaviour owner, string method, float time)
		{
			InvokeCall call = new InvokeCall ();
			call.owner = owner;
			call.method = method;
			call.at = Time.time + time;
			invokes.Add (call);
		}

		internal static void RunInvokes ()
		{
			foreach (InvokeCall call in invokes.ToArray ()) {
				if (!invokes.Contains (call) || Time.time < call.at)
					continue;
				invokes.Remove (call);
				if (!call.owner.destroyed)
					Messages.Call (call.owner, call.method, null, false);
			}
		}
	}
}
