// Replacement for the EasyTween UI tween asset (not the asset): no tween, the panel just opens or closes.
using UnityEngine;

public class EasyTween : MonoBehaviour
{
    /// <summary>Opens the closed panel, closes the open one.</summary>
    public void OpenCloseObjectAnimation()
    {
        gameObject.SetActive(!gameObject.activeSelf);
    }
}
