public enum ClickSoundOption { On, Off }

/// <summary>How notes pop out: not at all, in groups, or one by one.</summary>
public enum PopOutOption { None, Grouped, OneByOne }

/// <summary>The way the scan line goes over a note.</summary>
public enum ScanDir { UP, DOWN }

/// <summary>The kinds of note that JudgeConst times.</summary>
public enum NoteType { Click, Hold, Drag }
