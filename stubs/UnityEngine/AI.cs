// Stand-in for the Unity engine's navigation: the ground is the flat, walkable plane y = 0, and an agent walks straight to its destination.
namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, acceleration = 8f;
		public Vector3 velocity;
		bool hasPath, stopped;
		Vector3 target;

		public Vector3 destination
		{
			get { return hasPath ? target : transform.position; }
			set { SetDestination (value); }
		}

		public float remainingDistance
		{
			get { return hasPath ? Vector3.Distance (transform.position, target) : 0f; }
		}

		public Vector3 desiredVelocity
		{
			get { return hasPath ? (target - transform.position).normalized * speed : Vector3.zero; }
		}

		public bool SetDestination (Vector3 target)
		{
			this.target = target;
			hasPath = true;
			return true;
		}

		public void Stop ()
		{
			stopped = true;
		}

		public void Resume ()
		{
			stopped = false;
		}

		void Update ()
		{
			float step = speed * Time.deltaTime, left = remainingDistance;
			if (hasPath && !stopped && left > 0f)
			{
				transform.position = left <= step ? target : transform.position + desiredVelocity * Time.deltaTime;
			}
		}
	}

	public struct NavMeshHit
	{
		public Vector3 position;
	}

	public static class NavMesh
	{
		/// <summary>
		/// This stub always succeeds and sets y to 0, ignoring maxDistance and areaMask. Unity
		/// returns the nearest NavMesh point within maxDistance, and false when none is found.
		/// </summary>
		public static bool SamplePosition (Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = new Vector3 (sourcePosition.x, 0f, sourcePosition.z) };
			return true;
		}
	}
}
