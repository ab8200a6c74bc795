/// <summary>
/// Enumerates four languages; English has value zero, so an unset LANGUAGE reads as English.
/// </summary>
public enum LANGUAGE
{
    English
    ,Greek
    ,German
    ,Spanish
}
