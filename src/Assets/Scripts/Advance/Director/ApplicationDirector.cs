/*
 * Keeps one persistent director object alive across scene loads and switches scenes by name. Awake
 * stores the static instance and marks the object to survive loads, and Start then opens the
 * Splash scene.
 */
using UnityEngine;

namespace Calnevan.HoroSchool.View
{

    // the director of the Init scene; it is kept across the scenes and changes them
    public class ApplicationDirector : MonoBehaviour
    {
        /// <summary>
        /// Each name is passed to the scene loader as text by ToString, so every value must match a
        /// scene name in the build exactly.
        /// </summary>
        public enum SceneID
        {
            Splash,
            Loading,
            Map,
            GameStage
        }

        private static ApplicationDirector s_Instance;

        public static ApplicationDirector GetInstance()
        {
            return s_Instance;
        }

        public void Awake()
        {
            s_Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        public void Start()
        {
            SetScene(SceneID.Splash);
        }

        public void SetScene(SceneID sceneID)
        {
            Application.LoadLevel(sceneID.ToString());
        }
    }
}
