// Same order as the five steps of the "weathertype" slider.
public enum RW_WeatherType { Clear, Fog, Rain, Storm, Snow }
