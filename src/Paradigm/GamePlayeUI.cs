/*
 * Refreshes the in-run HUD on each CoreUpdate from the PlayerController and GameManager
 * singletons. It shows the distance text, then one gauge per entry in listSkills, each visible
 * only while its skill is active. CellPromotion flashes a temporary copy of a hidden promotion
 * banner.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

namespace Paradigm
{
    /// <summary>
    /// The run's HUD: distance and a gauge for each running skill.
    /// </summary>
    public class GamePlayeUI : WindowControll
    {
        [Header("Data")]
        public TextMeshProUGUI txtDistance;
        public List<GameSkillUI> listSkills = new List<GameSkillUI>();
        public GameObject examplePromotion;
        public float timerPromotion = 3f;

        public override void CoreUpdate()
        {
            base.CoreUpdate();

            PlayerController player = MonoBehaviourSingleton<PlayerController>.Instance;
            SetString(txtDistance, MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.distance.ToString());

            // Gauges whose skill type matches none of the three cases are left as they are.
            foreach (GameSkillUI skillUI in listSkills)
            {
                switch (skillUI.typeSkill)
                {
                    case PlayerController.TSkill.Running:
                        SetActive(skillUI.gameObject, player.typeSkill == PlayerController.TSkill.Running);
                        // The value returned by SetValue is rounded up for the text, so 2.3 shows
                        // as 3.
                        float running = skillUI.SetValue(player.heightARtime, player.maxheightARtime, true);
                        SetString(skillUI.txtValue, Mathf.CeilToInt(running).ToString());
                        break;
                    case PlayerController.TSkill.Magned:
                        SetActive(skillUI.gameObject, player.effectMagned.activeSelf);
                        // The magnet's full time is its base timerMagned plus the upgrade bonus
                        // the skill manager gives for MagnedTime.
                        float timer = skillUI.SetValue(player.currentTimerMagned, player.timerMagned + player.skillManager.GetResult(SkillsUI.DataSkill.SkillType.MagnedTime), true);
                        SetString(skillUI.txtValue, Mathf.CeilToInt(timer).ToString());
                        break;
                    case PlayerController.TSkill.Shield:
                        SetActive(skillUI.gameObject, player.currentShield > 0);
                        skillUI.SetValue(player.currentShield, player.maxShield);
                        SetString(skillUI.txtValue, player.currentShield.ToString());
                        break;
                }
            }
        }

        public void CellPromotion()
        {
            // The copy shares the example's parent, is switched on, and is destroyed after
            // timerPromotion seconds, 3 by default.
            GameObject promotion = Instantiate(examplePromotion, examplePromotion.transform.parent);
            SetActive(promotion, true);
            Destroy(promotion, timerPromotion);
        }
    }
}
