/*
 * Base for scene singletons: Instance lazily searches the scene for an object of type T and caches
 * it. Awake destroys the GameObject of any copy that is not the cached one, so only one survives.
 */
using UnityEngine;

/// <summary>
/// SingletonとMonobehaviourを継承した基底クラス
/// T : シングルトンクラスの型
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour
    where T : MonoBehaviour
{
    private static T instance;                      //!< インスタンスを保持するstaticフィールド

    //! パブリックなアクセスプロパティ
    public static T Instance
    {
        get
        {
            //! まだ存在していなかったら
            if (instance == null)
            {
                //! 型でシーン内を検索して代入
                instance = (T)FindObjectOfType(typeof(T));
            }

            return instance;
        }
    }

    /// <summary>
    /// HasInstance only reads the cache and never searches, so it stays false until Instance has
    /// been read at least once.
    /// </summary>
    public static bool HasInstance
    {
        get
        {
            return instance != null;
        }
    }

    // Awake time Instance check and delete
	protected void Awake() {
        //! インスタンスが重複している場合は自身を削除
		CheckInstance();
	}
	
    /// <summary>
    /// インスタンスが重複しているかどうかのチェック
    /// </summary>
    /// <returns></returns>
	protected bool CheckInstance() {
        //! 自身がInstanceに登録されている場合は何もしない
		if (this == Instance)  return true;

        //! 重複していた場合はシーンから自身を削除
		Destroy(gameObject);
		// Unity defers Destroy to the end of the frame, so the duplicate still runs the rest of
		// this frame's code after returning false.
		return false;
	}
}
