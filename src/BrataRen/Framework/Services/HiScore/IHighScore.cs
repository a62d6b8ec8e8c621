/*
 * High-score provider contract: submit scores, read the high score, and subscribe long-valued
 * listeners.
 */
namespace BrataRen.Framework.Services.HiScore {
  public interface IHighScore : IProvider {
    void NewScore (long score);
    long GetHighScore ();
    void AddListener (System.Action<long> listener);
    void RemoveListener (System.Action<long> listener);
  }
}
