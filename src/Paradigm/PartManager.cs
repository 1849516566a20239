using System.Collections.Generic;
using UnityEngine;

namespace Paradigm
{
    /// <summary>
    /// Lays parts one after another ahead of the camera and moves those left behind to the front.
    /// </summary>
    public class PartManager : SingleSpawn
    {
        [Header("Data")]
        public bool background;
        public List<PartLevel> listPart = new List<PartLevel>();
        public int countPart = 5;
        public float lengthPart = 20f;
        public int priority;

        public List<PartLevel> listActivePart = new List<PartLevel>();

        protected Transform target;

        public void Initialization(Camera camera)
        {
            target = camera.transform;
        }

        public void StartManager()
        {
            foreach (PartLevel part in listActivePart)
            {
                Destroy(part.gameObject);
            }
            listActivePart.Clear();

            for (int i = 0; i < countPart; i++)
            {
                PartLevel part = Spawn(listPart[Random.Range(0, listPart.Count)].gameObject, transform).GetComponent<PartLevel>();
                part.transform.position = new Vector3(target.position.x - lengthPart, transform.position.y, 0);
                SetPart(part);
            }
            LateSpawn();
        }

        /// <summary>
        /// Moves every part that lies a whole length behind the camera to the front.
        /// </summary>
        public void Cheker()
        {
            while (listActivePart.Count > 0 && listActivePart[0].transform.position.x + lengthPart * 2 < target.position.x)
            {
                PartLevel part = listActivePart[0];
                listActivePart.RemoveAt(0);
                SetPart(part);
            }
            LateSpawn();
        }

        /// <summary>
        /// Puts the part at the end of the last one and adds it to the row.
        /// </summary>
        protected virtual void SetPart(PartLevel part)
        {
            if (listActivePart.Count > 0)
            {
                Transform last = listActivePart[listActivePart.Count - 1].transform;
                part.transform.position = last.position + last.right * lengthPart;
            }
            listActivePart.Add(part);
        }

        protected virtual void LateSpawn()
        {
        }
    }
}
