/*
 * Keeps a label in step with the diamond count, setting it on enable and then on every change
 * event.
 */
using UnityEngine;

public class ShowCurrentDiamond : MonoBehaviour
{
    public UILabel label;

    void OnEnable()
    {
        label.text = DiamondManager.value.ToString();
        // Subscribing on enable and unsubscribing on disable keep the handler from staying
        // attached while the label is hidden.
        DiamondManager.OnChange += change;
    }

    private void change(int value)
    {
        label.text = value.ToString();
    }

    void OnDisable()
    {
        DiamondManager.OnChange -= change;
    }
}
