/*
 * Loading overlay with a spinning fill symbol, a background that can be see-through, and an
 * optional timer that hides it.
 */
using UnityEngine;
using UnityEngine.UI; //! using UI

public class LoadingOverlay : MonoBehaviour
{
    //***** SerializeField *****//
    [SerializeField]
    Image loadingSymbol;

    //***** Private *****
    float hideTime;
    bool isAutoHide;

    void Update() {
        // The fill grows by a fixed step per frame, not per second: one sweep takes about 29
        // frames, about half a second at 60 fps.
        loadingSymbol.fillAmount += 0.035f;
        if (loadingSymbol.fillAmount >= 1) {
            loadingSymbol.fillAmount = 0;
        }

        if (isAutoHide){
            // The countdown runs only when auto-hide was requested; for example, Active(false,
            // true, 2f) hides the overlay about 2 s later.
            hideTime -= Time.deltaTime;

            if (hideTime <= 0) {
                Disactive();
            }
        }
    }

    //***** General Method *****//
    public void Active(bool isTransparent, bool _isAutoHide, float autoHideTime = 0f){
        gameObject.SetActive(true);
        hideTime = autoHideTime;
        isAutoHide = _isAutoHide;
        loadingSymbol.fillAmount = 0;
        Image bg = GetComponent<Image>();
        // Only the background's alpha changes: 0.25 when transparent, fully opaque otherwise.
        bg.color = new Color(bg.color.r, bg.color.g, bg.color.b, isTransparent ? 0.25f : 1f);
    }

    public void Disactive() {
        gameObject.SetActive(false);
    }
}
