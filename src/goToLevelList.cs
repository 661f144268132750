/*
 * Loads the SelectLevel scene when this UI element receives a pointer click.
 */
using UnityEngine;

public class goToLevelList : MonoBehaviour, UnityEngine.EventSystems.IPointerClickHandler {

	public void OnPointerClick(UnityEngine.EventSystems.PointerEventData data) {
		Application.LoadLevel("SelectLevel");
	}
}
