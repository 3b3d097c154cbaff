// Engine stand-in: UnityEngine.SceneManagement (one loaded scene plus DontDestroyOnLoad).
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly int m_Handle;
        internal Scene(int handle) { m_Handle = handle; }

        public int handle => m_Handle;
        public bool IsValid() => m_Handle != 0;

        public GameObject[] GetRootGameObjects()
        {
            int h = m_Handle;
            return EngineLoop.s_GameObjects.Where(g => !g.m_Destroyed && ReferenceEquals(g.transform.m_Parent, null) && g.m_SceneHandle == h).ToArray();
        }

        public override bool Equals(object other) => other is Scene s && s.m_Handle == m_Handle;
        public override int GetHashCode() => m_Handle;
    }

    public static class SceneManager
    {
        internal const int ActiveHandle = 1, DontDestroyOnLoadHandle = 2;

        /// <summary>
        /// This is always the scene with handle 1 in this stub, whereas Unity returns whichever
        /// loaded scene is currently set active.
        /// </summary>
        public static Scene GetActiveScene() => new Scene(ActiveHandle);

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            if (go == null || !scene.IsValid()) throw new System.ArgumentException("Target scene or GameObject is not valid.");
            if (!ReferenceEquals(go.transform.m_Parent, null)) throw new System.ArgumentException("Gameobject is not a root in a scene");
            go.m_SceneHandle = scene.handle;
        }
    }
}
