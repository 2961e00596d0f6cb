/// <summary>
/// Enums shared between scenes.
/// </summary>
public class E
{
    public enum POPUP_TYPE
    {
        NULL,
        EXIT,
        TUTORIAL,
        SETTING,
        ANALYTICS,
        LANGUAGE
    }
}
