/// <summary>
/// Counts the judgements of a play.
/// </summary>
public class GameResult {
  public int critical, perfect, good, bad, miss;

  public void AddCritical() { critical++; }
  public void AddPerfect() { perfect++; }
  public void AddGood() { good++; }
  public void AddBad() { bad++; }
  public void AddMiss() { miss++; }
}
