/*
 * Shows the balance of the store virtual good set by itemId. It reads the balance once at Start
 * and then follows balance-change events, which it unsubscribes from on destroy.
 */
using UnityEngine;
using Soomla.Store;

public class VirtualGoodText : MonoBehaviour {
	UnityEngine.UI.Text text;
	public string itemId;


	// Use this for initialization
	void Start () {
		text = GetComponent<UnityEngine.UI.Text>();
		StoreEvents.OnGoodBalanceChanged += OnGoodBalanceChanged;
		text.text = StoreInventory.GetItemBalance(itemId).ToString ("N0");

	}
	
	private void OnGoodBalanceChanged(VirtualGood virtualGood, int balance, int amount) {
		// Events for other goods are ignored.
		if (virtualGood.ID == itemId) {
			text.text = balance.ToString ("N0");
		}	
	}

	private void OnDestroy () {
		StoreEvents.OnGoodBalanceChanged -= OnGoodBalanceChanged;
	}

	// Update is called once per frame
	void Update () {
		
	}
}
