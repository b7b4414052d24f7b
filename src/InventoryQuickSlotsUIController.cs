/*
 * A component with empty Start and Update methods.
 */
using UnityEngine;

public class InventoryQuickSlotsUIController : MonoBehaviour {

	void Start () {
	}

	void Update () {
	}
}
