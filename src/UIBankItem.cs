/*
 * One entry of a bank list owned by a BankPanel, which must be set through SetRootController
 * before any click. Selecting an item shows its buy button and hint and hides them on every other
 * selected item of the panel; pressing buy hides them again and stores the item's amount on the
 * panel as lastRequestAmount.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Managers;
using Garmerel.Utils;

public class UIBankItem : MonoBehaviour
{
    [HideInInspector]
    public bool isSelected;

    [SerializeField]
    private Text _titleLabel;

    [SerializeField]
    private Text _descriptionLabel;

    [SerializeField]
    private Text _amountLabel;

    [SerializeField]
    private Text _priceLabel;  
   
    [SerializeField]
    private Image _img;

    [SerializeField]
    private Button _selectBtn;

    [SerializeField]
    private Button _buyBtn;

    [SerializeField]
    private Text _buyHintLabel;
    
    private BankPanel _bankPanel;

    private string _commonBankId;

    private string _serverBankId;

    private void Awake()
    {
        _selectBtn.onClick.AddListener(OnSelectBtnClick);
        _buyBtn.onClick.AddListener(OnBuyBtnClick);
    }

    private void OnDestroy()
    {
        _selectBtn.onClick.RemoveListener(OnSelectBtnClick);
        _buyBtn.onClick.RemoveListener(OnBuyBtnClick);
    }

    private void OnSelectBtnClick()
    {
        // Includes this item, which is then re-selected, leaving only it selected.
        var count = _bankPanel.Items.Length;

        for (var i = 0; i < count; i++)
        {
            if (_bankPanel.Items[i].isSelected)
            {
                _bankPanel.Items[i].SetBuySectionState(false);
            }
        }

        SetBuySectionState(true);
    }

    private void OnBuyBtnClick()
    {
        SetBuySectionState(false);
        // The amount label holds the integer SetInfo wrote, so it parses back to the same amount.
        _bankPanel.lastRequestAmount = System.Convert.ToInt32(_amountLabel.text);              
    }

    public void SetBuySectionState(bool enable)
    {
        isSelected = enable;
        
        _buyHintLabel.gameObject.SetActive(enable);
        _buyBtn.gameObject.SetActive(enable);
    }

    public void SetRootController(BankPanel rootController)
    {
        _bankPanel = rootController;
    }

    public void SetInfo(string title, string description, int amount, string commonId, string serverBankId)
    {
        _titleLabel.text = title;
        _descriptionLabel.text = description;
        _amountLabel.text = amount.ToString();
        // Without a store controller the price label is left unchanged.
        if (Singleton<PurchaserManager>.Instance.StoreController != null)
            _priceLabel.text = Singleton<PurchaserManager>.Instance.StoreController.products.WithID(commonId).metadata.localizedPriceString;
        _commonBankId = commonId;
        _serverBankId = serverBankId;
    }

    public void SetImage(Sprite img)
    {
        _img.sprite = img;
        // Resizes the image to the sprite's own pixel size.
        _img.SetNativeSize();
    }
}
