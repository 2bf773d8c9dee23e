// The privacy scene's own view switcher.
public class MenuPrivacy : MenuMaster {
}
