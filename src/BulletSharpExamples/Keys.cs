namespace BulletSharpExamples
{
    //
    // Summary:
    //     Specifies keyboard keys.
    public enum Keys
    {
        /// <summary>
        /// Escape is 0, so an unset Keys value reads as Escape. The values are local indices from 0
        /// to 19 and must be mapped before they are compared with another key enum.
        /// </summary>
        Escape = 0,
        //
        // Summary:
        //     The B key.
        B = 1,
        //
        // Summary:
        //     The N key.
        N = 2,
        //
        // Summary:
        //     The Q key.
        Q = 3,
        //
        // Summary:
        //     The F key.
        F = 4,
        //
        // Summary:
        //     The G key.
        G = 5,
        //
        // Summary:
        //     The P key.
        P = 6,
        //
        // Summary:
        //     The T key.
        T = 7,
        //
        // Summary:
        //     The F3 key.
        F3 = 8,
        //
        // Summary:
        //     The F8 key.
        F8 = 9,
        //
        // Summary:
        //     The F11 key.
        F11 = 10,
        //
        // Summary:
        //     The CONTROL modifier key.
        Control = 11,
        //
        // Summary:
        //     The SPACEBAR key.
        Space = 12,
        //
        // Summary:
        //     The ENTER key.
        Return = 13,
        //
        // Summary:
        //     The SHIFT modifier key.
        ShiftKey = 14,
        //
        // Summary:
        //     The UP ARROW key.
        Up = 15,
        //
        // Summary:
        //     The DOWN ARROW key.
        Down = 16,
        //
        // Summary:
        //     The LEFT ARROW key.
        Left = 17,
        //
        // Summary:
        //     The RIGHT ARROW key.
        Right = 18,
        //
        // Summary:
        //     The . (period) key.
        OemPeriod = 19
    }
}
