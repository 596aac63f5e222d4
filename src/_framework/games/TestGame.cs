/*
 * Implements IGame with every lifecycle hook left empty, giving a game that runs no logic of its
 * own.
 */
namespace _framework.games
{
    public class TestGame : IGame
    {
        #region IGame Members

        public void Awake()
        {
        }

        public void Start()
        {
        }

        public void Update()
        {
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
