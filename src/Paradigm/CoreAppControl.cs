using UnityEngine;

namespace Paradigm
{
    /// <summary>
    /// Holds the game's managers. The profile is set up in Awake and loaded in Start, after
    /// DataBase.Awake has given the skins their ids.
    /// </summary>
    public class CoreAppControl : MonoBehaviourSingleton<CoreAppControl>
    {
        [Header("Data")]
        public GameManager GameManager;
        public DataBase DataBase;
        public CoreAppManagerUI DialogApp;
        public CoreSound CoreSound;

        protected override void Awake()
        {
            base.Awake();
            Singleton<Globals>.Instance.Initialization();
        }

        private void Start()
        {
            Singleton<Globals>.Instance.Load();
        }

        private void Update()
        {
            Singleton<Globals>.Instance.CoreUpdate();
        }
    }
}
