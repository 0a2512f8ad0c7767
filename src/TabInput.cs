/*
 * Moves focus between input fields with Tab and Shift+Tab, following each field's explicit
 * navigation links.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TabInput : MonoBehaviour {
    public EventSystem eventSystem;

    private void Update() {
        if(Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)) {
            // Acts when Tab is released. With either Shift key held it moves back instead of
            // forward.
            if(Input.GetKeyUp(KeyCode.Tab)) {
                JumpTo(false);
            }
        }
        else {
            if(Input.GetKeyUp(KeyCode.Tab)) {
                JumpTo(true);
            }
        }
    }

    private void JumpTo(bool next) {
        if(eventSystem.currentSelectedGameObject != null) {
            // Only InputField selections are handled. With nothing selected, a different control
            // selected, or no neighbour set, the key does nothing. Forward uses selectOnDown and
            // back uses selectOnUp.
            if(eventSystem.currentSelectedGameObject.GetComponent<InputField>() != null) {
                Navigation navigation = eventSystem.currentSelectedGameObject.GetComponent<InputField>().navigation;
                if(next) {
                    if(navigation.selectOnDown != null) {
                        navigation.selectOnDown.Select();
                    }
                }
                else {
                    if(navigation.selectOnUp != null) {
                        navigation.selectOnUp.Select();
                    }
                }
            }
        }
    }
}
