/*
 * Displays a title and description from the load options with a single OK button. If a third
 * option holds an Action, OK runs that Action instead of closing, so the callback itself decides
 * whether the popup closes.
 */
using Game.Network.RuntimeData;
using Game.UI;

using UnityEngine;
using UnityEngine.UI;

using Garmerel.Utils;

public class AlertPopup : Popup
{
    public override void Load(params object[] options)
    {
        base.Load();

        _title.text  = (string)options[0];
        _description.text = (string)options[1];

        // Stays null when only two options are given, which selects the plain Close behaviour in
        // the handler below.
        System.Action confirmAction = null;
        if(options.Length > 2)
        {
            confirmAction = (System.Action)options[2];
        }

        _okBtn.OnClick += () =>
        {
            if(confirmAction != null)
            {
                confirmAction.Invoke();
            }
            else
            {
                Close();
            }
        };

        UiTransition.Initialize();
        PushAnimation = UiTransition.Push;
    }

    [SerializeField]
    private Text _title;
    [SerializeField]
    private Text _description;
    [SerializeField]
    private LiteButton _okBtn;
}
