/*
 * A base for components that need the scene's GameController, which GameController assigns through
 * the property during its Awake.
 */
using UnityEngine;

public class GameBehaviour : MonoBehaviour
{
    protected GameController gc;

    public GameController GameController
    {
        get
        {
            return gc;
        }
        set
        {
            gc = value;
        }
    }
}
