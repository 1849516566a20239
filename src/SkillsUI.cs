/*
 * Skills window holding upgradable skills, each with a level counter, a base value, a factor and a
 * price curve. Initialization loads each skill's level from the matching profile field.
 * CellUpSkill raises a level when its UI row is pressed, refreshes every row and saves. GetResult
 * turns a level into the effective value, and GetSkill returns the first skill of a type, or null
 * if there is none.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Paradigm;

public class SkillsUI : WindowControll
{
    public List<DataSkill> listSkills = new List<DataSkill>();

    public override void Initialization()
    {
        base.Initialization();

        for (int i = 0; i < listSkills.Count; i++)
        {
            switch (listSkills[i].type)
            {
                case DataSkill.SkillType.Running:
                    listSkills[i].curCounter = Globals.Instance.coreProfile.skillRunning;
                    break;
                case DataSkill.SkillType.ShieldCounter:
                    listSkills[i].curCounter = Globals.Instance.coreProfile.skillShieldCounter;
                    break;
                case DataSkill.SkillType.MagnedTime:
                    listSkills[i].curCounter = Globals.Instance.coreProfile.skillMagnedTime;
                    break;
                case DataSkill.SkillType.MagnedRadius:
                    listSkills[i].curCounter = Globals.Instance.coreProfile.skillMagnedRadius;
                    break;
            }

            listSkills[i].Refresh();
        }

        
    }

    public override void Open()
    {
        base.Open();

        for (int i = 0; i < listSkills.Count; i++)
        {
            listSkills[i].Refresh();
        }

        print("Refresh");
    }

    public void CellUpSkill(DataSkillUI dataSkillUI)
    {
        for (int i = 0; i < listSkills.Count; i++)
        {
            if (listSkills[i].targetUI == dataSkillUI)
            {
                // Only the skill whose row was pressed is raised, but every row is refreshed.
                listSkills[i].curCounter++;
            }

            listSkills[i].Refresh();
        }
        Globals.Instance.Save();
    }

    public DataSkill GetSkill(DataSkill.SkillType type)
    {
        foreach (var cell in listSkills)
        {
            if (cell.type == type)
            {
                return cell;
            }
        }

        return null;
    }

    public float GetResult(DataSkill.SkillType type)
    {
        foreach (var cell in listSkills)
        {
            if (cell.type == type)
            {
                // At level 0 with a positive default, the default is used as is. Otherwise the
                // result is (level + default) times factor. For example, a default of 2 and a
                // factor of 0.7 give 2 at level 0, 2.1 at level 1 and 2.8 at level 2.
                if(cell.curCounter == 0 && cell.defaultValue > 0)
                {
                    return cell.defaultValue;
                }

                return (cell.curCounter + cell.defaultValue) * cell.skillFactor;
            }
        }

        // Returns 0 when no skill of that type is in the list.
        return 0;
    }

    [Serializable]
    public class DataSkill
    {
        public enum SkillType
        {
            Running,
            MagnedTime,
            MagnedRadius,
            ShieldCounter
        }

        public SkillType type;

        public int curCounter;

        public float defaultValue;

        public int maxCounter = 5;

        public float skillFactor = 0.7f;
        public int startPrice = 50;
        public float stepFactor = 1.5f;

        public DataSkillUI targetUI;
  
        public void Refresh()
        {
            // A skill without a UI row keeps its data but skips the display update.
            if (!targetUI)
            {
                return;
            }

            // The price of the next level is startPrice times (1 + stepFactor times level). With
            // the defaults this gives 50, 125 and 200 for levels 0, 1 and 2.
            targetUI.SetState(curCounter, maxCounter, (int)(startPrice + startPrice * (stepFactor * curCounter)));
        }
    }
}
