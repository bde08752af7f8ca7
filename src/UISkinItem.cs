/*
 * Represents one selectable skin tile. Awake hooks up the button, builds an endlessly looping
 * rotation of the selector image, and starts the tile unavailable. SelectItem shows or hides the
 * selector and plays or pauses that rotation. A click stores the skin id and its color in local
 * data, saves, notifies the master server, and returns to the player info panel.
 */
using Game.Managers;
using Game.User;
using Garmerel.Utils;
using UnityEngine;
using UnityEngine.UI;
using Game.UI;

using DG.Tweening;



public class UISkinItem : MonoBehaviour
{
    [SerializeField]
    private LiteButton _btn;

    [SerializeField]
    private Text _titleLabel;

    [SerializeField]
    private Text _selectedLabel;

    [SerializeField]
    private Image _image;

    [SerializeField]
    private Image _selectorImage;


    private SkinPanel _skinPanel;

    private int _id;
    private int _skinId;

    private Tweener _selectorTweener;


    private void Awake()
    {
        _btn.OnClick += OnSelectBtnClick;

        float rotationDuration = 2f;
        float endValue = -360f;
        // Spins to -360 degrees over 2 seconds, looping forever (-1) with linear easing so each
        // turn runs at constant speed.
        _selectorTweener = _selectorImage.rectTransform.DORotate(new Vector3(0f, 0f, endValue), rotationDuration, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);

        // The tile stays unavailable until SetAvailableState is called with true.
        SetAvailableState(false);
    }

    private void OnDestroy()
    {
        _btn.OnClick -= OnSelectBtnClick;
    }

    private void OnSelectBtnClick()
    {
        LocalData.Instance.CurrentSkin = _skinId;
        LocalData.Instance.SkinColor = SkinItemList.GetColorById(_skinId);
        LocalData.Instance.Save();

        Singleton<NetworkClientManager>.Instance.SkinOnMasterServer();
        _skinPanel.ReturnToPlayerInfo();
    }

    public void SetRootController(SkinPanel rootController)
    {
        _skinPanel = rootController;
    }

    public void SetInfo(int skinId, string title)
    {
        _skinId = skinId;

        _titleLabel.text = title;
        _image.sprite = UIMenuController.Instance.skinItemList.GetImageById(skinId);
    }

    public void SelectItem(bool flag)
    {
        _selectorImage.enabled = flag;
        _selectedLabel.enabled = flag;

        if (flag)
        {
            _selectorTweener.Play();
        }
        else
        {
            _selectorTweener.Pause();
        }
    }

    public void SetAvailableState(bool flag)
    {
        _btn.SetAvailableFlag(flag);
        // &= can only switch the selected label off. A disabled item never shows it, and enabling
        // the item leaves the label unchanged.
        _selectedLabel.enabled &= flag;
        _image.material = UIMenuController.Instance.rewardItemList.GetDropMaterial(!flag);
    }
}
