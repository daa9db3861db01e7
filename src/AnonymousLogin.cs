/*
 * Signs a player in with an account kept in PlayerPrefs, or creates, stores and registers a new
 * random one, by filling in and triggering a LoginController found in Start.
 * AnonymousAuthentication reuses the stored credentials when all three keys exist and schedules
 * Login. Otherwise it generates a username, an email built from that username and a password,
 * saves them and schedules Register, whose coroutine registers, shows the login panel and
 * schedules Login. Each step waits half a second, and Invoke calls the delayed steps by method
 * name, so renaming Login or Register breaks them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Atavism;

public class AnonymousLogin : MonoBehaviour
{

	[Header("Login")]
	[SerializeField] private TMP_InputField _loginUsernameInput;
	[SerializeField] private TMP_InputField _loginPasswordInput;

    [Header("Registration")]
    [SerializeField] private TMP_InputField _registrationUsernameInput;
    [SerializeField] private TMP_InputField _registrationPasswordInput;
    [SerializeField] private TMP_InputField _registrationConfirmPasswordInput;
    [SerializeField] private TMP_InputField _registrationEmailInput;
    [SerializeField] private TMP_InputField _registrationConfirmEmailInput;


    /// <summary>
    /// Member names become the PlayerPrefs keys through ToString, so renaming a member stops
    /// earlier stored accounts from being found.
    /// </summary>
    private enum accountFields
    {
        userName,
        email,
        password
    }


    /// <summary>
    /// Credentials shared by the generate, cache, Login and Register steps; they must be set before
    /// Login or Register runs.
    /// </summary>
    private string _anonymousUsername;
    private string _anonymousEmail;
    private string _password;

    /// <summary>
    /// Login Controller.
    /// </summary>
    private LoginController _loginController;

    // Start is called before the first frame update
    void Start()
	{
        try
        {
			_loginController = FindObjectOfType<LoginController>();

        } catch (Exception e)
        {
            Debug.Log(e);
        }
	}

    private string GenerateUniqueUsername()
    {
        // A 36-character GUID string loses its four hyphens, leaving 32 hex characters.
        string username = Guid.NewGuid().ToString().Replace("-", "");
        return username;
    }

    private string GenerateUniqueEmail()
    {
        string atSymbol = "@example.com";
        // Reads _anonymousUsername, so it must run after the username is generated.
        string email = _anonymousUsername + atSymbol;
        Debug.Log(email);
        return email;
    }

    public void AnonymousAuthentication()
    {
        //for anonymous login
        if (PlayerPrefs.HasKey(accountFields.userName.ToString()))
        {
            if (PlayerPrefs.HasKey(accountFields.email.ToString()))
            {
                // Reuse needs all three keys; if any is missing, a new account is made and
                // overwrites the others.
                if (PlayerPrefs.HasKey(accountFields.password.ToString()))
                {
                    //prefered account login!
                    _anonymousUsername = PlayerPrefs.GetString(accountFields.userName.ToString());
                    _anonymousEmail = PlayerPrefs.GetString(accountFields.email.ToString());
                    _password = PlayerPrefs.GetString(accountFields.password.ToString());
                    PlayerPrefs.SetString("USERNAME", _anonymousUsername);
                    PlayerPrefs.SetString("Hello", "12345");
                    Debug.Log($"Login username {_anonymousUsername}");

                    _loginController.ShowLoginPanel();
                    Invoke("Login", 0.5f);
                    return;
                }
            }
        }

        _anonymousUsername = GenerateUniqueUsername();
        _anonymousEmail = GenerateUniqueEmail();
        // A second, independent GUID, so the password differs from the username.
        _password = GenerateUniqueUsername();
        PlayerPrefs.SetString("USERNAME", _anonymousUsername);
        Debug.Log($"Registration username {_anonymousUsername}, email {_anonymousEmail}");
        // Saved before registration is attempted, so the next call takes the reuse branch with
        // these values.
        CacheGeneratedAccount();
        _loginController.ShowRegisterPanel();
        Invoke("Register", 0.5f);
    }

    private void CacheGeneratedAccount()
    {
        Debug.Log($"CacheGeneratedAccount username {_anonymousUsername}, email {_anonymousEmail}");

        PlayerPrefs.SetString(accountFields.userName.ToString(), _anonymousUsername);
        PlayerPrefs.SetString(accountFields.email.ToString(), _anonymousEmail);
        PlayerPrefs.SetString(accountFields.password.ToString(), _password);
    }

    private void Login()
    {
        _loginController.SetUserName(_anonymousUsername);
        _loginController.SetPassword(_password);
        _loginController.Login();
    }

    private void Register()
    {
        _loginController.SetUserName(_anonymousUsername);
        _loginController.SetPassword(_password);
        // Both confirmation fields get the same value so they match.
        _loginController.SetPassword2(_password);
        _loginController.SetEmail(_anonymousEmail);
        _loginController.SetEmail2(_anonymousEmail);

        StartCoroutine(RegisterHelperMethod());
    }

    /// <summary>
    /// This will lengthen login such that
    /// registration can complete.
    /// </summary>
    /// <returns></returns>
    private IEnumerator RegisterHelperMethod()
    {

        // Counting from AnonymousAuthentication, Register runs at 0.5 s, the server registration
        // at 1.0 s, the login panel at 1.5 s and Login at 2.0 s.
        yield return new WaitForSeconds(0.5f);
        _loginController.Register();
        yield return new WaitForSeconds(0.5f);
        _loginController.ShowLoginPanel();
        Invoke("Login", 0.5f);
        yield break;
    }
}
