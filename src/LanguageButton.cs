/*
 * Switches the game language when its Toggle turns on: it saves the chosen locale, asks the
 * network manager to load the game library and reloads the Menu scene behind a splash.
 */
using Garmerel.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Game.User;
using Game.Managers;

public class LanguageButton : MonoBehaviour
{
    public Text buttonText;
    public Image countryFlag;
    [HideInInspector]
    public string requestParameter;

    private Toggle _toggle;

    private void Start()
    {
        _toggle = GetComponent<Toggle>();

        // Set before the listener is attached, so marking the current language on at startup does
        // not trigger a reload.
        if (requestParameter == Extensions.GetLocale())
        {
            _toggle.isOn = true;
        }

        _toggle.onValueChanged.AddListener(OnToggleStateChanged);
    }

    private void OnToggleStateChanged(bool state)
    {
        // Only the toggle turning on acts; the false call from a toggle being switched off is
        // ignored.
        if (state)
        {
            LocalData.Instance.Locale = requestParameter;

            Singleton<NetworkClientManager>.Instance.LoadGameLibrary();
            StartCoroutine(ReloadScene());
        }
    }

    private System.Collections.IEnumerator ReloadScene()
    {
        Singleton<SplashPanelManager>.Instance.ShowInfinitely(
                    Singleton<ApiManager>.Instance.UniqueId,
                    Game.Network.RuntimeData.RemoteMutableData.localeData.response.locale.libraryLoader,
                    ESplashType.Loader
            );

        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadSceneAsync("Menu");

        Singleton<SplashPanelManager>.Instance.HideImmediately(Singleton<ApiManager>.Instance.UniqueId);
    }
}
