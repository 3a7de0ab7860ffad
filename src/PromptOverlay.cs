/*
 * Prompt that fades in by 0.08 alpha per frame and holds for the given time once fully opaque. It
 * then fades out and deactivates itself.
 */
using UnityEngine;
using UnityEngine.UI; //! using UI

public class PromptOverlay : MonoBehaviour
{
    CanvasGroup canvasGroup;
    float timeElapsed;

    //! Use this for initialization
    void Awake() {
        canvasGroup = GetComponent<CanvasGroup>();
    }

    public void Active(float hideTime, string message = null) {
        gameObject.SetActive(true);
        // Alpha resets to 0 only when no prompt is holding, so a repeat call during the hold just
        // restarts the hold time.
        if(timeElapsed <= 0) canvasGroup.alpha = 0;
        timeElapsed = hideTime;
    }

    public void Disactive() {
        gameObject.SetActive(false);
    }

    private void Update()
    {
        if(timeElapsed > 0){
            canvasGroup.alpha += 0.08f;
            if (canvasGroup.alpha >= 1f) {
                // The hold countdown starts only after the fade-in completes, so the prompt is
                // visible for hideTime plus about 13 frames in and 13 frames out.
                timeElapsed -= Time.deltaTime;
            }
        } else {
            canvasGroup.alpha -= 0.08f;
            if (canvasGroup.alpha <= 0) {
                Disactive();
            }
        }

    }
}
