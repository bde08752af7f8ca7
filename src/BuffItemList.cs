/*
 * An inspector-filled set of BuffVfx assets, looked up by id, with one call that prepares the pool
 * of each asset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BuffsSettings", menuName = "Game/Settings/Buffs", order = 1)]
public class BuffItemList : ScriptableObject
{
    public BuffVfx[] buffs;

    public BuffVfx GetVfx(int id)
    {
        BuffVfx vfx = null;

        for (int i = 0; i < buffs.Length; i++)
        {
            if (buffs[i].id == id)
            {
                // The loop has no break, so when ids are duplicated the last match wins; when
                // nothing matches, null is returned.
                vfx = buffs[i];
            }
        }

        return vfx;
    }

    public void InitializePool()
    {
        for (int i = 0; i < buffs.Length; i++)
        {
            buffs[i].InitializePool();
        }
    }
}
