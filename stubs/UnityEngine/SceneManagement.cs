// Stand-in for the Unity engine (namespace UnityEngine.SceneManagement), written from the project's
// callers (they import the namespace). The program has one scene, the one the player stand-in builds.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get { return "Main"; } }
		public int buildIndex { get { return 0; } }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene()
		{
			return new Scene();
		}
	}
}
