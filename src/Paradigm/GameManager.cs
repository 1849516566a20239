/*
 * Runs one game session from start to end and drives per-frame gameplay values. Update calls
 * GameControl every frame. It always eases the second part manager toward a height averaged from
 * the active level parts, and only in the Play state it tracks distance, ramps speed and tilt, and
 * pushes distance into each part manager's priority. StartGame enters Play. HitPlayer leads to
 * PreEndGame, which offers a continue through RespawnGame, or to EndGame (Stop). RePlay,
 * RespawnGame and Home first show the splash window, wait its timer in a coroutine, and then reset
 * the player, camera and part managers. The methods share distance, Life, onRespawned,
 * startPosition and the speed fields, and Initialization must run before a session starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;

namespace Paradigm
{
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// Only Play makes GameControl do per-session work. StartGame, PreEndGame, EndGame and Home
        /// each return early when the state already equals the one they would set, so repeated
        /// calls are ignored.
        /// </summary>
        public enum TStateGame
        {
            Play = 0,
            Pause = 1,
            PreEnd = 2,
            Stop = 3,
            Home = 4
        }

        /// <summary>
        /// Incremented once per StartGame. EndGame compares it with a random 2 or 3 to decide the
        /// flag passed to the end screen.
        /// </summary>
        public int sessionCounterDoubleBonus;
        public int sessionCounterAdv;

        /// <summary>
        /// Holds the multiplied coins earned since the last StartGame. RespawnGame keeps it, so a
        /// continued run's earnings add up.
        /// </summary>
        private int sessionMoney = 0;
        /// <summary>
        /// Set to 1 when distance grows and consumed on the next Play frame, so each distance step
        /// triggers one Cheker pass a frame later.
        /// </summary>
        private int chekerCounter = 0;

        private GamePlayeUI gamePlayeUI;
        public CoreMainMenuUI mainMenu;
        public List<PartManager> listPartManager;
        public PartLevelManager levelManager;
        public TStateGame typeStateGame = TStateGame.Stop;
        /// <summary>
        /// Horizontal distance from startPosition divided by 10 and rounded up. For example, 23
        /// world units gives 2.3, which is stored as 3.
        /// </summary>
        public int distance { get; private set; }
        /// <summary>
        /// StartGame and DelayRespawn set this to 1, so one unabsorbed hit ends the run.
        /// </summary>
        public int Life = 1;

        public float globalPower = 6f;
        public float globalMaxVelocity = 4;
        public float globalMaxAngle = 4;

        /// <summary>
        /// Seconds gathered toward the next 5-second speed step. It is reset on start and respawn.
        /// </summary>
        private float speedTimer;
        /// <summary>
        /// Cap of 1.5 times the starting velocity. With the default 4 the cap is 6.
        /// </summary>
        private float maxSpeed;
        /// <summary>
        /// Starting velocity captured in Initialization, so each new run or continue restarts the
        /// ramp from the same value.
        /// </summary>
        private float saveGlobalSpeed;

        /// <summary>
        /// True after a continue. HitPlayer reads it so a run that has already been continued goes
        /// straight to EndGame instead of offering PreEnd again.
        /// </summary>
        private bool onRespawned;

        /// <summary>
        /// Reference point for distance, with y zeroed so that only ground-plane travel counts.
        /// </summary>
        private Vector3 startPosition = new Vector3();
        private Vector3 currentPosition = new Vector3();

        /// <summary>
        /// Average y of the active level parts, recomputed after each late spawn. It stays 0 until
        /// the first spawn event.
        /// </summary>
        private float heightCorrect;
        /// <summary>
        /// Target position for the background part manager. x stays 0, z is fixed at 50, and only y
        /// is rewritten each frame.
        /// </summary>
        private Vector3 backgroundCorrect = new Vector3(0,0, 50f);

        /// <summary>
        /// Counts game-mode changes since StartGame. SwitchGame compares it with a random 2 to 4 to
        /// decide when to show a promotion.
        /// </summary>
        public int counterPromotion = 0;

        private void Update()
        {
            GameControl();
        }

        /// <summary>
        /// Initializes the player first, because part managers take its camera. The three
        /// SwitchPrefab calls need at least three skins in DataBase.listSkin.
        /// </summary>
        public void Initialization()
        {
            MonoBehaviourSingleton<PlayerController>.Instance.Initialization();

            MonoBehaviourSingleton<PlayerController>.Instance.SwitchPrefab(MonoBehaviourSingleton<CoreAppControl>.Instance.DataBase.listSkin[0]);
            MonoBehaviourSingleton<PlayerController>.Instance.SwitchPrefab(MonoBehaviourSingleton<CoreAppControl>.Instance.DataBase.listSkin[1]);
            MonoBehaviourSingleton<PlayerController>.Instance.SwitchPrefab(MonoBehaviourSingleton<CoreAppControl>.Instance.DataBase.listSkin[2]);

            mainMenu.Initialization();

            // Background managers start here and keep running in the menu. The rest wait for
            // StartGame.
            for (int i = 0; i < listPartManager.Count; i++)
            {
                listPartManager[i].Initialization(MonoBehaviourSingleton<PlayerController>.Instance.camera);
                if (listPartManager[i].background)
                    listPartManager[i].StartManager();
            }

            // The velocity cap is derived from the starting value. For example, 4 gives 6, which
            // is reached after ten 0.2 steps of 5 s each.
            saveGlobalSpeed = globalMaxVelocity;
            maxSpeed = globalMaxVelocity * 1.5f;

            // Recomputes the background target height each time the level manager reports a late
            // spawn.
            levelManager.onLateSpawn += HeightBackgroundCheck;
        }

        private void GameControl()
        {
            // Runs in every state, so the background keeps settling in the menu, on pause and on
            // the end screen.
            HeightBackgroundControl();

            switch (typeStateGame)
            {
                case TStateGame.Play:
                    GameStatistic();
                    GameSpeed();
                    GamePriority();
                    break;
            }
        }

        void GameStatistic()
        {
            // The first Play frame only caches the gameplay window component and skips the
            // statistics for that frame.
            if (!gamePlayeUI)
            {
                gamePlayeUI = MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.GetWindow(WindowControll.TTypeWindow.Gameplay).GetComponent<GamePlayeUI>();
                return;
            }

            currentPosition = MonoBehaviourSingleton<PlayerController>.Instance.player.position;
            currentPosition.y = 0;

            // Example: start at x=0, player at x=23 gives tDistance 2.3. If distance is 2 it
            // becomes 3 and the counter becomes 1. distance does not rise again until the player
            // passes 30 units.
            float tDistance = Vector3.Distance(startPosition, currentPosition) / 10;

            // Runs before the distance check, so the pass triggered by a distance step happens on
            // the following frame.
            if (chekerCounter >= 1)
            {
                for (int i = 0; i < listPartManager.Count; i++)
                {
                    listPartManager[i].Cheker();
                }

                chekerCounter = 0;
                print("Бонг");
            }

            if (tDistance > distance)
            {
                distance = Mathf.CeilToInt(tDistance);
                chekerCounter++;
            }
        }

        void GameSpeed()
        {
            speedTimer += Time.deltaTime;
            // Every 5 s of Play the velocity rises by 0.2. A step taken just below the cap can
            // pass it by up to 0.2, and the next step sets it back to maxSpeed.
            if (speedTimer >= 5)
            {
                if (globalMaxVelocity < maxSpeed)
                    globalMaxVelocity += 0.2f;
                else globalMaxVelocity = maxSpeed;

                // The tilt grows in steps of 3 while it is below globalMaxAngle. With the default
                // 4 it goes 0, 3, 6 and then stops, so it can end above the limit.
                if (levelManager.tiltAngle < globalMaxAngle) levelManager.tiltAngle += 3;

                speedTimer = 0;
            }
        }

        void GamePriority()
        {
            for (int i = 0; i < listPartManager.Count; i++)
            {
                // Each part manager receives the current distance every Play frame as its
                // priority.
                listPartManager[i].priority = distance;
            }
        }

        public void StartGame()
        {
            // Prevents a second StartGame from resetting a running session.
            if (typeStateGame == TStateGame.Play)
                return;

            // Resets the difficulty ramp: no tilt, starting velocity and a fresh 5-second timer.
            levelManager.tiltAngle = 0;
            globalMaxVelocity = saveGlobalSpeed;
            speedTimer = 0;

            for (int i = 0; i < listPartManager.Count; i++)
            {
                // Only non-background managers start here, since the background ones were started
                // in Initialization.
                if (!listPartManager[i].background)
                    listPartManager[i].StartManager();
            }

            MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.CellWindow(WindowControll.TTypeWindow.Gameplay, true);
            mainMenu.OffMainMenu();

            typeStateGame = TStateGame.Play;
            // The start point is taken before Respawn, with y flattened, so distance counts from
            // the player's current spot.
            startPosition = MonoBehaviourSingleton<PlayerController>.Instance.player.position;
            startPosition.y = 0;
            MonoBehaviourSingleton<PlayerController>.Instance.Respawn();
            // Initial launch impulse: 5 forward and 8 up.
            MonoBehaviourSingleton<PlayerController>.Instance.rPlayer.velocity = new Vector2(5f, 8f);
            MonoBehaviourSingleton<PlayerController>.Instance.Switch(PlayerController.TGamePlay.Swap, false);

            Life = 1;
            sessionMoney = 0;
            chekerCounter = 0;
            counterPromotion = 0;

            onRespawned = false;

            // When the booster at index 1 is active, the player gets maxShield shields, and each
            // AddShield also plays the money sound.
            if (mainMenu.GetWindow(WindowControll.TTypeWindow.MainMenu).GetComponent<MainMenu>().listBoosters[1].state == DataBooster.TState.Active)
            {
                for (int i = 0; i < MonoBehaviourSingleton<PlayerController>.Instance.maxShield; i++)
                {
                    AddShield();
                }
            }

            // The swap tutorial step 0 opens once. The flag is set in memory here and persisted by
            // the next Save.
            if (!Globals.Instance.coreProfile.tutorialSwap)
            {
                MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.CellWindow(WindowControll.TTypeWindow.Manual, false);
                MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.GetWindow(WindowControll.TTypeWindow.Manual).GetComponent<TutorialUI>().CellStep(0);
                Globals.Instance.coreProfile.tutorialSwap = true;
            }

            sessionCounterDoubleBonus += 1;
            sessionCounterAdv += 1;
        }

        public void RePlay()
        {
            // The splash window is shown and its timer set before the coroutine waits on that same
            // timer's defaultTimer. The profile is saved right away, before the reset.
            MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.CellWindow(WindowControll.TTypeWindow.SplashLoad, true);
            MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.GetWindow(WindowControll.TTypeWindow.SplashLoad).GetComponent<SplashLoad>().SetTime();
            StartCoroutine(DelayRePlay());
            Globals.Instance.Save();
        }

        IEnumerator DelayRePlay()
        {
            yield return new WaitForSeconds(MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.GetWindow(WindowControll.TTypeWindow.SplashLoad).GetComponent<SplashLoad>().defaultTimer);

            MonoBehaviourSingleton<PlayerController>.Instance.player.position = Vector3.zero;
            MonoBehaviourSingleton<PlayerController>.Instance.coreCamera.CoreReset();
            MonoBehaviourSingleton<PlayerController>.Instance.Switch(PlayerController.TGamePlay.Swap, false);
            // distance is reset because StartGame re-anchors startPosition but does not clear
            // distance itself.
            distance = 0;

            for (int i = 0; i < listPartManager.Count; i++)
            {
                listPartManager[i].StartManager();
            }

            // A short pause after the part managers restart, before the run begins.
            yield return new WaitForSeconds(0.15f);

            // The state is not Play at this point, so StartGame goes through its full reset.
            StartGame();
        }

        public void PreEndGame()
        {
            // The PreEnd window offers a continue, and the player's Death runs while the state
            // waits there.
            if (typeStateGame == TStateGame.PreEnd)
                return;

            MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.CellWindow(WindowControll.TTypeWindow.PreEnd, true);

            typeStateGame = TStateGame.PreEnd;

            MonoBehaviourSingleton<PlayerController>.Instance.Death();
        }

        public void EndGame()
        {
            // EndGame can follow PreEnd, for example when the continue is declined, and it stops
            // only if already in Stop.
            if (typeStateGame == TStateGame.Stop)
                return;

            MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.CellWindow(WindowControll.TTypeWindow.End, true);
            typeStateGame = TStateGame.Stop;

            MonoBehaviourSingleton<PlayerController>.Instance.Death();
            // The previous record is passed before it is updated below. The last argument is true
            // when sessionCounterDoubleBonus is at least a random 2 or 3.
            MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.GetWindow(WindowControll.TTypeWindow.End).GetComponent<EndUI>().SetInfo(distance, Globals.Instance.coreProfile.maximumDistance, sessionMoney, sessionCounterDoubleBonus >= Random.Range(2, 4));

            // The midpoint of a new record sets the PreEnd threshold by integer division. For
            // example, a record of 25 gives midleDistance 12.
            if (distance > Globals.Instance.coreProfile.maximumDistance)
            {
                Globals.Instance.coreProfile.midleDistance = distance / 2;
                Globals.Instance.coreProfile.maximumDistance = distance;

                CoreUI.DebugLog("New Midle Distance " + Globals.Instance.coreProfile.midleDistance);
                CoreUI.DebugLog("New Max Distance " + Globals.Instance.coreProfile.maximumDistance);
            }
            Globals.Instance.Save();
        }

        public void RespawnGame()
        {
            MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.CellWindow(WindowControll.TTypeWindow.SplashLoad, true);
            MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.GetWindow(WindowControll.TTypeWindow.SplashLoad).GetComponent<SplashLoad>().SetTime();
            // Continue after PreEnd. Unlike RePlay, it keeps distance, sessionMoney and the
            // session counters.
            StartCoroutine(DelayRespawn());
        }

        IEnumerator DelayRespawn()
        {
            yield return new WaitForSeconds(MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.GetWindow(WindowControll.TTypeWindow.SplashLoad).GetComponent<SplashLoad>().defaultTimer);

            // Negating the old position before moving the player to the origin keeps distance
            // going. For example, a player at x=300 gives startPosition -300, so at x=0 the
            // distance still reads 30.
            startPosition = -MonoBehaviourSingleton<PlayerController>.Instance.player.position;
            startPosition.y = 0;
            MonoBehaviourSingleton<PlayerController>.Instance.player.position = Vector3.zero;

            MonoBehaviourSingleton<PlayerController>.Instance.coreCamera.CoreReset();
            MonoBehaviourSingleton<PlayerController>.Instance.Switch(PlayerController.TGamePlay.Swap, false);

            for (int i = 0; i < listPartManager.Count; i++)
            {
                listPartManager[i].StartManager();
            }

            yield return new WaitForSeconds(0.15f);

            // The speed ramp restarts from the starting velocity. The tilt angle is not reset
            // here.
            globalMaxVelocity = saveGlobalSpeed;
            speedTimer = 0;
            for (int i = 0; i < listPartManager.Count; i++)
            {
                listPartManager[i].StartManager();
            }

            MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.CellWindow(WindowControll.TTypeWindow.Gameplay, true);
            mainMenu.OffMainMenu();
            typeStateGame = TStateGame.Play;

            MonoBehaviourSingleton<PlayerController>.Instance.Respawn();
            MonoBehaviourSingleton<PlayerController>.Instance.rPlayer.velocity = new Vector2(5f, 8f);

            Life = 1;
            // Marks the run as continued, so the next death in HitPlayer goes straight to EndGame.
            onRespawned = true;
        }

        public void Home()
        {
            // Returns to the menu through the splash. The profile is saved before the wait.
            if (typeStateGame == TStateGame.Home)
                return;

            MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.CellWindow(WindowControll.TTypeWindow.SplashLoad, true);
            MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.GetWindow(WindowControll.TTypeWindow.SplashLoad).GetComponent<SplashLoad>().SetTime();
            StartCoroutine(DelayHome());
            Globals.Instance.Save();
        }

        IEnumerator DelayHome()
        {
            yield return new WaitForSeconds(MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.GetWindow(WindowControll.TTypeWindow.SplashLoad).GetComponent<SplashLoad>().defaultTimer);

            // After the wait the Singleton-priority windows close and the menu opens. The player
            // is reset with a slow forward drift of 1, 0 for the menu scene.
            MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.DisableAll(WindowControll.TTypePriority.Singleton);
            mainMenu.OnMainMenu();
            typeStateGame = TStateGame.Home;
            MonoBehaviourSingleton<PlayerController>.Instance.player.position = Vector3.zero;
            MonoBehaviourSingleton<PlayerController>.Instance.coreCamera.CoreReset();
            MonoBehaviourSingleton<PlayerController>.Instance.Home();
            distance = 0;
            MonoBehaviourSingleton<PlayerController>.Instance.rPlayer.velocity = new Vector2(1f, 0f);

            for (int i = 0; i < listPartManager.Count; i++)
            {
                listPartManager[i].StartManager();
            }

            onRespawned = false;
        }

        public void HitPlayer(Transform target, Vector3 hitPoint)
        {
            // The Running skill ignores hits completely, with no decal, no shield loss and no
            // damage.
            if (MonoBehaviourSingleton<PlayerController>.Instance.typeSkill == PlayerController.TSkill.Running)
                return;

            // A decal is painted even when a shield then absorbs the hit.
            HitDecal(target, hitPoint);
            // A shield absorbs the hit and stops it from costing a Life.
            if (HitShield(target))
                return;

            Life--;
            if (Life <= 0)
            {
                // A continue is offered only when the ad network is enabled, a record exists
                // (midleDistance above 0), the run has reached half that record and the run has
                // not been continued yet. For example, with a record of 40 and a death at 25,
                // PreEnd opens.
                if (CoreAdMob.networkEnable && distance >= Globals.Instance.coreProfile.midleDistance && Globals.Instance.coreProfile.midleDistance > 0 && !onRespawned)
                {
                    PreEndGame();
                }
                else
                {
                    EndGame();
                    MonoBehaviourSingleton<CoreAppControl>.Instance.CoreSound.PlayOneShot(CoreSound.TTypeSound.Death);
                }
                MonoBehaviourSingleton<PlayerController>.Instance.coreCamera.cameraShake.ShakeOnce(2f, 5f, 0.3f, 6f);
            }

            // The hit sound plays on every hit that reaches here, including fatal ones.
            MonoBehaviourSingleton<CoreAppControl>.Instance.CoreSound.PlayOneShot(CoreSound.TTypeSound.Hit);
        }

        public bool HitShield(Transform target)
        {
            // target must have a parent, because the ShieldDestroy component is looked up on the
            // parent.
            ShieldDestroy shield = target.parent.GetComponent<ShieldDestroy>();

            // The hit is absorbed only when the parent has a ShieldDestroy not already marked for
            // destruction and the player has at least one shield. A true return tells HitPlayer to
            // skip Life loss.
            if (shield && !shield.setDestroy && MonoBehaviourSingleton<PlayerController>.Instance.currentShield > 0)
            {
                // When called while Running, the obstacle is still destroyed but no shield is
                // spent.
                if (MonoBehaviourSingleton<PlayerController>.Instance.typeSkill != PlayerController.TSkill.Running)
                    MonoBehaviourSingleton<PlayerController>.Instance.currentShield -= 1;

                shield.CellDestroy();

                MonoBehaviourSingleton<PlayerController>.Instance.SkillAttackShield();
                MonoBehaviourSingleton<CoreAppControl>.Instance.CoreSound.PlayOneShot(CoreSound.TTypeSound.Hit);
                MonoBehaviourSingleton<PlayerController>.Instance.coreCamera.cameraShake.ShakeOnce(2f, 4f, 0.2f, 5f);
                return true;
            }
            return false;
        }

        public void HitDestroy(Transform target)
        {
            // Destroys the parent's ShieldDestroy without using a shield, with a lighter shake
            // than HitShield.
            ShieldDestroy shield = target.parent.GetComponent<ShieldDestroy>();

            if (shield && !shield.setDestroy)
            {
                shield.CellDestroy();

                MonoBehaviourSingleton<CoreAppControl>.Instance.CoreSound.PlayOneShot(CoreSound.TTypeSound.Hit);
                MonoBehaviourSingleton<PlayerController>.Instance.coreCamera.cameraShake.ShakeOnce(1f, 2f, 0.2f, 1f);
            }
        }

        public void HitDecal(Transform target, Vector3 hitPoint)
        {
            // The SpriteMask is added once per target and copies the target's sprite shape.
            if (!target.GetComponent<SpriteMask>())
            {
                SpriteMask mask = target.gameObject.AddComponent<SpriteMask>();
                mask.sprite = target.GetComponent<SpriteRenderer>().sprite;
            }

            // The blot is parented to the target so it moves with it, and it then gets a world
            // position at the hit point.
            GameObject blot = Instantiate(MonoBehaviourSingleton<CoreAppControl>.Instance.DataBase.exampleBlot);
            blot.transform.SetParent(target);

            // The integer Random.Range upper bound is exclusive, so any listBlots index can be
            // picked. The list must not be empty.
            blot.GetComponent<SpriteRenderer>().sprite = MonoBehaviourSingleton<CoreAppControl>.Instance.DataBase.listBlots[Random.Range(0, MonoBehaviourSingleton<CoreAppControl>.Instance.DataBase.listBlots.Count)];

            // Sorting one above the target draws the blot on top of it.
            blot.GetComponent<SpriteRenderer>().sortingOrder = target.GetComponent<SpriteRenderer>().sortingOrder + 1;
            blot.transform.position = hitPoint;
            blot.transform.localEulerAngles = Vector3.zero;
            // The blot is tinted with the player's current color at 0.9 alpha.
            Color color = MonoBehaviourSingleton<PlayerController>.Instance.GetColor();
            color.a = 0.9f;
            blot.GetComponent<SpriteRenderer>().color = color;
        }

        public void AddMoney(int value = 1)
        {
            // Multipliers stack. For example, 1 coin with the index-0 booster active and premium
            // becomes 4.
            int sValue = value;

            if (mainMenu.GetWindow(WindowControll.TTypeWindow.MainMenu).GetComponent<MainMenu>().listBoosters[0].state == DataBooster.TState.Active)
                sValue *= 2;

            if (Globals.Instance.coreProfile.premium)
                sValue *= 2;

            sessionMoney += sValue;
            // Only the in-memory profile changes here. The coins are written by the next Save.
            Globals.Instance.coreProfile.money += sValue;

            MonoBehaviourSingleton<CoreAppControl>.Instance.CoreSound.PlayOneShot(CoreSound.TTypeSound.Money);
        }

        public void AddRunning()
        {
            MonoBehaviourSingleton<PlayerController>.Instance.SkillRunning();
            MonoBehaviourSingleton<CoreAppControl>.Instance.CoreSound.PlayOneShot(CoreSound.TTypeSound.Money);
        }

        public void AddShield()
        {
            MonoBehaviourSingleton<PlayerController>.Instance.SkillShield();
            MonoBehaviourSingleton<CoreAppControl>.Instance.CoreSound.PlayOneShot(CoreSound.TTypeSound.Money);
        }

        public void AddMagned()
        {
            MonoBehaviourSingleton<PlayerController>.Instance.SkillMagned();
            MonoBehaviourSingleton<CoreAppControl>.Instance.CoreSound.PlayOneShot(CoreSound.TTypeSound.Money);
        }

        public void SwitchGame(PlayerController.TGamePlay type)
        {
            // Counts only real mode changes, although Switch and the shake run even for the same
            // mode.
            if (MonoBehaviourSingleton<PlayerController>.Instance.typeGamePlay != type)
                counterPromotion += 1;

            MonoBehaviourSingleton<PlayerController>.Instance.Switch(type, false);
            MonoBehaviourSingleton<PlayerController>.Instance.coreCamera.cameraShake.ShakeOnce(1.5f, 5f, 0.1f, 5f);

            // Each mode's tutorial step (0 swap, 1 fly, 2 gravity) opens the first time that mode
            // is reached.
            switch (type)
            {
                case PlayerController.TGamePlay.Swap:
                    if (!Globals.Instance.coreProfile.tutorialSwap)
                    {
                        MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.CellWindow(WindowControll.TTypeWindow.Manual, false);
                        MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.GetWindow(WindowControll.TTypeWindow.Manual).GetComponent<TutorialUI>().CellStep(0);
                        Globals.Instance.coreProfile.tutorialSwap = true;
                    } break;

                case PlayerController.TGamePlay.Flappy:
                    if (!Globals.Instance.coreProfile.tutorialFly)
                    {
                        MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.CellWindow(WindowControll.TTypeWindow.Manual, false);
                        MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.GetWindow(WindowControll.TTypeWindow.Manual).GetComponent<TutorialUI>().CellStep(1);
                        Globals.Instance.coreProfile.tutorialFly = true;
                    }
                    break;

                case PlayerController.TGamePlay.Gravity:
                    if (!Globals.Instance.coreProfile.tutorialGravity)
                    {
                        MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.CellWindow(WindowControll.TTypeWindow.Manual, false);
                        MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.GetWindow(WindowControll.TTypeWindow.Manual).GetComponent<TutorialUI>().CellStep(2);
                        Globals.Instance.coreProfile.tutorialGravity = true;
                    }
                    break;
            }

            // The threshold is re-rolled on each call as 2, 3 or 4, and the counter restarts after
            // a promotion.
            if (counterPromotion >= Random.Range(2, 5))
            {
                CellPromotion();
                counterPromotion = 0;
            }
        }

        /// <summary>
        /// Averages the height of the active level parts. If the list is empty, count is 0 and the
        /// float division gives NaN.
        /// </summary>
        void HeightBackgroundCheck()
        {
            heightCorrect = 0f;
            var count = 0;
            foreach (PartLevel obj in levelManager.listActivePart)
            {
                heightCorrect += obj.transform.position.y;
                count++;
            }
            heightCorrect = heightCorrect / count;
        }

        void HeightBackgroundControl()
        {
            // The background is the manager at index 1, so at least two managers are needed.
            if (listPartManager.Count < 2) return;

            // The background sits 22 units below the average part height. For example,
            // heightCorrect 10 gives a target y of -12.
            backgroundCorrect.y = heightCorrect - 22f;
            // Each frame the background moves 5% of the remaining gap, so a 12-unit gap closes by
            // 0.6 on the first frame and then ever more slowly.
            listPartManager[1].transform.position = Vector3.Lerp(listPartManager[1].transform.position, backgroundCorrect, 0.05f);
        }

        public void SwitchPrefab(int idSkin)
        {
            // Finds the skin by id, applies its prefab and switches to its gameplay type. Nothing
            // happens when no id matches.
            foreach (DataSkin obj in MonoBehaviourSingleton<CoreAppControl>.Instance.DataBase.listSkin)
            {
                if (obj.id == idSkin)
                {
                    MonoBehaviourSingleton<PlayerController>.Instance.SwitchPrefab(obj);
                    MonoBehaviourSingleton<PlayerController>.Instance.Switch(obj.type, true);
                    break;
                }
            }
        }

        public void CellPromotion()
        {
            // The promotion is shown only during Play.
            if (typeStateGame != TStateGame.Play)
                return;

            MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.GetWindow(WindowControll.TTypeWindow.Gameplay).GetComponent<GamePlayeUI>().CellPromotion();
        }
    }
}
