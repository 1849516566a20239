/*
 * Scene component holding Inspector-filled lists of bank entries, skins, labels and blot sprites,
 * plus prefab references. On Awake it numbers each skin with its list index, so skin ids match
 * list positions, which id lookups and saved skin lists rely on.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Paradigm
{
    public class DataBase : MonoBehaviour
    {
        public List<DataBank> listBank = new List<DataBank>();

        public GameObject exampleBlot;
        public GameObject moneyObj;
        public GameObject runningObj;
        public List<DataSkin> listSkin = new List<DataSkin>();

        public List<Label> listObstance = new List<Label>();
        public List<Label> listPoints = new List<Label>();
        public List<Sprite> listBlots = new List<Sprite>();

        void Awake()
        {
            Initialization();
        }

        void Initialization()
        {
            for (int i = 0; i < listSkin.Count; i++)
            {
                listSkin[i].id = i;
            }
        }
    }
}
