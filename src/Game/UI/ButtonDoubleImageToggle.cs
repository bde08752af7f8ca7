namespace Game.UI
{
    /// <summary>
    /// The settings' on/off button: the same toggle as ButtonImageToggle, under the name the
    /// settings panel looks it up by.
    /// </summary>
    public class ButtonDoubleImageToggle : ButtonImageToggle
    {
    }
}
