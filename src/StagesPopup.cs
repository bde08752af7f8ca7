/*
 * Shows a message that closes itself after a given number of seconds.
 */
using System.Collections;
using Game.UI;
using UnityEngine;
using UnityEngine.UI;

public class StagesPopup : Popup {
    [SerializeField] private Text messageLabel;

    private float _showTime;

    public override void OnRegister() {
        base.OnRegister();
        UiTransition.Initialize();
        PushAnimation = UiTransition.Push;
    }

    public override void Load(params object[] options) {
        base.Load();

        // options[1] must be a boxed float, because unboxing an int or double throws. The close
        // timer runs on this object and stops if it is deactivated.
        messageLabel.text = (string) options[0];
        _showTime = (float) options[1];

        StartCoroutine(ForceClose(_showTime));
    }

    private IEnumerator ForceClose(float showTime) {
        yield return new WaitForSeconds(showTime);
        Close();
    }
}
