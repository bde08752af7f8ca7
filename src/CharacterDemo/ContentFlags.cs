/*
 * Content bits: Solid is 1, the others are higher single bits, and all combine by OR.
 */
using System;

namespace CharacterDemo
{
    [Flags]
    public enum ContentFlags
    {
        Solid = 1,
        AreaPortal = 0x8000,
        MonsterClip = 0x20000,
        Detail = 0x8000000
    }
}
