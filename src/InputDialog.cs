using UnityEngine;

public sealed class InputDialog : MonoBehaviour
{
    public InputDialogButton OkButton;
    public InputDialogButton CancelButton;
    public UIInput Input;
    public GameObject GraphicHolder;
}
