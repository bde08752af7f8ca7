/*
 * Asks a yes/no question whose title, description and button captions all come from the load
 * options. Either button closes the popup and then reports the choice to an Action<bool>.
 */
using Game.Network.RuntimeData;
using Game.UI;

using UnityEngine;
using UnityEngine.UI;

using Garmerel.Utils;

public class ConfirmPopup : Popup
{
    public override void Load(params object[] options)
    {
        base.Load();

        _title.text  = (string)options[0];
        _description.text = (string)options[1];

        // options[2] may be null, in which case both buttons only close the popup. The options
        // array must still hold at least five entries, because the captions are read from
        // options[3] and options[4].
        var callback = (System.Action<bool>)options[2];

        _confirmBtn.OnClick += () =>
        {
            // The popup is closed first; only then is the callback told true for confirm or false
            // for cancel.
            Close();
            if(callback != null)
            {
                callback.Invoke(true);
            }
        };

        _cancelBtn.OnClick += () =>
        {
            Close();
            if(callback != null)
            {
                callback.Invoke(false);
            }
        };

        // options[3] labels the cancel button and options[4] labels the confirm button, in that
        // order.
        _cancelLabel.text = (string)options[3];
        _confirmLabel.text = (string)options[4];

        UiTransition.Initialize();
        PushAnimation = UiTransition.Push;
    }

    [SerializeField]
    private Text _title;
    [SerializeField]
    private Text _description;
    [SerializeField]
    private LiteButton _confirmBtn;
    [SerializeField]
    private Text _confirmLabel;
    [SerializeField]
    private LiteButton _cancelBtn;
    [SerializeField]
    private Text _cancelLabel;
}
