// Stand-in for Unity's components, Unity UI, Unity Ads and Standard Assets' cross-platform input,
// not the real packages: only the members that src/ and the example call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	// Every collider is a sphere here: a local centre and a radius scaled with its object.
	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 center;
		public float radius = 0.5f;

		internal Vector3 worldCenter
		{
			get { return transform.TransformPoint(center); }
		}

		internal float worldRadius
		{
			get { return radius * transform.scale; }
		}
	}

	public class CharacterController : Collider
	{
		// Moves along the ground by speed (units per second) times deltaTime.
		public void SimpleMove(Vector3 speed)
		{
			transform.position += new Vector3(speed.x, 0f, speed.z) * Time.deltaTime;
		}
	}

	// Walks straight at its destination: there is no navigation mesh to go round.
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		Vector3 destination;
		bool stopped;

		public float remainingDistance
		{
			get { return Vector3.Distance(transform.position, destination); }
		}

		public void SetDestination(Vector3 target)
		{
			destination = target;
		}

		public void Stop()
		{
			stopped = true;
		}

		public void Resume()
		{
			stopped = false;
		}

		void Update()
		{
			float left = remainingDistance, step = speed * Time.deltaTime;
			if (!stopped && left > 0f)
			{
				transform.position += (destination - transform.position) * Math.Min(1f, step / left);
			}
		}
	}

	// Plays no clips: a state entered by Play or SetTrigger lasts one clip (0.5 s over speed) of
	// scaled time, then the default state is back. Parameters drive nothing.
	public class Animator : Behaviour
	{
		public float speed = 1f;
		string state = "";
		float until;

		public void SetBool(string name, bool value)
		{
		}

		public void SetFloat(string name, float value)
		{
		}

		public void SetTrigger(string name)
		{
			Play(name);
		}

		public void Play(string stateName)
		{
			state = stateName;
			until = Time.time + 0.5f / speed;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(Time.time < until ? state : "");
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string state;

		internal AnimatorStateInfo(string state)
		{
			this.state = state;
		}

		public bool IsName(string name)
		{
			return state == name;
		}
	}

	// Plays its one clip (0.5 s of scaled time) each time its object becomes active.
	public class Animation : Behaviour
	{
		float start;

		public bool isPlaying
		{
			get { return Time.time < start + 0.5f; }
		}

		void OnEnable()
		{
			start = Time.time;
		}
	}

	public class AudioSource : Behaviour
	{
		public void Play()
		{
			Debug.Log("Sound: " + gameObject.name);
		}
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); }
		}
	}

	public struct RaycastHit
	{
	}

	public struct Ray
	{
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Slider : Component
	{
		float current;

		public float value
		{
			get { return current; }
			set { current = Math.Clamp(value, 0f, 1f); }
		}
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	// Shows no ads: a line names the placement, and every viewer watches a rewarded ad to the end
	// unless a test sets another result.
	public static class Advertisement
	{
		public static ShowResult result = ShowResult.Finished;

		public static bool IsReady(string placementId)
		{
			return true;
		}

		public static void Show(string placementId)
		{
			Debug.Log("Ad: " + placementId);
		}

		public static void Show(string placementId, ShowOptions options)
		{
			Show(placementId);
			options.resultCallback(result);
		}
	}
}

namespace UnityStandardAssets.CrossPlatformInput
{
	// Answers the axes and buttons that the host holds.
	public static class CrossPlatformInputManager
	{
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static readonly HashSet<string> buttons = new HashSet<string>();

		public static float GetAxis(string name)
		{
			return axes.TryGetValue(name, out float value) ? value : 0f;
		}

		public static bool GetButton(string name)
		{
			return buttons.Contains(name);
		}
	}
}
