using UnityEngine;
using UnityEngine.UI;

public class LoginMenu : MonoBehaviour
{
    public InputField nameField;
    
    /// <summary>
    /// On the Linux editor, value-changed can fire several times together; writes within 0.02
    /// seconds of the last accepted one are ignored.
    /// </summary>
    public class StringFix // mono inputfield common bug fix for ubuntu
    {
        float lastTime = 0; // lock out value-changed after simultaneous events
        string val = "";
        public string Value
        {
            get { return val; }
            set
            {
                if (IsLinuxEditor)
                {
                    if (Time.time > lastTime + 0.02f)
                    {
                        lastTime = Time.time;
                        val = value;
                    }
                }
                else { val = value; }
            }
        }
    }


    StringFix inputName = new StringFix();
    StringFix inputPass = new StringFix();

    /// <summary>
    /// OnEnable can run before Start creates the font objects, so the switch to the main menu is
    /// deferred until Start.
    /// </summary>
    bool switchToMainOnStart;
    Authentication.AuthState currentState;
    
    public GameObject MainMenu;

    private FontObject StatusObject;
    private FontObject ErrorObject;
    private FontObject UsernameObject;
    private FontObject VersionObject;
    /// <summary>
    /// One sixteenth of a unit, the offset step used by the layout formulas below.
    /// </summary>
    float ppu = 1f / 16f;

    bool Process, Started;


    private void Start()
    {
        // Stored tokens load here, after OnEnable's authentication check has run, so the check is
        // repeated to skip straight to the main menu.
        Authentication.LoadAuthTokensFromDisk();
        if (Authentication.IsAuthenticated)
            switchToMainOnStart = true;

        StatusObject =      NewFontObject("Status");
        ErrorObject =       NewFontObject("Error");
        UsernameObject =    NewFontObject("Username");
        VersionObject =     NewFontObject("Version");

        VersionObject.transform.SetParent(gameObject.transform);
        // The version label is scaled and reparented with the menu, unlike the other labels, which
        // keep world positions.
        VersionObject.transform.localScale = new Vector3(16, 16, 16);
        Started = true;
        Reset();

        if (switchToMainOnStart)
        {
            SwitchToMainMenu();
            switchToMainOnStart = false;
        }
    }
    void OnEnable()
    {
        Reset();

        if (Authentication.IsAuthenticated)
        {
            if (Started)
                SwitchToMainMenu();
            else
                switchToMainOnStart = true;
        }

    }

    public void LoginAttempt()
    {
        Authentication.Login(inputName.Value, inputPass.Value);
        Process = true;
    }

    //When switching user accounts
    public void ChangeUser(string uName)
    {
        inputName.Value = uName;
        if (IsLinuxEditor)
        {
            // On the Linux editor, the field is set without firing value-changed, which would
            // otherwise go through the lockout.
            nameField.SetTextWithoutNotify(inputName.Value);
        }
    }

    public static bool IsLinuxEditor
    {
        get
        {
            return Application.platform == RuntimePlatform.LinuxEditor;
        }
    }

    /// <summary>
    /// Quick little method to make changing various properties of a newly
    /// instantiated FontObject a little more succint, in addition to reducing
    /// just a little boilerplate code.
    /// </summary>
    /// <param name="objName">the name of the new gameObject</param>
    /// <returns>the instantiated FontObject component (added automatically)</returns>
    private FontObject NewFontObject(string objName)
    {
        FontObject rfont = new GameObject(objName).AddComponent<FontObject>();

        #region FontObjectSet
        rfont.SortOrder = 0;
        rfont.SortLayer = SortingLayer.NameToID("GUI");
        #endregion

        return rfont;
    }

    private void Update()
    {
        if (Process)
        {

            if (Authentication.State != currentState)
            {
                currentState = Authentication.State;
                // Status text is updated only on state changes so the mesh is not rebuilt every
                // frame.
                UpdateStatus(currentState.ToString());
            }

            // Any state other than Connecting ends the attempt; every non-success result is shown
            // as an error.
            if (Authentication.State != Authentication.AuthState.Connecting)
            {
                Debug.Log(Authentication.State);
                if (Authentication.State == Authentication.AuthState.Success)
                {
                    SwitchToMainMenu();
                }
                else
                {
                    UpdateError(Authentication.FailMessage);
                }

                Process = false;
            }
        }
    }

    void Reset()
    {
        // Before Start the font objects do not exist yet, so resetting is skipped.
        if (Started)
        {
            UpdateUsername("");
            UpdateError("");
            UpdateStatus("");
            // The section sign and 8 form a colour code for the codename, read by FontMesher.
            UpdateVersion("Version: " + Version.VERSION + " §" + 8 + "[" + Version.VER_CODENAME + "]");

            nameField.SetTextWithoutNotify("");
            StatusObject.gameObject.SetActive(true);
            ErrorObject.gameObject.SetActive(true);
        }
    }

    public void SwitchToMainMenu()
    {
        currentState = Authentication.State;
        UpdateStatus(currentState.ToString());
        UpdateUsername("Username: " + Authentication.Username);

        // Moving the version label to the parent keeps it visible after this menu is deactivated.
        VersionObject.transform.SetParent(gameObject.transform.parent.gameObject.transform);

        MainMenu.SetActive(true);
        gameObject.SetActive(false);

        StatusObject.gameObject.SetActive(false);
        ErrorObject.gameObject.SetActive(false);
    }

    // this entire portion of code was once quite clunky, and after
    // later rendition didn't work at all (VersionObject.Size.width was always
    // zero and so these formulas were always off, and so it made more sense
    // to replace them with magic numbers

    void UpdateUsername(string message)
    {
        UsernameObject.Text = message;
        UsernameObject.Tint = Color.grey;

        // Anchors the label by its right edge: it ends 4 ppu left of x = 20, at y = -10.25.
        UsernameObject.transform.position = new Vector3(20 - (UsernameObject.Size.width) - (4 * ppu),
                                                        -10 - ppu * 4);
    }

    void UpdateError(string message)
    {
        ErrorObject.Text = message;
        ErrorObject.Tint = Color.red + Color.yellow;
        // Centres the text horizontally at x = 0 using half its measured width.
        ErrorObject.transform.position = new Vector3(ErrorObject.Size.width / 2f * -1,
                                                     2);
    }

    void UpdateStatus(string message)
    {
        StatusObject.Tint = Color.yellow;
        StatusObject.Text = message;
        StatusObject.transform.position = new Vector3(StatusObject.Size.width / -2f, 3);
    }

    void UpdateVersion(string message)
    {
        VersionObject.Tint = Color.grey;
        VersionObject.Text = message;
        VersionObject.transform.position = new Vector3(-20 + (4 * ppu),
                                                       -10 - ppu * 4);
    }
}
