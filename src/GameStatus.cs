/// <summary>
/// Holds the current phase of one game as a single STATUS value plus two flags. Each transition
/// method only overwrites Status without checking the prior phase, so callers keep the order. Goal
/// also sets WasGoal, while callers set WasContinue directly. No method here clears either flag, so
/// both last as long as the object.
/// </summary>
public class GameStatus
{
    public enum STATUS
    {
        Init,
        Ready,
        Play,
        Pause,
        GameOver,
        CheckGoal,
        Goal,
        Result,
        None
    }

    public STATUS Status;

    public GameStatus()
    {
        this.Status = STATUS.Init;
    }

    public bool IsReady { get { return Status == STATUS.Ready; } }

    public bool IsPlaying { get { return Status == STATUS.Play; } }

    public bool IsCheckGoal { get { return Status == STATUS.CheckGoal; } }

    public bool IsGoal { get { return Status == STATUS.Goal; } }

    public bool IsGameOver { get { return Status == STATUS.GameOver; } }

    public bool IsResult { get { return Status == STATUS.Result; } }
    public bool WasGoal;
    public bool WasContinue;

    public void Ready()
    {
        this.Status = STATUS.Ready;
    }

    public void Play()
    {
        this.Status = STATUS.Play;
    }

    public void Pause()
    {
        this.Status = STATUS.Pause;
    }

    public void CheckGoal()
    {
        this.Status = STATUS.CheckGoal;
    }

    public void Goal()
    {
        this.Status = STATUS.Goal;
        WasGoal = true;
    }

    public void GameOver()
    {
        this.Status = STATUS.GameOver;
    }

    public void Result()
    {
        this.Status = STATUS.Result;
    }
}
