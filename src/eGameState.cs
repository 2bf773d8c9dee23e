/// <summary>
/// Lists the five stages a game session can be in, from the menu through play to a win or a
/// game-over end.
/// </summary>
public enum eGameState { MENU, INTRO, PLAYING, WIN, GAMEOVER }
