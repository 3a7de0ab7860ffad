/// <summary>
/// シーン名（AppManager.ChangeSceneで名前をそのまま使う）
/// </summary>
public enum AppScene
{
    Game,
}
