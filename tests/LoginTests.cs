/*
 * Drives login and character selection against the static GameServer. Anonymous login is tested on
 * new and returning devices through PlayerPrefs. Registration and login checks run in
 * LoginController, automatic character selection runs on timed delays, and created characters must
 * carry slider DNA and a clicked colour. The constructor resets the player loop, the server and
 * the world's sceneLoaded flag, so each test starts logged out with no accounts. The helpers
 * register and log in an account, click the anonymous login button and wait, and build a character
 * scene whose automatic selection uses race 7.
 */
using System;
using System.Reflection;
using Atavism;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LoginTests
{
    public LoginTests()
    {
        PlayerLoop.Reset();
        GameServer.Reset();
        ClientAPI.WorldManager.sceneLoaded = false;
    }

    private static void LogIn(string account)
    {
        // The email is built from the account name, so the anonymous test can predict it from the
        // user name.
        GameServer.Register(account, "pw", account + "@example.com");
        GameServer.Login(account, "pw");
    }

    private static void ClickAnonymousLogin()
    {
        var login = new GameObject("login", typeof(LoginController), typeof(AnonymousLogin)).GetComponent<AnonymousLogin>();
        var button = new GameObject("button", typeof(Button)).GetComponent<Button>();
        button.onClick.AddListener(login.AnonymousAuthentication);
        // One frame runs before the click so the components' startup has already happened.
        PlayerLoop.Frame();
        button.onClick.Invoke();
        PlayerLoop.Run(2.1f);
    }

    private static AutomaticCharacterSelection CharacterScene()
    {
        new GameObject("manager", typeof(CharacterSelectionCreationManager));
        var auto = new GameObject("auto", typeof(UGUICharacterSelectSlot), typeof(UGUICharacterRaceSlot)).AddComponent<AutomaticCharacterSelection>();
        // _raceId is a private serialized field; its value 7 is checked later on the created
        // character.
        Host.Set(auto, "_raceId", 7);
        return auto;
    }

    [Fact]
    public void AnonymousLoginOnNewDeviceRegistersCachesAndLogsIn()
    {
        ClickAnonymousLogin();
        var user = PlayerPrefs.GetString("userName");
        // On a new device the cached user name is 32 lowercase hex characters and the email is
        // derived from it. The cached password must log in again.
        Assert.Matches("^[0-9a-f]{32}$", user);
        Assert.Equal(user + "@example.com", PlayerPrefs.GetString("email"));
        Assert.Equal(user, GameServer.LoggedInAccount);
        Assert.Equal(ClientAPI.Instance.characterSceneName, SceneManager.GetActiveScene().name);
        Assert.True(GameServer.Login(user, PlayerPrefs.GetString("password")));
    }

    [Fact]
    public void AnonymousLoginOnReturningDeviceLogsInWithCachedAccount()
    {
        GameServer.Register("cached", "pw", "cached@example.com");
        PlayerPrefs.SetString("userName", "cached");
        PlayerPrefs.SetString("email", "cached@example.com");
        PlayerPrefs.SetString("password", "pw");
        ClickAnonymousLogin();
        // A returning device reuses the cached credentials: no second account is created, and the
        // name is also stored under "USERNAME".
        Assert.Single(GameServer._accounts);
        Assert.Equal("cached", GameServer.LoggedInAccount);
        Assert.Equal("cached", PlayerPrefs.GetString("USERNAME"));
        Assert.Equal(ClientAPI.Instance.characterSceneName, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void RegisterAndLoginRefuseMismatchesTakenNamesAndWrongPasswords()
    {
        GameServer.Register("taken", "p", "e");
        var controller = new GameObject("c").AddComponent<LoginController>();
        void Register(string user, string password2, string email2)
        {
            controller.SetUserName(user);
            controller.SetPassword("p");
            controller.SetPassword2(password2);
            controller.SetEmail("e");
            controller.SetEmail2(email2);
            controller.Register();
        }
        // The first three registrations fail for three different reasons: a taken name, a password
        // mismatch, and an email mismatch. None of them adds an account.
        Register("taken", "p", "e");
        Assert.NotNull(controller.ErrorMessage);
        Register("new", "x", "e");
        Assert.NotNull(controller.ErrorMessage);
        Register("new", "p", "x");
        Assert.NotNull(controller.ErrorMessage);
        Assert.Single(GameServer._accounts);
        Register("new", "p", "e");
        Assert.Null(controller.ErrorMessage);
        Assert.Equal(2, GameServer._accounts.Count);
        controller.SetPassword("wrong");
        controller.Login();
        PlayerLoop.Frame();
        Assert.NotNull(controller.ErrorMessage);
        Assert.Null(GameServer.LoggedInAccount);
        // A failed login leaves the active scene with the empty name it started with.
        Assert.Equal("", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AutomaticSelectionWithoutCharactersCreatesOneRetryingATakenNameAndPlays()
    {
        // Seeds UnityEngine.Random's private generator and a separate System.Random with the same
        // seed 1. That lets first predict the name automatic selection will draw, and another
        // account then takes it to force a retry.
        typeof(UnityEngine.Random).GetField("_random", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new System.Random(1));
        var seeded = new System.Random(1);
        var first = $"{(PluckConstants.adjectives)seeded.Next(0, 49)} {(PluckConstants.animals)seeded.Next(0, 48)}";
        LogIn("other");
        GameServer.CreateCharacter(first, 1, null, null);
        LogIn("me");
        CharacterScene();
        // At 5.4 s the world is not loaded yet; 0.2 s later exactly one character exists and the
        // world scene is active.
        PlayerLoop.Run(5.4f);
        Assert.False(ClientAPI.WorldManager.sceneLoaded);
        PlayerLoop.Run(0.2f);
        var character = Assert.Single(GameServer.Characters);
        // The retried name differs from the taken one but still parses as an adjective followed by
        // an animal.
        Assert.NotEqual(first, character.Name);
        var words = character.Name.Split(' ');
        Enum.Parse<PluckConstants.adjectives>(words[0]);
        Enum.Parse<PluckConstants.animals>(words[1]);
        Assert.Equal(7, character.Race);
        Assert.Equal(character.Oid, ClientAPI.GetPlayerOid());
        Assert.Equal(GameServer.WorldSceneName, SceneManager.GetActiveScene().name);
        Assert.True(ClientAPI.WorldManager.sceneLoaded);
    }

    [Fact]
    public void AutomaticSelectionWithCharactersPlaysTheFirstAboutFourAndAHalfSecondsLater()
    {
        LogIn("me");
        var character = GameServer.CreateCharacter("Old Hand", 3, null, null);
        GameServer.CreateCharacter("Second", 3, null, null);
        CharacterScene();
        // At 4.5 s no scene has changed. By 4.6 s the first existing character is played and no
        // new character is created.
        PlayerLoop.Run(4.5f);
        Assert.Equal("", SceneManager.GetActiveScene().name);
        PlayerLoop.Run(0.1f);
        Assert.Equal(2, GameServer.Characters.Count);
        Assert.Equal(character.Oid, ClientAPI.GetPlayerOid());
        Assert.True(ClientAPI.WorldManager.sceneLoaded);
    }

    [Fact]
    public void CreatedCharacterCarriesSliderDnaAndClickedColour()
    {
        LogIn("me");
        var manager = new GameObject("manager").AddComponent<CharacterSelectionCreationManager>();
        var control = new GameObject("height", typeof(Slider)).AddComponent<ModularCharacterSlider>();
        control.slider = control.GetComponent<Slider>();
        control.dna = "height";
        // Assign runs before the value is set, and the test expects 0.75 to reach the character
        // under the "height" key.
        control.Assign();
        control.slider.value = 0.75f;
        var button = new GameObject("swatch", typeof(Image)).AddComponent<ModularCharacterColorButton>();
        // The colour is stored under the panel object's name, here "Hair".
        button.panel = new GameObject("Hair").AddComponent<ModularCharacterColor>();
        var colour = new Color(0.2f, 0.4f, 0.6f);
        button.GetComponent<Image>().color = colour;
        manager.StartCharacterCreation();
        // ColorClicked comes after StartCharacterCreation, and the swatch's Image colour is what
        // gets stored.
        button.ColorClicked();
        manager.SetCharacterName("Tall One");
        manager.CreateCharacter();
        var character = Assert.Single(GameServer.Characters);
        Assert.Equal(0.75f, character.Dna["height"]);
        Assert.Equal(colour, character.Colors["Hair"]);
    }
}
