// Same order as the five steps of the "weatherclouds" slider.
public enum RW_CloudType { None, Few, Scattered, Broken, Overcast }
