/// <summary>
/// Values stored in LocalLoginInfo.LoginType.
/// </summary>
public class DefineType
{
    public enum eLoginType
    {
        NONE = 0,
        PLATFORM = 1,
        GUEST = 2,
    }
}
