/*
 * View for one booster button. Initialization stores the MainMenu and the Animator, a click
 * through Cell is passed on to MainMenu.SelectedBooster, and SwitchState sets the button, icon
 * colour, sub-icon, timer text and light for the Default, Active and Couldown states of
 * DataBooster.
 */
using UnityEngine;
using UnityEngine.UI;
using Paradigm;
using TMPro;

public class BoosterUI : CoreUI
{
    [Header("Data")]
    public Button button;
    public Image imgIcon;
    public Image imgSupIcon;
    public Image imgSupRot;

    public Sprite sprtMovie;
    public Sprite sprtTimer;

    public Color colorEnable;
    public Color colorDisalbe;

    public TextMeshProUGUI txtTime;

    [Header("Light")]
    public Image imgLight;
    public Color colorDefault;
    public Color colorActive;
    public Color colorCouldown;

    /// <summary>
    /// Read only in the Default state, where true shows the movie sprite on the sub-icon; the other
    /// states always show the timer sprite.
    /// </summary>
    public bool adv = false;

    /// <summary>
    /// Null when the object has no Animator; every SetBool call checks it first.
    /// </summary>
    Animator AnimControl;
    MainMenu mainMenu;

    public void Initialization(MainMenu _mainMenu)
    {
        mainMenu = _mainMenu;
        AnimControl = GetComponent<Animator>();
    }

    public void Cell()
    {
        // Clicks are ignored until Initialization has set mainMenu.
        if (!mainMenu)
        {
            return;
        }
        mainMenu.SelectedBooster(this);

    }

    public void SwitchState(DataBooster.TState newState)
    {
        if(newState == DataBooster.TState.Default)
        {
            button.interactable = true;
            imgIcon.color = colorEnable;
            if (adv)
            {
                imgSupIcon.sprite = sprtMovie;
                imgSupIcon.enabled = true;
            }
            else
            {
                imgSupIcon.enabled = false;
            }
            

            txtTime.enabled = false;
            imgSupRot.enabled = false;

            imgLight.color = colorDefault;
            // The animator's Enable flag is true only in the Active state.
            if (AnimControl)
            {
                AnimControl.SetBool("Enable", false);
            }
            

        }
        else if(newState == DataBooster.TState.Active)
        {
            button.interactable = false;
            imgIcon.color = colorDisalbe;

            imgSupIcon.enabled = true;
            imgSupIcon.sprite = sprtTimer;

            txtTime.enabled = true;
            // The rotating image shows only while Active; Couldown keeps the timer text but hides
            // it.
            imgSupRot.enabled = true;

            imgLight.color = colorActive;
            if (AnimControl)
            {
                AnimControl.SetBool("Enable", true);
            }
            
        }

        else if (newState == DataBooster.TState.Couldown)
        {
            button.interactable = false;
            imgIcon.color = colorDisalbe;

            imgSupIcon.enabled = true;
            imgSupIcon.sprite = sprtTimer;

            txtTime.enabled = true;
            imgSupRot.enabled = false;

            imgLight.color = colorCouldown;
            if (AnimControl)
            {
                AnimControl.SetBool("Enable", false);
            }
        }
    }
}
