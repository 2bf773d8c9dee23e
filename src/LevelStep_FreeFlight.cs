using UnityEngine;

// Never ends by itself: the player leaves free flight from the menus.
public class LevelStep_FreeFlight : LevelStep
{
}
