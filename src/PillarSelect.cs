/*
 * Stores a message array and forwards it to PillarInspector on Switch.
 */
using UnityEngine;

public class PillarSelect : MonoBehaviour {
	private object[] message;

	public void Set(object[] newMessage) {
		message = newMessage;
	}

	public void Switch() {
		PillarInspector.Instance.Select(message);
	}
}
