/*
 * Lets the player rebind a row of on-screen piano keys to letter keys and stores the binding.
 * Tapping a key presses it, detaches every key's input handler and sets waitingForInput. Update
 * then takes one typed letter from a to z, clears it from any other key, writes it to the pressed
 * key and reattaches the handlers. Escape or CancelInput instead restores the old label. Bindings
 * are kept in PlayerPrefs as a pipe-separated list of key code numbers, and every letter left
 * unbound is handed to BonusNote.keyCodeList.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuPiano : MonoBehaviour {

	private bool initialized = false;
    public Key[] keys;

    [System.Serializable]
    public class Key
    {

        public KeyCode keyCode;

        public SpriteText charText;

        public BroadcastCollider BroadcastCollider;

        public Animation animation, blurAnimation;
        private static readonly string keyPressAnimation = "Press", keyBlurOnAnimation = "BlurOn", keyBlurOffAnimation = "BlurOff";

        private bool pressed;

        public bool IsPressed
        {
            get
            {
                return pressed;
            }
        }

        /// <summary>
        /// A pressed key is skipped, so only other keys are matched. A match gives up its letter by
        /// clearing its label and setting its code to None, which keeps one letter from being bound
        /// twice.
        /// </summary>
        public bool EqualsKeyCode(int charNr)
        {
            if (pressed) return false;

            if ((int)keyCode == charNr)
            {
                charText.Text = string.Empty;

                keyCode = KeyCode.None;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Without force, only the key waiting in the pressed state accepts the code. Its label
        /// shows the character in upper case.
        /// </summary>
        public bool SetKeyCode(int charNr, bool force)
        {
            if (!force && !pressed) return false;


            keyCode = (KeyCode)charNr;
            charText.Text = ((char)charNr).ToString().ToUpper();

            return true;
        }

        /// <summary>
        /// Only a pressed key is restored. Its label goes back to the name of its current KeyCode,
        /// unless that code is None.
        /// </summary>
        public bool Revert()
        {
            if (!pressed) return false;

            if (keyCode != KeyCode.None) charText.Text = keyCode.ToString();

            return true;
        }

        /// <summary>
        /// Clears the label while the key waits for a letter. Speed is set to 1 because Release
        /// leaves the clip at -1.
        /// </summary>
        public void Press()
        {
            if (pressed) return;
            pressed = true;

            charText.Text = string.Empty;

            //play animation
            animation[keyPressAnimation].speed = 1;
            animation.Play(keyPressAnimation);

            blurAnimation.Play(keyBlurOnAnimation);
        }

        public void Release()
        {
            if (!pressed) return;
            pressed = false;

            // A speed of -1 runs the press clip backwards to lift the key.
            animation[keyPressAnimation].speed = -1;
            animation.Play(keyPressAnimation);

            blurAnimation.Play(keyBlurOffAnimation);
        }

    }

    public bool waitingForInput;

    private static MenuPiano instance = null;

    public static MenuPiano Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Like Initialize, this claims the instance only when none exists yet.
    /// </summary>
    public void __Init()
    {
        if (initialized) return;

        if (Instance != null) return;
        instance = this;

        if (instance != null) initialized = true;
    }

    private bool _initialized = false;
    /// <summary>
    /// The flag is set first, so the nested Initialize call returns at once and the body runs a
    /// single time however often it is called. The instance is set without checking for an earlier
    /// one, and the stored bindings are loaded before the key handlers are attached.
    /// </summary>
    public void Initialize()
    {
        if (!_initialized)
        {
            _initialized = true;

            instance = this;
            LoadInput();

            Initialize();

            ConnectKeysEvents();
        }
    }

    private void Start()
    {
        Initialize();
    }

    private void ConnectKeysEvents()
    {
        for (int i = 0; i < keys.Length; i++) keys[i].BroadcastCollider.Input += new BroadcastCollider.InputEventHandler(Piano_Input);
    }

    private void DisconnectKeysEvents()
    {
        for (int i = 0; i < keys.Length; i++) keys[i].BroadcastCollider.Input -= new BroadcastCollider.InputEventHandler(Piano_Input);
    }

    /// <summary>
    /// Acts only when input ends on a key. Detaching every key's handler before pressing keeps any
    /// other key from being chosen until a letter or Escape arrives.
    /// </summary>
    private void Piano_Input(InputPhase inputPhase, BroadcastCollider BroadcastCollider)
    {
        Debug.Log("INPUT PIANO");
        if (inputPhase != InputPhase.InputEnded) return;

        for (int i = 0; i < keys.Length; i++)
        {
            if (keys[i].BroadcastCollider.Equals(BroadcastCollider))
            {
                DisconnectKeysEvents();

                keys[i].Press();

                waitingForInput = true;

                break;
            }
        }
    }

    /// <summary>
    /// Joins the key codes with a pipe, for example codes 1, 2 and 3 give "1|2|3". The list is then
    /// read back from PlayerPrefs and parsed, so the bonus letters match what was stored.
    /// </summary>
    public void SaveInput()
    {
        string keyCodes = string.Empty;
        for (int i = 0; i < keys.Length; i++)
        {
            keyCodes += (int)keys[i].keyCode;
            if (i < keys.Length - 1) keyCodes += "|";
        }
        PlayerPrefs.SetString("PianoInput", keyCodes);

        string[] keyCodeValues = PlayerPrefs.GetString("PianoInput", "97|119|115|101|100|114|102").Split('|');
        List<int> keyCodeValueList = new List<int>();
        foreach (string str in keyCodeValues) keyCodeValueList.Add(System.Convert.ToInt32(str));

        AllocateBonusNoteKeyCodes(keyCodeValueList);
    }

    /// <summary>
    /// The stored list, or the fallback list, must hold at least keys.Length numbers, because each
    /// key reads its own index. Force puts each code on a key even though none is pressed.
    /// </summary>
    public void LoadInput()
    {
        string[] keyCodeValues = PlayerPrefs.GetString("PianoInput", "97|119|115|101|100|114|102").Split('|');
        List<int> keyCodeValueList = new List<int>();
        foreach (string str in keyCodeValues) keyCodeValueList.Add(System.Convert.ToInt32(str));

        for (int i = 0; i < keys.Length; i++) keys[i].SetKeyCode(keyCodeValueList[i], true);

        AllocateBonusNoteKeyCodes(keyCodeValueList);
    }

    /// <summary>
    /// Reuses the existing list when there is one. Every lowercase letter code that no piano key
    /// holds goes to BonusNote, for example seven distinct bound letters leave 26 - 7 = 19.
    /// </summary>
    public void AllocateBonusNoteKeyCodes(List<int> keyCodeValues)
    {
        if (BonusNote.keyCodeList == null) BonusNote.keyCodeList = new List<KeyCode>();
        else BonusNote.keyCodeList.Clear();

        for (int i = (int)'a'; i <= (int)'z'; i++) if (!keyCodeValues.Contains(i)) BonusNote.keyCodeList.Add((KeyCode)i);
    }

    private void Update()
    {
        // Input.inputString holds the characters typed this frame. Only a single lowercase letter
        // is accepted; any other single character leaves the piano waiting.
        if (!waitingForInput) return;

        if (Input.inputString.Length == 1)
        {

            if (Input.inputString[0] >= 'a' && Input.inputString[0] <= 'z')
            {
                waitingForInput = false;

                //check if input char is already used
                for (int i = 0; i < keys.Length; i++) if (keys[i].EqualsKeyCode(Input.inputString[0])) break;

                //set
                for (int i = 0; i < keys.Length; i++) if (keys[i].SetKeyCode(Input.inputString[0], false))
                    {
                        keys[i].Release();

                        ConnectKeysEvents();
                        return;
                    }
            }
        }
        else if (Input.GetKey(KeyCode.Escape))
        {
            waitingForInput = false;

            for (int i = 0; i < keys.Length; i++) if (keys[i].Revert())
                {
                    keys[i].Release();

                    ConnectKeysEvents();
                    return;
                }
        }
    }

    public void CancelInput()
    {
        waitingForInput = false;

        for (int i = 0; i < keys.Length; i++) if (keys[i].Revert())
            {
                keys[i].Release();

                ConnectKeysEvents();
                break;
            }
    }
}
