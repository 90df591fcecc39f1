using UnityEngine;

/// <summary>
/// Holds one dialog per DialogType, in the enum's order.
/// </summary>
public class MessagePanel : MonoBehaviour
{
    public static MessagePanel Instance;

    [SerializeField] private MessageDialog[] dialogs;

    private void Awake()
    {
        Instance = this;
    }

    public MessageDialog GetDialog(DialogType type)
    {
        return dialogs[(int)type];
    }
}
