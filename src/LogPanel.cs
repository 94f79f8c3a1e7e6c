/*
 * Copies each change in the email and password fields into read-only properties that other code
 * can read; each property stays null until its field is first edited.
 */
using UnityEngine;
using UnityEngine.UI;

public class LogPanel : MonoBehaviour
{
    public InputField emailInputField;
    public InputField passwordInputField;

    public string eMail { get; private set; }
    public string password { get; private set; }
    void Start()
    {
        emailInputField.onValueChanged.AddListener(OnEmailChanged);
        passwordInputField.onValueChanged.AddListener(OnPasswordChanged);
    }
    private void OnEmailChanged(string value)
    {
        eMail = value;
    }

    private void OnPasswordChanged(string value)
    {
        password = value;
    }
}
