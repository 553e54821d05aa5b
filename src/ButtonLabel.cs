/// <summary>
/// The buttons a MessageBox can show, and None for a box closed without one.
/// </summary>
public enum ButtonLabel { None, Ok, Yes, No, Later }
