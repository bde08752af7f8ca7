using System;
using Game.Network.RuntimeData;
using Garmerel.Utils;
using UnityEngine;

/// <summary>
/// The skins' art: a picture and the ball's material per skin id. A skin's colour comes from the
/// library.
/// </summary>
[CreateAssetMenu(fileName = "SkinsSettings", menuName = "Game/Settings/Skins", order = 6)]
public class SkinItemList : ScriptableObject
{
    [Serializable]
    public class SkinItem
    {
        public int id;
        public Sprite image;
        public Material material;
    }

    public SkinItem[] skins;

    public Sprite GetImageById(int id)
    {
        var item = Array.Find(skins, x => x.id == id);
        return item != null ? item.image : null;
    }

    public Material GetMaterialBySkinId(int id)
    {
        var item = Array.Find(skins, x => x.id == id);
        return item != null ? item.material : null;
    }

    /// <summary>
    /// The library's colour of the skin; white when the library has no such skin.
    /// </summary>
    public static Color GetColorById(int id)
    {
        var skin = Array.Find(RemoteMutableData.skinData.response.skin, x => x.id == id);
        return string.IsNullOrEmpty(skin.color) ? Color.white : skin.color.ToColor();
    }
}
