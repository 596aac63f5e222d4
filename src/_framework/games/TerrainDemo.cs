using UnityEngine;
using _framework.features;
using _framework.games.objects;

namespace _framework.games
{
    /// <summary>
    /// Lays a square of terrain patches around the origin and keeps the cursor locked.
    /// </summary>
    public class TerrainDemo : IGame
    {
        #region IGame Members

        public void Awake()
        {
        }

        public void Start()
        {
            for (int x = -1; x <= 1; x++)
            {
                for (int z = -1; z <= 1; z++)
                {
                    new TerrainPatch(new Vector3(x, 0, z));
                }
            }
        }

        public void Update()
        {
            MouseLock.HandleMouseCursorLocking();
        }

        public void OnGUI()
        {
        }

        public void OnApplicationQuit()
        {
        }

        #endregion
    }
}
