/*
 * Copies each change in the user name, email and password fields into read-only properties that
 * other code can read. The handlers are registered in Start, so each property stays null until its
 * field first changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class RegPanel : MonoBehaviour
{
    public InputField userNameInputField;
    public InputField emailInputField;
    public InputField passwordInputField;

    public string UserName { get; private set; }
    public string eMail { get; private set; }
    public string password { get; private set; }
    void Start()
    {
        userNameInputField.onValueChanged.AddListener(OnUserNameChanged);
        emailInputField.onValueChanged.AddListener(OnEmailChanged);
        passwordInputField.onValueChanged.AddListener(OnPasswordChanged);
    }
    private void OnUserNameChanged(string value)
    {
        UserName = value;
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
