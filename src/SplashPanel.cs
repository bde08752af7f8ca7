/*
 * A splash overlay that blocks escape handling and shows a description with one of two icons.
 * SetType hides the icon that was showing and turns on the one for the given type. A type other
 * than Loader or BadConnection leaves the previous icon as the current one, so that icon is shown
 * again.
 */
using Game.UI;
using UnityEngine;
using UnityEngine.UI;

public class SplashPanel : Panel
{
    [SerializeField] private Text _descriptionLabel;
    [SerializeField] private GameObject _loader;
    [SerializeField] private GameObject _badConnectionIco;

    private GameObject _currentIcoRef;
    private int _id;

    public override void OnRegister()
    {
        base.OnRegister();

        // Set at registration so escape can't dismiss the splash.
        BlockHandleEscape = true;
    }

    public void SetId (int id)
    {
        _id = id;
    }

    public void SetDescription(string text)
    {
        _descriptionLabel.text = text;
    }

    public void SetType(ESplashType splashType)
    {
        // The previous icon is hidden first, so at most one of the tracked icons stays active.
        if (_currentIcoRef != null)
        {
            _currentIcoRef.SetActive(false);
        }

        switch (splashType)
        {
            case ESplashType.Loader:
                _currentIcoRef = _loader;
                break;
            case ESplashType.BadConnection:
                _currentIcoRef = _badConnectionIco;
                break;
        }

        // The null check covers the first call, when no icon has been chosen yet.
        if (_currentIcoRef != null)
        {
            _currentIcoRef.SetActive(true);
        }
    }
}
