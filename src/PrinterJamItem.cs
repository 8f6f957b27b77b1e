/*
 * Reports its death through a static event, carrying itself.
 */
using UnityEngine;

public class PrinterJamItem : MonoBehaviour {

	public static event System.Action<PrinterJamItem> destroyedItem;

	public void die() {
		if (destroyedItem != null)
			destroyedItem(this);
	}
}
