// Gear (and F14 wing) position; TOUP/TODOWN while travelling.
public enum eGearState { UP, DOWN, TOUP, TODOWN }
