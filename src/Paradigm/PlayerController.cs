/*
 * Drives one player object in a 2D runner. It picks one of three movement modes (Swap, Flappy,
 * Gravity) and forwards input hold events and physics ticks to the matching movement component. A
 * second state, typeSkill, lets the Running and Portal skills take over motion for a while.
 * Initialization must run before play: it binds the InputManager events, looks up the camera and
 * movement components, and detaches the player, camera root and skill parent from this hierarchy.
 * FixedUpdate steers the camera every tick, and only in the Play state without Running or Portal
 * does it update movement, visibility and Rigidbody2D tuning. Skills run as per-frame coroutines
 * that poll typeSkill to notice when they are cancelled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Kvant;

namespace Paradigm
{
    /// <summary>
    /// Reached by other code through the singleton base, which this class uses itself to reach
    /// InputManager and CoreAppControl.
    /// </summary>
    public class PlayerController : MonoBehaviourSingleton<PlayerController>
    {
        /// <summary>
        /// Each value is matched against DataGamePlay.type in listType to find that mode's content,
        /// color, physics values and skin.
        /// </summary>
        public enum TGamePlay
        {
            Swap,
            Flappy,
            Gravity
        }
        /// <summary>
        /// Only Running and Portal are checked in this class to block input and movement. Magned
        /// and Shield runs are tracked by their own objects and counters instead.
        /// </summary>
        public enum TSkill
        {
            None,
            Running,
            Portal,
            Magned,
            Shield,
        }
        /// <summary>
        /// Дано и обавка для него.
        /// </summary>
        [Header("Data")]
        public TGamePlay typeGamePlay;
        /// <summary>
        /// Shared flag between the skill coroutines. LoopRunning and LoopPortal poll it each frame
        /// and leave their loops once it no longer names them. Each Reset method sets it back to
        /// None.
        /// </summary>
        public TSkill typeSkill;
        /// <summary>
        /// One entry per mode, always found by a linear search on type. Initialization also reads
        /// index 1 directly for flappy movement, so the list needs at least two entries.
        /// </summary>
        public List<DataGamePlay> listType = new List<DataGamePlay>();
        public Transform player;
        public Rigidbody2D rPlayer
        {
            get;
            private set;
        }
        public CoreCamera coreCamera
        {
            get;
            private set;
        }
        public Camera camera;
        public GameObject exampleSwitchEffect;
        public GameObject exampleSwitchEffectDecal;
        public Transform skillParent;
        public SwapMovement swapMovement
        {
            get;
            private set;
        }
        public FlappyMovement flappyMovement
        {
            get;
            private set;
        }
        public GravityMovement gravityMovement
        {
            get;
            private set;
        }
        public CoreVisible coreVisible
        {
            get;
            private set;
        }
        public GameObject wigControl;
        /// <summary>
        /// FixedUpdate reapplies this fixed rotation every tick, while Update only copies the
        /// player's position, so skill effects follow the player without spinning with it.
        /// </summary>
        private Vector3 skillRotatinStatic = new Vector3(0, 90, 0);
        /// <summary>
        /// 
        /// Скиллы
        /// 
        /// </summary>
        [Header("Skill Running")]
        public float speedRunning = 10;
        public GameObject effectRunning;
        [Header("Skill Portal")]
        public float speedPortal = 10;
        [Header("Skill Magned")]
        public float rediusMagned = 0;
        /// <summary>
        /// Base magnet duration in seconds. LoopMagned adds the MagnedTime skill result each frame
        /// when it checks whether to stop.
        /// </summary>
        public float timerMagned;
        public GameObject effectMagned;
        public MagnedPole magnedPole;
        [Header("Skill Shield")]
        public float currentShield;
        public GameObject effectShield;
        public List<GameObject> listShieldSpirit = new List<GameObject>();
        public float maxShield
        {
            get
            {
                // One more than the live shield level, so a level of 0 gives 1.
                return skillManager.GetSkill(SkillsUI.DataSkill.SkillType.ShieldCounter).curCounter + 1;
            }
        }
        /// <summary>
        /// 
        /// Системка для рассширение 
        /// 
        /// </summary>
        public delegate void OnSwitch();
        /// <summary>
        /// Raised near the end of Switch, and only for a gameplay switch (start false) after the
        /// new mode's content is active.
        /// </summary>
        public event OnSwitch onSwitch;
        public SkillsUI skillManager
        {
            get;
            private set;
        }
        [Header("Skill UI")]
        public float heightARtime;
        /// <summary>
        /// Length in seconds of the forward run phase. With 3, the run lasts about three seconds of
        /// frame time after centering ends.
        /// </summary>
        public float maxheightARtime = 3;
        /// <summary>
        /// Setting this true ends the run phase of LoopRunning.
        /// </summary>
        public bool runnigAllow;
        public float currentTimerMagned;
        /// <summary>
        /// Handle kept so ResetRunning can stop the running coroutine.
        /// </summary>
        private Coroutine loopRunning;
        private Coroutine loopMagned;
        /// <summary>
        /// While true, all three input handlers return without acting.
        /// </summary>
        private bool switchState;
        /// <summary>
        /// Pivot target outside Play. CameraControl eases toward it each tick.
        /// </summary>
        private Vector3 idlePivotCameraPosition = new Vector3(0, 0, -15); 
        /// <summary>
        /// Pivot target during Play. It holds the same value as the idle target, so moving between
        /// states alone does not move the pivot.
        /// </summary>
        private Vector3 basePivotCameraPosition = new Vector3(0, 0, -15);
        /// <summary>
        /// Sets the tilted menu pose at once and starts the delayed GameManager start-up.
        /// </summary>
        private void Start()
        {
            StartCoroutine(waitStart());
            player.eulerAngles = new Vector3(-110, 0, 0);
        }
        private IEnumerator waitStart()
        {
            // WaitForSeconds uses scaled time, so a time scale of 0 would hold
            // GameManager.Initialization back.
            yield return new WaitForSeconds(1.0f);
            CoreAppControl.Instance.GameManager.Initialization();
        }
        private void Update()
        {
            // Keys U, G and H start the magnet, shield and running skills directly.
            if (Input.GetKeyDown(KeyCode.U))
            {
                SkillMagned();
            }
            if (Input.GetKeyDown(KeyCode.G))
            {
                SkillShield();
            }
            if (Input.GetKeyDown(KeyCode.H))
            {
                SkillRunning();
            }
            if (Input.GetKeyDown(KeyCode.Y))
            {
                // Y erases every saved PlayerPrefs key and writes the empty store to disk at once.
                PlayerPrefs.DeleteAll();
                PlayerPrefs.Save();
            }
            // Runs every frame so the detached skill parent stays on the player. FixedUpdate fixes
            // its rotation separately.
            skillParent.position = player.position;
            // On the Home screen the player spins at 30 degrees per second about the back axis. In
            // any other state its rotation is cleared every frame.
            if(CoreAppControl.instance.GameManager.typeStateGame == GameManager.TStateGame.Home)
            {
                player.Rotate(Vector3.back * 30 * Time.deltaTime);
            }
            else
            {
                player.rotation = Quaternion.identity;
            }

        }
        /// <summary>
        /// While Running or Portal is active, movement, visibility and physics easing are skipped
        /// so the skill coroutines own the velocity alone.
        /// </summary>
        private void FixedUpdate()
        {
            skillParent.eulerAngles = skillRotatinStatic;
            // Камера и всё на уровне 
            CameraControl();
            if(CoreAppControl.Instance.GameManager.typeStateGame == GameManager.TStateGame.Play)
            { 
                if(typeSkill != TSkill.Running && typeSkill != TSkill.Portal)
                {
                    // Контроль движения 
                    MovementControl();
                    coreVisible.CoreUpdate();
                    SwitchSettings();
                }
            }
        }
        /// <summary>
        /// 
        /// Биндекм систему.
        /// 
        /// </summary>
        public void Initialization()
        {
            MonoBehaviourSingleton<InputManager>.Instance.startHold += StartGamePlay;
            MonoBehaviourSingleton<InputManager>.Instance.delayHold += DelaytGamePlay;
            MonoBehaviourSingleton<InputManager>.Instance.endHold += EndGamePlay;
            // Components are fetched from this GameObject only when not already set. A missing
            // movement component is simply skipped here.
            if (!coreCamera)
            {
                coreCamera = GetComponent<CoreCamera>();
            }
            if (coreCamera)
            {
                coreCamera.Initialization(player);
            }
            if (!swapMovement)
            {
                swapMovement = GetComponent<SwapMovement>();
            }
            if (swapMovement)
            {
                swapMovement.Initialization(player);
            }
            if (!flappyMovement)
            {
                flappyMovement = GetComponent<FlappyMovement>();
            }
            if (flappyMovement)
            {
                // Flappy movement also receives the content transform of the list entry at index
                // 1.
                flappyMovement.Initialization(player, listType[1].content);
            }
            if (!gravityMovement)
            {
                gravityMovement = GetComponent<GravityMovement>();
            }
            if (gravityMovement)
            {
                gravityMovement.Initialization(player);
            }
            if (!coreVisible)
            {
                coreVisible = player.GetComponent<CoreVisible>();
            }
            // Выпилим от сюда и завязываем его на камеру 
            player.SetParent(null);
            coreCamera.rootCamera.SetParent(null);
            camera.enabled = true;
            rPlayer = player.GetComponent<Rigidbody2D>();
            // Every game begins in Swap mode whatever the inspector value was.
            typeGamePlay = TGamePlay.Swap;
            skillParent.SetParent(null);
            // All shield spirits start hidden, matching a currentShield of 0.
            for (int i = 0; i < listShieldSpirit.Count; i++)
            {
                listShieldSpirit[i].SetActive(false);
            }
            // maxShield, SkillShield, the running speed and the magnet radius and time all read
            // skillManager. None of them can run before this line has set it.
            skillManager = MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.mainMenu.GetWindow(WindowControll.TTypeWindow.Skills).GetComponent<SkillsUI>();
            // Post effects follow the profile's hdMode setting from the start.
            CameraEffect(Singleton<Globals>.Instance.coreProfile.hdMode);
        }
        /// <summary>
        /// 
        /// Контроль камеры 
        /// 
        /// </summary>
        private void CameraControl()
        {
            
            if (CoreAppControl.Instance.GameManager.typeStateGame == GameManager.TStateGame.Play)
            {
                if (coreCamera)
                {
                    // CoreCamera's own update runs only during Play. Outside Play only the pivot
                    // easing happens.
                    coreCamera.CoreUpdate();
                    coreCamera.pivotCamera.localPosition = Vector3.Lerp(coreCamera.pivotCamera.localPosition, basePivotCameraPosition, 0.02f);
                }
            }
            else
            {
                if (coreCamera)
                {
                    coreCamera.pivotCamera.localPosition = Vector3.Lerp(coreCamera.pivotCamera.localPosition, idlePivotCameraPosition, 0.02f);
                }
            }

        }
        /// <summary>
        /// Forwards the physics tick to the component for typeGamePlay. FixedUpdate calls this only
        /// in Play and when neither Running nor Portal is active.
        /// </summary>
        private void MovementControl()
        {
            switch (typeGamePlay)
            {
                case TGamePlay.Swap:
                    if (swapMovement)
                    {
                        swapMovement.CoreUpdate();
                    }
                    break;
                case TGamePlay.Flappy:
                    if (flappyMovement)
                    {
                        flappyMovement.CoreUpdate();
                    }
                    break;
                case TGamePlay.Gravity:
                    if (flappyMovement)
                    {
                        gravityMovement.CoreUpdate();
                    }
                    break;
            }
        }
        /// <summary>
        /// Turning off Rigidbody2D simulation freezes the body in place. Ending the hook then
        /// releases any swing in progress.
        /// </summary>
        public void Death()
        {
            player.GetComponent<Rigidbody2D>().simulated = false;
            swapMovement.EndHook();
            // The death burst takes the current mode's color and is destroyed after 5 seconds.
            GameObject g = Instantiate(exampleSwitchEffect, player.position, Quaternion.identity);
            g.GetComponent<HierarhyColor>().SwithcColor(GetColor());
            Destroy(g, 5.0f);
            // Hides every mode's content and the wig, leaving only the burst visible.
            for (int i = 0; i < listType.Count; i++)
            {
                listType[i].content.gameObject.SetActive(false);
            }
            if (wigControl)
            {
                wigControl.SetActive(false);
            }
            ResetRunning();
            ResetPortal();
            ResetMagned();
            ResetShield();
        }
        /// <summary>
        /// 
        /// Настройка при возрождение старого персонажа
        /// 
        /// </summary>
        public void Respawn()
        {
            player.GetComponent<Rigidbody2D>().simulated = true;
            for (int i = 0; i < listType.Count; i++)
            {
                if (listType[i].type == typeGamePlay)
                {
                    listType[i].content.gameObject.SetActive(true);
                    // The wig is only turned on here, for a skin with sizeMimick above 0. Death
                    // has already turned it off.
                    if(listType[i].sizeMimick > 0)
                    {
                        wigControl.SetActive(true);
                    }
                }
                else
                {
                    listType[i].content.gameObject.SetActive(false);
                }
            }
            ResetRunning();
            ResetPortal();
            ResetMagned();
            ResetShield();
        }
        /// <summary>
        /// 
        /// Настройка при выходе в главное меню
        /// 
        /// </summary>
        public void Home()
        {
            Switch(TGamePlay.Swap, true);
            player.eulerAngles = new Vector3(-110, 0, 0);
            ResetRunning();
            ResetPortal();
            ResetMagned();
            ResetShield();
        }
        /// <summary>
        /// 
        /// Optimize for camera
        /// 
        /// </summary>
        public void CameraEffect(bool state)
        {
            if (state)
            {
                camera.GetComponent<Kino.Vignette>().enabled = true;
                camera.GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>().enabled = true;
            }
            else
            {
                camera.GetComponent<Kino.Vignette>().enabled = false;
                camera.GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>().enabled = false;
            }

        }
        /// <summary>
        /// 
        /// Настройка управления
        /// 
        /// </summary>
        private void StartGamePlay()
        {
            if (CoreAppControl.Instance.GameManager.typeStateGame != GameManager.TStateGame.Play ||
                switchState ||
                typeSkill == TSkill.Portal ||
                typeSkill == TSkill.Running)
            {
                return;
            }
            switch (typeGamePlay)
            {
                case TGamePlay.Swap:
                    swapMovement.StartHook();
                    break;
                case TGamePlay.Flappy:
                    flappyMovement.StartJump();
                    break;
                case TGamePlay.Gravity:
                    gravityMovement.StartGravity();
                    break;
            }
            // Fires the current skin's soul burst along the normalized velocity. A near-zero
            // velocity normalizes to a zero direction.
            foreach(DataGamePlay data in listType)
            {
                if(data.type == typeGamePlay)
                {
                    ExplosionSouls exSouls = data.prefab.GetComponent<ExplosionSouls>();
                    if (exSouls)
                    {
                        exSouls.Explosion(rPlayer.velocity.normalized);
                    }
                }
            }
        }
        /// <summary>
        /// Unlike StartGamePlay, this handler does not check typeSkill. Only Swap reacts to the
        /// hold delay.
        /// </summary>
        private void DelaytGamePlay()
        {
            if (CoreAppControl.Instance.GameManager.typeStateGame != GameManager.TStateGame.Play ||
                switchState )
            {
                return;
            }
            switch (typeGamePlay)
            {
                case TGamePlay.Swap:
                    swapMovement.DelayHook();
                    break;
                case TGamePlay.Flappy:
                    break;
                case TGamePlay.Gravity:
                    break;
            }
        }
        /// <summary>
        /// Only Swap has a release action: it lets go of the hook.
        /// </summary>
        private void EndGamePlay()
        {
            if (CoreAppControl.Instance.GameManager.typeStateGame != GameManager.TStateGame.Play ||
                switchState )
            {
                return;
            }
            switch (typeGamePlay)
            {
                case TGamePlay.Swap:
                    swapMovement.EndHook();
                    break;
                case TGamePlay.Flappy:
                    break;
                case TGamePlay.Gravity:
                    break;
            }
        }
        /// <summary>
        /// 
        /// Системка переключения, спавн эффекта и прочее.
        /// 
        /// </summary>
        public void Switch(TGamePlay type, bool start)
        {
            if(type != typeGamePlay || start)
            {
                typeGamePlay = type;
                // All three movement components are reset so no hook, jump or gravity state
                // carries into the new mode.
                swapMovement.ResetState();
                flappyMovement.ResetState();
                gravityMovement.ResetState();
                GameObject effectDecal = null;
                for (int i = 0; i < listType.Count; i++)
                {
                    if (type == listType[i].type)
                    {
                        // The decal spawns at the matching entry's content and is destroyed after
                        // 5 seconds. It is created for the matching entry in both branches.
                        effectDecal = Instantiate(exampleSwitchEffectDecal, listType[i].content.position, Quaternion.identity);
                        effectDecal.GetComponent<HierarhyColor>().SwithcColor(GetColor(type));
                        Destroy(effectDecal, 5.0f);
                    }
                    if (!start)
                    {
                        listType[i].contentDirPivot.gameObject.SetActive(true);
                        if (type == listType[i].type)
                        {
                            listType[i].content.gameObject.SetActive(true);
                            // effectDecal is non-null here because the earlier check in this same
                            // iteration instantiated it for the matching type.
                            effectDecal.GetComponent<HierarhyColor>().SwithcColor(listType[i].typeColor);
                            // listType[i].id is used as an index into DataBase.listSkin, so it
                            // must be a valid index there.
                            effectDecal.GetComponent<RunHitDecal>().StartRunDecak(CoreAppControl.Instance.DataBase.listSkin[listType[i].id].explosionCounter);
                        }
                        else
                        {
                            listType[i].content.gameObject.SetActive(false);
                        }
                        listType[i].content.localPosition = Vector3.zero;
                    }
                    else
                    {
                        listType[i].contentDirPivot.gameObject.SetActive(false);
                        listType[i].content.localPosition = listType[i].startPos; 
                        listType[i].content.gameObject.SetActive(true);
                    }
                    // In a gameplay switch to Swap, the wig takes the skin's sizeMimick as its
                    // length. ResetSimulation runs only when the wig was inactive, so a wig
                    // already on screen keeps its simulated state. Switching to any other mode
                    // hides the wig.
                    if (!start)
                    {
                        listType[i].contentDirPivot.gameObject.SetActive(true);
                        if (listType[i].type == TGamePlay.Swap && type == TGamePlay.Swap)
                        {
                            if(listType[i].sizeMimick > 0)
                            {
                                if (wigControl.GetComponent<WigController>())
                                {
                                    wigControl.GetComponent<WigController>().length = listType[i].sizeMimick;
                                }
                                if (!wigControl.activeSelf)
                                {
                                    if (wigControl.GetComponent<WigController>())
                                    {
                                        wigControl.GetComponent<WigController>().ResetSimulation();
                                    }
                                }
                                wigControl.SetActive(true);
                            }
                            else
                            {
                                wigControl.SetActive(false);
                            }
                        }
                        else if(type != TGamePlay.Swap)
                        {
                            wigControl.SetActive(false);
                        }   
                    }
                    else
                    {
                        // In a start reset, the wig follows the Swap entry's skin whatever type
                        // was requested, since the reset shows every mode's content.
                        listType[i].contentDirPivot.gameObject.SetActive(false);
                        if (listType[i].type == TGamePlay.Swap)
                        {
                            if (listType[i].sizeMimick > 0)
                            {
                                if (wigControl.GetComponent<WigController>())
                                {
                                    wigControl.GetComponent<WigController>().length = listType[i].sizeMimick;
                                }
                                if (!wigControl.activeSelf)
                                {
                                    if (wigControl.GetComponent<WigController>())
                                    {
                                        wigControl.GetComponent<WigController>().ResetSimulation();
                                    }
                                }
                                wigControl.SetActive(true);
                            }
                            else
                            {
                                wigControl.SetActive(false);
                            }
                        }
                    }
                }
                // The switch sound plays for every real switch, including start resets.
                CoreAppControl.Instance.CoreSound.PlayOneShot(CoreSound.TTypeSound.Switch);
                if (!start)
                {
                    onSwitch();
                }
            }
            else
            {
                // Same mode and not a reset: the content is only snapped back to local zero.
                if (!start)
                {
                    for (int i = 0; i < listType.Count; i++)
                    {
                        listType[i].content.localPosition = Vector3.zero;
                    }
                }
            }
        }
        /// <summary>
        /// Each tick eases mass, drag and gravity scale toward the current mode's values by its
        /// smooth factor. For example, smooth 0.1 and mass going from 1 to 3 gives 1.2, then 1.38.
        /// Mathf.Lerp clamps t, so smooth 1 or above snaps at once.
        /// </summary>
        private void SwitchSettings()
        {
            for (int i = 0; i < listType.Count; i++)
            {
                if (listType[i].type == typeGamePlay)
                {
                    rPlayer.mass = Mathf.Lerp(rPlayer.mass, listType[i].mass, listType[i].smooth);
                    rPlayer.drag = Mathf.Lerp(rPlayer.drag, listType[i].drag, listType[i].smooth);
                    rPlayer.gravityScale = Mathf.Lerp(rPlayer.gravityScale, listType[i].gravity, listType[i].smooth);
                }
            }
        }
        /// <summary>
        /// Replaces the skin model under the matching mode's content. A skin with the same id that
        /// is already instantiated is left alone. Only the first entry of that type is changed.
        /// </summary>
        public void SwitchPrefab(DataSkin dataSkin)
        {
            for (int i = 0; i < listType.Count; i++)
            {
                if (listType[i].type == dataSkin.type)
                {
                    if (listType[i].id == dataSkin.id && listType[i].prefab)
                    {
                        return;
                    }
                    if (listType[i].prefab)
                    {
                        Destroy(listType[i].prefab);
                    }
                    // The new model is parented to content, so it shows and hides with the mode.
                    // sizeMimick is stored for the wig logic in Switch and Respawn.
                    listType[i].prefab = Instantiate(dataSkin.prefab, listType[i].content);
                    listType[i].id = dataSkin.id;
                    listType[i].sizeMimick = dataSkin.sizeMimick;
                    // The Animator is cached only when the new prefab has one. Otherwise the
                    // earlier animControll value stays.
                    if (listType[i].prefab.GetComponent<Animator>())
                    {
                        listType[i].animControll = listType[i].prefab.GetComponent<Animator>();
                    }
                    CoreUI.DebugLog("Inst new prefab", DDebug.TColor.Default);
                    break;
                }
            }
        }
        /// <summary>
        /// Returns the color of the first entry matching the current mode. With no match it returns
        /// new Color(), which is all zeros: transparent black.
        /// </summary>
        public Color GetColor()
        {
            for (int i = 0; i < listType.Count; i++)
            {
                if (typeGamePlay == listType[i].type)
                {
                    return listType[i].typeColor;
                }
            }
            return new Color();
        }
        /// <summary>
        /// Same search as GetColor() but for the given type, so Switch can color the decal for the
        /// mode being entered.
        /// </summary>
        public Color GetColor(TGamePlay type)
        {
            for (int i = 0; i < listType.Count; i++)
            {
                if (type == listType[i].type)
                {
                    return listType[i].typeColor;
                }
            }
            return new Color();
        }

        /// <summary>
        /// 
        /// Скилл Уселя
        /// 
        /// </summary>
        #region Skill Running
        public void SkillRunning()
        {
            if (typeSkill == TSkill.Running || typeSkill == TSkill.Portal)
            {
                return;
            }
            typeSkill = TSkill.Running;
            loopRunning = StartCoroutine(LoopRunning());
            // The collider becomes a trigger while running. ResetRunning, or the end of the run,
            // sets isTrigger back to false.
            player.GetComponent<CircleCollider2D>().isTrigger = true;
            CoreAppControl.Instance.CoreSound.PlayOneShot(CoreSound.TTypeSound.Running);
        }
        /// <summary>
        /// Runs in two phases. First it centers the player between ground above and below. Then it
        /// drives forward at running speed while tracking the middle level part's height. On exit
        /// it restores normal play, unless Portal took over.
        /// </summary>
        private IEnumerator LoopRunning()
        {
            // Маскируем стейт
            swapMovement.ResetState();
            flappyMovement.ResetState();
            gravityMovement.ResetState();
            float levelY = CoreAppControl.Instance.GameManager.levelManager.listActivePart[CoreAppControl.Instance.GameManager.levelManager.midlePart].transform.position.y;
            float playerY = rPlayer.position.y;
            bool distAllow = false;
            bool shaker = false;
            heightARtime = 0;
            // This centering phase ends once one second of frames has built up with resultHit
            // within 1 of 0. It also ends when typeSkill is no longer Running.
            while (!distAllow)
            {
                yield return new WaitForEndOfFrame();
                // Расскладываем векторы 
                RaycastHit2D hitUp = Physics2D.Raycast(rPlayer.transform.position, Vector2.up, 50, swapMovement.Ground);
                RaycastHit2D hitDown = Physics2D.Raycast(rPlayer.transform.position, Vector2.down, 50, swapMovement.Ground);
                float resultHit = (hitUp.point - (Vector2)rPlayer.transform.position).y + (hitDown.point - (Vector2)rPlayer.transform.position).y; 
                levelY = resultHit;
                // While centering, the horizontal speed is a quarter of globalPower.
                rPlayer.velocity = new Vector2(CoreAppControl.Instance.GameManager.globalPower / 4f, levelY * 4);
                // Тряска 
                if(Mathf.Abs(resultHit) <= 1 && !shaker)
                {
                    coreCamera.cameraShake.ShakeOnce(2, 8, 0.1f, 10);
                    shaker = true;
                }
                // Проверка истинна или нет
                if (Mathf.Abs(resultHit) <= 1)
                {
                    heightARtime += Time.deltaTime;
                    rPlayer.velocity = Vector2.zero;
                    if(heightARtime >= 1)
                    {
                        distAllow = true;
                    }
                    // На случай когда вдруг уничтожили скилл преждевременно
                    if(typeSkill == TSkill.Portal || typeSkill != TSkill.Running)
                    {
                        distAllow = true;
                    }
                }
            }
            // Обнуление таймера
            heightARtime = 0;
            runnigAllow = false;
            effectRunning.SetActive(true);
            // Forward run. X speed is speedRunning plus the Running skill bonus. Y speed is the
            // gap to the middle part times globalPower. For example, the part at y 0, the player
            // at 0.5 and globalPower 4 give -2.
            while(!runnigAllow)
            {
                yield return new WaitForEndOfFrame();
                heightARtime += Time.deltaTime;
                levelY = CoreAppControl.Instance.GameManager.levelManager.listActivePart[CoreAppControl.Instance.GameManager.levelManager.midlePart].transform.position.y;
                playerY = rPlayer.position.y;
                rPlayer.velocity = new Vector2((speedRunning + skillManager.GetResult(SkillsUI.DataSkill.SkillType.Running)), (levelY - playerY) * CoreAppControl.Instance.GameManager.globalPower);
                if(heightARtime >= maxheightARtime)
                {
                    runnigAllow = true;
                }
                // На случай когда вдруг уничтожили скилл преждевременно
                if (typeSkill == TSkill.Portal || typeSkill != TSkill.Running)
                {
                    runnigAllow = true;
                }
            }
            // Либо короченный скилл , либо сразу портал 
            if (typeSkill != TSkill.Portal)
            {
                typeSkill = TSkill.None;
                player.GetComponent<CircleCollider2D>().enabled = true;
                player.GetComponent<CircleCollider2D>().isTrigger = false;
                effectRunning.SetActive(false);
                switch (typeGamePlay)
                {
                    case TGamePlay.Flappy:
                        rPlayer.velocity = new Vector2(CoreAppControl.Instance.GameManager.globalPower, 3);
                        break;
                    case TGamePlay.Gravity:
                        gravityMovement.ResetState();
                        break;
                    case TGamePlay.Swap:
                        rPlayer.velocity = new Vector2(CoreAppControl.Instance.GameManager.globalPower, 6);
                        break;
                }
            }
            else
            { 
                player.GetComponent<CircleCollider2D>().enabled = true;
            }
            
        }
        /// <summary>
        /// Stopping the coroutine skips its exit code, so this method itself clears typeSkill, the
        /// effect, the trigger flag and the camera shake.
        /// </summary>
        public void ResetRunning()
        {
            if (loopRunning != null)
            {
                StopCoroutine(loopRunning);
            }
            typeSkill = TSkill.None;
            effectRunning.SetActive(false);
            player.GetComponent<CircleCollider2D>().isTrigger = false;
            coreCamera.cameraShake.StopShake();
        }
        #endregion

        /// <summary>
        /// 
        /// Скилл Портал
        /// 
        /// </summary>
        #region Skill Portal
        public void SkillPortal(Vector3 startPortal, Vector3 endPortal, Vector2 force)
        {
            if (typeSkill == TSkill.Portal)
            {
                return;
            }
            if (typeSkill == TSkill.Running)
            {
                ResetRunning();
            }
            typeSkill = TSkill.Portal;
            StartCoroutine(LoopPortal(startPortal, endPortal, force));
        }
        /// <summary>
        /// Flies the player toward startPortal with its collider off, then moves it to endPortal
        /// and applies a mode-specific exit push. If typeSkill changes during the flight, it only
        /// restores the collider.
        /// </summary>
        private IEnumerator LoopPortal(Vector3 startPortal, Vector3 endPortal, Vector2 force)
        {
            // Маскируем стейт
            swapMovement.ResetState();
            flappyMovement.ResetState();
            gravityMovement.ResetState();
            yield return new WaitForEndOfFrame();
            bool startPortalAllow = false;
            player.GetComponent<CircleCollider2D>().enabled = false;
            coreCamera.cameraShake.ShakeOnce(2, 7, 0.15f, 4);
            while (!startPortalAllow)
            {
                // Расстояние
                Vector3 heading = startPortal - rPlayer.transform.position;
                float distance = heading.magnitude;
                Vector2 direction = heading / distance;
                yield return new WaitForEndOfFrame();
                rPlayer.velocity = direction * speedPortal;
                // Vector2.Distance drops z, so arrival means within 0.5 units on the XY plane.
                if(Vector2.Distance(startPortal, rPlayer.transform.position) <= 0.5f)
                {
                    startPortalAllow = true;
                }
                if (typeSkill != TSkill.Portal)
                {
                    startPortalAllow = true;
                }
            }
            if (typeSkill == TSkill.Portal)
            {
                rPlayer.transform.position = endPortal;
                player.GetComponent<Rigidbody2D>().simulated = true;
                yield return new WaitForEndOfFrame();
                switch (typeGamePlay)
                {
                    case TGamePlay.Flappy:
                        // Flappy exits only for an upward force. For example, force (1, 0.5) with
                        // globalPower 5 gives velocity (5, 5). Swap uses (globalPower·x, 6·y).
                        if (force.y > 0)
                        {
                            flappyMovement.StartJump();
                            rPlayer.velocity = new Vector2(CoreAppControl.Instance.GameManager.globalPower * force.x, 10 * force.y);
                        }
                        break;
                    case TGamePlay.Gravity:
                        gravityMovement.ResetState();
                        break;
                    case TGamePlay.Swap:
                        rPlayer.velocity = new Vector2(CoreAppControl.Instance.GameManager.globalPower * force.x, 6 * force.y);
                        break;
                }
                // For 0.3 seconds after exit, typeSkill stays Portal, so FixedUpdate and input
                // still skip normal movement. Then the collider returns and typeSkill goes to
                // None.
                yield return new WaitForSeconds(0.3f);
                typeSkill = TSkill.None;
                player.GetComponent<CircleCollider2D>().enabled = true;
            }
            else
            {
                player.GetComponent<CircleCollider2D>().enabled = true;
            }
        }
        /// <summary>
        /// Setting typeSkill to None is what makes an active LoopPortal leave its flight loop on
        /// the next frame and re-enable the collider.
        /// </summary>
        private void ResetPortal()
        {
            StopCoroutine(LoopPortal(new Vector3(), new Vector3(), new Vector2()));
            typeSkill = TSkill.None;
        }

        #endregion

        /// <summary>
        /// 
        /// Скилл магнита
        /// 
        /// </summary>
        #region Skill Magned
        public void SkillMagned()
        {
            if (effectMagned.activeSelf)
            {
                return;
            }
            loopMagned = StartCoroutine(LoopMagned());
        }
        /// <summary>
        /// The radius bonus is read once at start. The duration limit is re-read each frame, so
        /// with timerMagned 5 and a MagnedTime bonus of 2 the magnet lasts about 7 seconds.
        /// magnedPole.Magned runs every frame of that time.
        /// </summary>
        private IEnumerator LoopMagned()
        {
            float skillRad = skillManager.GetResult(SkillsUI.DataSkill.SkillType.MagnedRadius);
            effectMagned.transform.localScale = new Vector3(rediusMagned + skillRad, rediusMagned + skillRad, rediusMagned + skillRad);
            effectMagned.SetActive(true);
            bool stateMagned = false;
            currentTimerMagned = 0;
            while (!stateMagned)
            {
                yield return new WaitForEndOfFrame();
                currentTimerMagned += Time.deltaTime;
                magnedPole.Magned();
                effectMagned.transform.Rotate(Vector3.right * 205 * Time.deltaTime);
                if (currentTimerMagned >= (timerMagned + skillManager.GetResult(SkillsUI.DataSkill.SkillType.MagnedTime)))
                {
                    stateMagned = true;
                }
            }
            
            effectMagned.SetActive(false);
        }
        /// <summary>
        /// Besides stopping the magnet, this also sets typeSkill to None. The callers run it after
        /// the running and portal resets, so nothing is lost there.
        /// </summary>
        private void ResetMagned()
        {
            if (loopMagned != null)
            {
                StopCoroutine(loopMagned);
            }
            typeSkill = TSkill.None;
            effectMagned.SetActive(false);

        }
        #endregion

        /// <summary>
        /// 
        /// Скилл защиты 
        /// 
        /// </summary>
        #region Skill shield
        public void SkillShield()
        {
            if (currentShield >= skillManager.GetResult(SkillsUI.DataSkill.SkillType.ShieldCounter))
            {
                return;
            }
            currentShield++;
            for (int i = 0; i < listShieldSpirit.Count; i++)
            {
                if (i < currentShield)
                {
                    listShieldSpirit[i].SetActive(true);
                }
                else
                {
                    listShieldSpirit[i].SetActive(false);
                }
            }
            // Only the first charge starts LoopShield. Later charges reuse the loop already
            // spinning.
            if (currentShield == 1)  
            {
                StartCoroutine(LoopShield());
            }
        }
        /// <summary>
        /// Refreshes the shown spirits for the current count and plays a burst in the current
        /// mode's color. currentShield itself is not changed here.
        /// </summary>
        public void SkillAttackShield()
        {
            if (currentShield < 0)
            {
                return;
            }
            for (int i = 0; i < listShieldSpirit.Count; i++)
            {
                if (i < currentShield)
                {
                    listShieldSpirit[i].SetActive(true);
                }
                else
                {
                    listShieldSpirit[i].SetActive(false);
                }
            }
            GameObject g = Instantiate(exampleSwitchEffect, player.position, Quaternion.identity);
            for (int i = 0; i < listType.Count; i++)
            {
                if (typeGamePlay == listType[i].type)
                { 
                    g.GetComponent<HierarhyColor>().SwithcColor(listType[i].typeColor);
                }
            }
            Destroy(g, 5.0f);
        }
        /// <summary>
        /// Spins the shield effect at 205 degrees per second until currentShield is exactly 0.
        /// </summary>
        private IEnumerator LoopShield()
        {
            bool stateShield = false;
            while (!stateShield)
            {
                yield return new WaitForEndOfFrame();
                effectShield.transform.Rotate(Vector3.right * 205 * Time.deltaTime);
                if (currentShield == 0)
                {
                    stateShield = true;
                }
                
            }
        }
        /// <summary>
        /// Hides all spirits and zeroes the count. The zero lets an active LoopShield end on its
        /// next frame, and the next SkillShield then reaches 1 and starts a new loop.
        /// </summary>
        private void ResetShield()
        {
            for (int i = 0; i < listShieldSpirit.Count; i++)
            {
                listShieldSpirit[i].SetActive(false);
            }
            currentShield = 0;
            StopCoroutine(LoopShield());
        }
        #endregion
    }
}
