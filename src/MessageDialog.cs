using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message dialog; opens and closes as the other panels do.
/// </summary>
public class MessageDialog : Panel
{
    [SerializeField] private Text titleText;
    [SerializeField] private Text messageText;

    public override void Init()
    {
    }

    /// <summary>
    /// Shows the dialog with the text it already has.
    /// </summary>
    public void Show()
    {
        Active();
    }

    public void Show(string title, string message)
    {
        titleText.text = title;
        messageText.text = message;
        Active();
    }
}
