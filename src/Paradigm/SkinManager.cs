/*
 * Builds and keeps the skin button list. LoadList clones exampleSkinUI under content for each
 * DataSkin, numbers the clones from 1, then marks and selects the profile's current skin for the
 * game-play type of the first entry. Refresh reapplies the database's skin records to the buttons
 * by id, and SetActiveSkinButton shows the active marker only on the button whose skin id matches.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Paradigm {

	public class SkinManager : CoreUI {
		[Header ("Data")]
		public Transform content;
		public GameObject exampleSkinUI;
		public ShopSkin shopSkin;

		public List<DataSkinUI> listSkins = new List<DataSkinUI> ();


		public void LoadList (List<DataSkin> _listSkins) {
			// Needs GameManager.mainMenu, which CoreMainMenuUI sets in Awake.
			shopSkin = MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.mainMenu.GetWindow (WindowControll.TTypeWindow.ShopSkin).GetComponent<ShopSkin> ();
			for (int i = 0; i < _listSkins.Count; i++) {
				GameObject newButton = Instantiate (exampleSkinUI, content);
				DataSkinUI newDataSkinUI = newButton.GetComponent<DataSkinUI> ();
				newDataSkinUI.Initialization (this, shopSkin, _listSkins [i], (short)(i + 1));
				// Buttons are appended without clearing listSkins, so a second call keeps the
				// earlier buttons too.
				listSkins.Add (newDataSkinUI);
			}
			// An empty list throws here; the type of the first entry alone decides which profile
			// id is used.
			switch (_listSkins [0].type) {
				case PlayerController.TGamePlay.Swap: shopSkin.Selected (SetActiveSkinButton (Singleton<Globals>.Instance.coreProfile.curSwapID));
					break;
				case PlayerController.TGamePlay.Flappy: shopSkin.Selected (SetActiveSkinButton (Singleton<Globals>.Instance.coreProfile.curFlyID));
					break;
				case PlayerController.TGamePlay.Gravity: shopSkin.Selected (SetActiveSkinButton (Singleton<Globals>.Instance.coreProfile.curGravityID));
					break;
			}
		}

		public void Refresh () {
			for (int i = 0; i < listSkins.Count; i++) {
				for (int t = 0; t < MonoBehaviourSingleton<CoreAppControl>.Instance.DataBase.listSkin.Count; t++) {
					if (MonoBehaviourSingleton<CoreAppControl>.Instance.DataBase.listSkin [t].id == listSkins [i].dataSkin.id) {
						// If several database records share the id, each calls Refresh and the
						// last one stays.
						listSkins [i].Refresh (MonoBehaviourSingleton<CoreAppControl>.Instance.DataBase.listSkin [t]);
					}
				}
			}
		}

		public DataSkin SetActiveSkinButton (int id) {
			DataSkin dataSkin = null;
			foreach (DataSkinUI dataSkinUI in listSkins) {
				if (dataSkinUI.dataSkin.id == id) {
					dataSkinUI.activeObject.GetComponent<UnityEngine.UI.Image> ().color = MonoBehaviourSingleton<PlayerController>.Instance.GetColor (dataSkinUI.dataSkin.type);
					SetActive (dataSkinUI.activeObject, true);
					dataSkin = dataSkinUI.dataSkin;
				} else {
					SetActive (dataSkinUI.activeObject, false);
				}
			}
			// Null when no button has the id.
			return dataSkin;
		}
	}
}
