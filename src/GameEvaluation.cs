/// <summary>
/// How a play ended, as far as a badge shows it.
/// </summary>
public enum Eval { None, FullCombo, AllPerfect }

public static class GameEvaluation {
  /// <summary>
  /// The badge's element in the evaluation atlas, or null for an evaluation with no badge.
  /// </summary>
  public static string GetTextureName(Eval eval) {
    switch (eval) {
      case Eval.FullCombo:
        return "badge_full_combo";
      case Eval.AllPerfect:
        return "badge_all_perfect";
      default:
        return null;
    }
  }
}
