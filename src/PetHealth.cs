/*
 * Pet health whose Awake only builds the damage bar, and which raises OnDestroyed when the object
 * is destroyed.
 */
using System;

public class PetHealth : Health
{
    public event Action OnDestroyed;

    protected override void Awake()
    {
        InitDamageBar();
    }

    //detect dead event
    void OnDestroy()
    {
        if (OnDestroyed != null)
        {
            OnDestroyed();
        }
    }
}
