/// <summary>
/// Kinds of race HUD; GameUIView.ChangeHud shows the matching one and hides the others.
/// </summary>
public enum HudType {
    Main
}
