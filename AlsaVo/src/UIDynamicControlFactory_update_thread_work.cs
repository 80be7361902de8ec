/// <summary>
/// Byte-sized; numbering starts at 1, so the default 0 names no skin.
/// </summary>
public enum SKIN_TYPE : byte
{
    FLAT = 1
    , HIGH_CONTRAST = 2
    , MINI = 3
    , TOOLBAR = 4
    , BLUE = 5
    , DARK = 6
}

/*
    Enumération des différents types d'images utilisés
*/
public enum IMAGE_TYPE : byte
{
    IMAGE = 1
    , SKIN = 2
    , ICON = 3
}
