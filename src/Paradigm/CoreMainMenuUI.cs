/*
 * Main menu window manager. Awake registers it as the GameManager's mainMenu and hides the canvas
 * until Initialization shows it and starts background music. Each frame it refreshes the money
 * text, handles the back keys, and fades the background toward the disabled colour while the floor
 * is raised or the game is not at Home. CellWindow opens a window by list index and raises the
 * floor only for the MainMenu type. OnMainMenu and OffMainMenu switch the menu and its bank button
 * on and off, and BackWindow picks between them from the game state.
 */
using UnityEngine;
using UnityEngine.UI;
using Paradigm;
using TMPro;

namespace Paradigm
{
    public class CoreMainMenuUI : WindowManager
    {
        [Header("Data")]
        public TextMeshProUGUI txtMoney;
        public Canvas mainCanvas;

        public Animator floorAnim;
        public ToggleManagerUI floorToggleGroup;

        public Button buttonBank;
        public Image imgBank;
        public Image imgBr;

        public GameObject manualButton;

        public Image imgBackground;
        public Color backColorEnable;
        public Color backColorDisable;

        private void Awake()
        {
            MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.mainMenu = this;
            mainCanvas.enabled = false;
        }
        void Start()
        {
            CellWindow(0);
            MonoBehaviourSingleton<CoreAppControl>.Instance.CoreSound.PlayOneShot(CoreSound.TTypeSound.None, CoreSound.TType.Musics);
        }

        protected override void Update()
        {
            base.Update();
            HeadControl();
            BackInput();

            if (floorAnim.GetBool("State") || MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.typeStateGame != GameManager.TStateGame.Home)
            {
                // A Lerp of 0.15 per frame closes 15% of the remaining gap, so after 10 frames
                // about 0.85^10 ≈ 20% is left; the fade speed depends on frame rate.
                imgBackground.color = Color.Lerp(imgBackground.color, backColorDisable, 0.15f);
            }
            else
            {
                imgBackground.color = Color.Lerp(imgBackground.color, backColorEnable, 0.15f);
            } 
        }

        public override void Initialization()
        {
            mainCanvas.enabled = true;
            base.Initialization();

            MonoBehaviourSingleton<CoreAppControl>.Instance.CoreSound.BackgroundMusic(Singleton<Globals>.Instance.coreProfile.musicMode);
        }

        public void OnStartGame()
        {
            MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.StartGame();
        }

        public void OnMainMenu()
        {
            FloorControl(false);
            floorAnim.gameObject.SetActive(true);
            CellWindow(0);

            buttonBank.interactable = true;
            imgBank.enabled = true;
            imgBr.enabled = true;

            manualButton.SetActive(true);
        }

        public void OffMainMenu()
        {
          
            // Closes each registered window through the base-class overload that takes a window
            // type and a state.
            foreach(WindowControll windowControll in ListWindow)
            {
                CellWindow(windowControll.TypeWindow, false);
            }
            floorAnim.gameObject.SetActive(false);
            buttonBank.interactable = false;
            imgBank.enabled = false;
            imgBr.enabled = false;

            manualButton.SetActive(false);
        }

        public void CellWindow(int index)
        {
            // Indices past the end of ListWindow are ignored.
            if (index > ListWindow.Count - 1)
            {
                return;
            }

            CellWindow(ListWindow[index].TypeWindow, true);

            if (ListWindow[index].TypeWindow == WindowControll.TTypeWindow.MainMenu)
            {
                FloorControl(true);
                return;
            }

            FloorControl(false);
            // Any window other than MainMenu lowers the floor and calls
            // DialogApp.StateRaycast(false).
            MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.StateRaycast(false);
        }


        void BackInput()
        {
            // The Home, Escape and Menu keys all act as Back.
            if (Input.GetKeyDown(KeyCode.Home) || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
            {
                BackWindow();
            }
        }

        public void BackWindow()
        {
            // Outside Home, Back shuts the whole menu and calls StateRaycast(true) instead of
            // returning to window 0.
            if (MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.typeStateGame != GameManager.TStateGame.Home)
            {
                OffMainMenu();
                MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.StateRaycast(true);
                return;
            }

            CellWindow(0);
            floorToggleGroup.Selected(null);
        }

        void HeadControl()
        {
            SetString(txtMoney, Singleton<Globals>.Instance.coreProfile.money.ToString());
        }

        void FloorControl(bool state)
        {
            floorAnim.SetBool("State", state);
        }
    }
}
