// Store the build is for; the lower-case name picks the remote config file.
public enum eMarket { GOOGLE, APPLE, AMAZON, MAC, WIN, XBOX }
