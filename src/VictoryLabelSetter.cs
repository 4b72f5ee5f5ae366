using UnityEngine;

internal sealed class VictoryLabelSetter : MonoBehaviour
{
    public UILabel label;

    public void SetVictoryLabel(string text)
    {
        label.text = text;
    }
}
