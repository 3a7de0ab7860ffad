/*
 * Sets how one skin model looks in the picker: locked models are tinted dark, the selected model
 * is drawn at full size and the others at half size. Only unlocked models are animated, and the
 * animator is fetched lazily and cached on first use.
 */
using UnityEngine;

/// <summary>
/// スキンのステータスを切り替える ...
/// </summary>
public class SkinStatusChanger : MonoBehaviour {
    private CatAnimator anim;
    private bool isUnlock;

    private CatAnimator animator {
        get {
            if (anim == null) {
                anim = GetComponent<CatAnimator>();
            }

            return anim;
        }
    }

    // Use this for initialization
    private void Start() {
    }

    public void SetIsUnlock(bool _isUnlock) {
        isUnlock = _isUnlock;

        Renderer render = GetComponentInChildren<Renderer>();
        float a = CharacterManager.MATERIAL_COLOR;
        if (!isUnlock) {
            // Locked skins get a dark gray tint of 0.1 on each channel.
            a = 0.1f;
        }
        render.material.color = new Color(a, a, a);
    }

    private void Update() {
    }

    public void Selected() {
        transform.localScale = new Vector3(100, 100, 100);

        // Locked models keep their current pose and are only rescaled.
        if (isUnlock) {
            animator.Wave();
        }
    }

    public void Unselected() {
        transform.localScale = new Vector3(50, 50, 50);

        if (isUnlock) {
            animator.Idle();
        }
    }
}
