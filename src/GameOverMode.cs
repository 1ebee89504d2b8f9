/*
 * Game enums with no behaviour; each value's number is its declared position, so reordering
 * changes stored numbers.
 */
using UnityEngine;

public enum GameOverMode
{
    NO_BULLETS,
    NO_GUNS
}
public enum GameState
{
    PLAYING,
    STOPED,
    PAUSING
}

[System.Serializable]
public enum BULLET_TYPE
{
    GREEN_BULLET,
    PINK_BULLET
}

public enum WeaponSkinStt {
    NON_ACTIVE,
    ACTIVED,
    SELECTED
}
