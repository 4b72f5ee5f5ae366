using UnityEngine;

public sealed class UISliderMouseWheelScroller : MonoBehaviour
{
    private const string WHEEL_AXIS = "Mouse ScrollWheel";

    public UISlider slider;
    public float stepPerWheelUnit = 0.1f;

    private void Awake()
    {
        if (slider == null)
        {
            slider = GetComponent<UISlider>();
        }
    }

    private void Update()
    {
        if (slider == null)
        {
            return;
        }
        float delta = Input.GetAxis(WHEEL_AXIS);
        if (delta != 0f)
        {
            slider.value = Mathf.Clamp01(slider.value + delta * stepPerWheelUnit);
        }
    }
}
