// Stand-in for UnityEngine.AI (Unity engine): NavMesh, NavMeshAgent, NavMeshObstacle. No nav mesh is
// baked here, so every point counts as on it: sampling finds the point itself, an agent's ray is
// never blocked, and agents move where they are told.
namespace UnityEngine.AI
{
	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
		public Vector3 normal { get; set; }
		public int mask { get; set; }
	}

	public static class NavMesh
	{
		public const int AllAreas = -1;

		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition, normal = Vector3.zero, mask = 1 };
			return maxDistance >= 0f;
		}
	}

	public sealed class NavMeshAgent : Behaviour
	{
		public bool updateRotation { get; set; } = true;

		// Returns false (not blocked); the hit is the target.
		public bool Raycast(Vector3 targetPosition, out NavMeshHit hit)
		{
			hit = new NavMeshHit { position = targetPosition, normal = Vector3.zero, mask = 1 };
			return false;
		}

		public void Move(Vector3 offset) { transform.position += offset; }
		public bool Warp(Vector3 newPosition) { transform.position = newPosition; return true; }
	}

	public sealed class NavMeshObstacle : Behaviour
	{
		public bool carving { get; set; }
		public float carvingMoveThreshold { get; set; } = 0.1f;
	}
}
