using UnityEngine;

internal sealed class MouseInput : InputPlugin
{
    private const string WheelAxis = "Mouse ScrollWheel";

    public override void Execute()
    {
        float delta = Input.GetAxis(WheelAxis);
        if (delta == 0f)
        {
            return;
        }
        for (int i = 0; i < components.Count; i++)
        {
            IHandleMouseWheel wheelComponent = components[i] as IHandleMouseWheel;
            if (wheelComponent != null)
            {
                wheelComponent.HandleWheel(delta);
            }
        }
    }
}
