/*
 * On Start, replaces the Text's content with LanguageData.GetText of its authored text, which
 * serves as the lookup key.
 */
using UnityEngine;
using UnityEngine.UI;	//! using UI

/// <summary>
/// テキストを他言語に切り替えるクラス
/// </summary>
public class AutoLanguageExchangeTx : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Text tx = GetComponent<Text>();
        tx.text = LanguageData.GetText(tx.text);
	}
}
