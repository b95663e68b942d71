/// <summary>
/// Whether a touch event comes from one finger or from several.
/// </summary>
public enum ScreenTouchType
{
    SINGLE,
    MULTI
}
