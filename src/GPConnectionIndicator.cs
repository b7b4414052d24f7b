/*
 * Shows the Google Play player icon while connected. The sprite is cleared when disconnected and
 * built once from the player's icon after connecting; the panel is visible only while a sprite is
 * set.
 */
using UnityEngine;
using UnityEngine.UI;

public class GPConnectionIndicator : MonoBehaviour
{
	public Image icon;
	public GameObject iconPanel;
	int i = 0;


	void Update ()
	{
		if(!icon)
			return;

		if(!iconPanel) {
			return;
		}

		if(GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED) {
			icon.sprite	= null;
		}

		if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED && icon.sprite == null && GooglePlayManager.Instance.player.icon) {
			icon.sprite = GooglePlayManager.Instance.player.icon.ToSprite();
		}

		iconPanel.SetActive(icon.sprite != null);
	}
}
