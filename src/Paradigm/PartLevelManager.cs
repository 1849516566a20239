using UnityEngine;

namespace Paradigm
{
    /// <summary>
    /// The level: each part placed is tilted up to tiltAngle and filled with what the player meets.
    /// </summary>
    public class PartLevelManager : PartManager
    {
        public delegate void OnLateSpawn();
        public event OnLateSpawn onLateSpawn;

        [Header("Level")]
        public float tiltAngle;
        [Range(0f, 1f)]
        public float chanceObstance = 0.25f;
        [Range(0f, 1f)]
        public float chancePoint = 0.5f;
        [Range(0f, 1f)]
        public float chanceRunning = 0.05f;

        private int nextPoint;

        /// <summary>
        /// Index in listActivePart of the part the player is over.
        /// </summary>
        public int midlePart
        {
            get
            {
                float x = MonoBehaviourSingleton<PlayerController>.Instance.player.position.x;
                for (int i = listActivePart.Count - 1; i > 0; i--)
                {
                    if (listActivePart[i].transform.position.x <= x)
                    {
                        return i;
                    }
                }
                return 0;
            }
        }

        protected override void SetPart(PartLevel part)
        {
            part.transform.eulerAngles = new Vector3(0, 0, Random.Range(-tiltAngle, tiltAngle));
            base.SetPart(part);
            // The part under the player at the start stays empty.
            if (part.transform.position.x > target.position.x)
            {
                FillPart(part);
            }
        }

        /// <summary>
        /// Each slot gets an obstacle, a point, a Running bonus or money, by chance; the points
        /// take turns.
        /// </summary>
        void FillPart(PartLevel part)
        {
            DataBase dataBase = MonoBehaviourSingleton<CoreAppControl>.Instance.DataBase;
            foreach (ShieldDestroy slot in part.listSlots)
            {
                slot.CellDestroy();
                slot.setDestroy = false;

                float chance = Random.Range(0f, 1f);
                if (chance < chanceObstance)
                {
                    Spawn(dataBase.listObstance[Random.Range(0, dataBase.listObstance.Count)].gameObject, slot.transform);
                }
                else if (chance < chanceObstance + chancePoint)
                {
                    Spawn(dataBase.listPoints[nextPoint++ % dataBase.listPoints.Count].gameObject, slot.transform);
                }
                else if (chance < chanceObstance + chancePoint + chanceRunning)
                {
                    Spawn(dataBase.runningObj, slot.transform);
                }
                else
                {
                    Spawn(dataBase.moneyObj, slot.transform);
                }
            }
        }

        protected override void LateSpawn()
        {
            if (onLateSpawn != null)
            {
                onLateSpawn();
            }
        }
    }
}
