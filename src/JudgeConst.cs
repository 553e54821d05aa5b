/// <summary>
/// Holds judgement settings as public static fields, not constants, so they can be reassigned at
/// run time.
/// </summary>
public class JudgeConst
{
	static public float SHIFT = 0f;
	static public float TP_CRITICAL = 100f;
	static public float TP_PERFECT = 70f;
	static public float TP_GOOD = 30f;
	static public float CLICK_PRE = 0.07f;
	static public float CLICK_POST = -0.07f;
	static public float DRAG_PRE = 0.2f;
	static public float DRAG_POST = -0.1f;
}
