/*
 * Drives the game in tests through a Host. Each Game points PlayerPrefs at its own profile file,
 * captures Console output, starts the scene and plays it, and then runs text commands and reads
 * back what they printed and what the screen shows. PlayerPrefs.FilePath, Console.Out, network
 * reachability and EngineLoop are process-wide, so parallel tests are turned off for the assembly.
 * A second Game opened on another's prefs path reloads what the first one saved.
 */
using System;
using System.IO;
using Paradigm;
using Paradigm.Example;
using Paradigm.SystemSaveAndLoad;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Paradigm.Tests
{
    /// <summary>
    /// The scene as the start builds it, past the delayed GameManager.Initialization, with its own
    /// profile file.
    /// </summary>
    public class Game
    {
        public readonly Host host;
        public readonly StringWriter output = new StringWriter();
        public readonly string prefs;

        public Game(string prefs = null)
        {
            this.prefs = prefs ?? Path.Combine(Path.GetTempPath(), "paradigm-" + Guid.NewGuid() + ".json");
            PlayerPrefs.FilePath = this.prefs;
            Console.SetOut(output);
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            host = new Host(false, output);
            host.Start();
            // Seeded after Start but before Play, so every test gets the same random draws from
            // the played frames on.
            UnityEngine.Random.InitState(7);
            host.Play(1.2f);
            Assert.Empty(EngineLoop.Exceptions);
        }

        public GameManager GameManager => MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager;
        public PlayerController Player => MonoBehaviourSingleton<PlayerController>.Instance;
        public CoreProfile Profile => Globals.Instance.coreProfile;
        public MainMenu MainMenu => GameManager.mainMenu.GetWindow(WindowControll.TTypeWindow.MainMenu).GetComponent<MainMenu>();

        /// <summary>
        /// Runs the commands and returns what they printed.
        /// </summary>
        public string Run(params string[] lines)
        {
            // Clearing first means only this call's output is returned; Screen reads from the host
            // and does not depend on this buffer.
            output.GetStringBuilder().Clear();
            foreach (string line in lines)
            {
                host.Run(line);
            }
            Assert.Empty(EngineLoop.Exceptions);
            return output.ToString();
        }

        public string Screen()
        {
            return host.Screen();
        }

        /// <summary>
        /// Starts a run and closes the first tutorial.
        /// </summary>
        public Game StartRun()
        {
            Run("click StartButton OnStartGame", "wait 0.5");
            if (host.Find("TutorialClose"))
            {
                Run("click TutorialClose Close");
            }
            return this;
        }

        /// <summary>
        /// Places a level object of that kind on the next part, as the level does.
        /// </summary>
        public void Place(Label.TType type)
        {
            DataBase dataBase = MonoBehaviourSingleton<CoreAppControl>.Instance.DataBase;
            // Money, Running and Obstacle each have their own prefab (Obstacle uses the first in
            // listObstance); any other type takes the first listPoints entry of that type, and if
            // there is none, Find returns null and the .gameObject access throws.
            GameObject prefab = type == Label.TType.Money ? dataBase.moneyObj : type == Label.TType.Running ? dataBase.runningObj : type == Label.TType.Obstacle ? dataBase.listObstance[0].gameObject : dataBase.listPoints.Find(label => label.type == type).gameObject;
            // midlePart + 1 is the part just after the middle one, so the object lands on slot 0
            // of that part.
            PartLevel part = GameManager.levelManager.listActivePart[GameManager.levelManager.midlePart + 1];
            UnityEngine.Object.Instantiate(prefab, part.listSlots[0].transform);
        }

        public string Touch(Label.TType type)
        {
            Place(type);
            return Run("touch " + type);
        }
    }
}
