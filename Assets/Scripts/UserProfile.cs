/*
 * Holds the player's profile and settings in one persistent object and stores them in PlayerPrefs
 * as encrypted JSON. Instance returns the cached component, else one on a scene object named
 * UserProfile, else creates that object, keeps it across scene loads and runs Init. Init writes
 * defaults and saves them the first time, as marked by the IsDateInit preference, and then always
 * loads what is stored. SaveAllData and LoadAllData mirror each other key by key through a
 * Dictionary, Json.NET, Encrypt and Decrypt, so a field added to one must also be added to the
 * other. Setters change memory only; nothing is stored until SaveAllData runs.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;


public class UserProfile : MonoBehaviour
{
    private string _userID;

    private string _session;

    private bool _selectRoomInfo;

    private string _nickname;

    private bool _alreadyRegistered;

    private bool _isError;

    private string _errorTitle;

    private string _errorDate;

    private Guid _roomId;

    private string _roomIpAddress;

    private byte _roomType;

    private int _roomPost;

    private string _connectString;

    private int _helperPort;

    private bool _isServer;

    private int _diamond;

    private int _gamePlayTotal;

    private int _grandChampion;

    private int _totalDevour;

    private int _maxSize;

    private int _maxDevour;

    private int _headPortrait;

    private long _exp;

    private string _sign;

    private int _grade;

    private string _account;

    private string _password;

    private string _mailbox;

    private int _age;

    private bool _gender;

    private bool _showArea;

    private string _accountList;

    private bool _isBind;

    private bool _isSave;

    private int _moveType;

    private int _spheresSizeType;

    private int _networkType;

    private bool _musicSet;

    private bool _bgMusicSet;

    private string _rid;

    private Guid _teamId;

    private bool _isTeam ;

    private bool _isCaptain;

    private bool _isNewbie;

    private int _skinId;

    /// <summary>
    /// Stays null until Init or LoadAllData assigns a list.
    /// </summary>
    private List<int> _haveSkin = null;

    /// <summary>
    /// These public auto-properties back PropCount and UseProps, so both names read and write the
    /// same value; Init seeds this one with an ID from GlobalData.GetRandomProp.
    /// </summary>
    public long _useProps { get; set; }

     public int _propCount { get; set; }

     public int PropCount
     {
         get { return _propCount; }
         set { _propCount = value; }
     }
    public long UseProps
    {
        get { return _useProps; }
        set { _useProps = value; }
    }
    /// <summary>
    /// Returns the list itself, so a caller that adds to it changes the profile directly; the
    /// change is stored only on the next SaveAllData.
    /// </summary>
    public List<int> HaveSkin
    {
        get { return _haveSkin; }
        set { _haveSkin = value; }
    }

    public int SkinId
    {
        get { return _skinId; }
        set { _skinId = value; }
    }

    public bool IsNewbie
    {
        get {return _isNewbie ;}
        set {_isNewbie = value;}
    }

    public bool IsCaptain
    {
        get { return _isCaptain; }
        set { _isCaptain = value; }
    }

    public bool IsSave
    {
        get {return _isSave ;}
        set {_isSave = value;}
    }

    public bool IsTeam
    {
        get { return _isTeam; }
        set { _isTeam = value; }
    }

    public Guid TeamId
    {
        get { return _teamId; }
        set { _teamId = value; }
    }

    public string RID
    {
        get { return _rid; }
        set { _rid = value; }
    }

    public bool MusicSet
    {
        get{ return _musicSet;}
        set{ _musicSet = value;}
    }

    //  加入背景控制
    public bool BgMusicSet
    {
        get { return _bgMusicSet; }
        set { _bgMusicSet = value; }
    }

    public int NetworkType
    {
        get{ return _networkType;}
        set{ _networkType = value;}
    }

    public int SpheresSizeType
    {
        get {return _spheresSizeType ;}
        set { _spheresSizeType = value; }
    }

    public int MoveType
    {
        get{ return _moveType;}
        set{ _moveType = value;}
    }

    public string AccountList
    {
        get{ return _accountList;}
        set{_accountList = value;}
    }


    public string Mailbox
    {
        get { return _mailbox; }
        set { _mailbox = value; }
    }

    

    public int Age
    {
        get { return _age; }
        set { _age = value; }
    }

    public bool IsBind
    {
        get{ return _isBind;}
        set{ _isBind = value;}
    }

    public bool Gender
    {
        get{ return _gender;}
        set{ _gender = value;}
    }

    public bool ShowArea
    {
        get{ return _showArea;}
        set{ _showArea = value;}
    }


    public string Account
    {
        get { return _account; }
        set { _account = value; }
    }

    public string Password
    {
        get { return _password; }
        set { _password = value; }
    }

    

    public string Sign
    {
        get {return _sign ; }
        set {_sign = value; }
    }

    public long Exp
    {
        get{ return _exp;}
        set{ _exp = value;}
    }

    public int HeadPortrait
    {
        get { return _headPortrait; }
        set { _headPortrait = value; }
    }




    public int Grade
    {
        get { return _grade; }
        set { _grade = value; }
    }



    public int GamePlayTotal
    {
        get{ return _gamePlayTotal; }
        set{ _gamePlayTotal = value ;}
    }

    public int GrandChampion
    {
        get{ return _grandChampion; }
        set{ _grandChampion = value; }
    }

    public int TotalDevour
    {
        get { return _totalDevour; }
        set { _totalDevour = value; }
    }

    public int MaxSize
    {
        get { return _maxSize; }
        set { _maxSize = value; }
    }

    /// <summary>
    /// 单局最大吞噬数量
    /// </summary>
    public int MaxDevour
    {
        get { return _maxDevour; }
        set { _maxDevour = value; }
    }

    public int Diamond
    {
        get { return _diamond; }
        set { _diamond = value; }
    }

    public bool IsServer
    {
        get { return this._isServer; }
        set { this._isServer = value; }
    }

    public int HelperPort
    {
        get { return _helperPort; }
        set { _helperPort = value; }
    }

    public byte RoomType
    {
        get { return this._roomType; }
        set { this._roomType = value; }
    }

    public string UserID
    {
        get { return this._userID; }
        set { this._userID = value; }
    }

    public string ConnectString
    {
        get { return this._connectString; }
        set { this._connectString = value; }
    }

    public string ErrorTitle
    {
        get { return this._errorTitle; }
        set { this._errorTitle = value; }
    }

    public string ErrorDate
    {
        get { return this._errorDate; }
        set { this._errorDate = value; }
    }

    public string RoomIpAddress
    {
        get { return this._roomIpAddress; }
        set { this._roomIpAddress = value; }
    }

    public int RoomPost
    {
        get { return this._roomPost; }
        set { this._roomPost = value; }
    }

    public Guid RoomId
    {
        get { return this._roomId; }
        set { this._roomId = value; }
    }

    public bool AlreadyRegistered
    {
        get { return this._alreadyRegistered; }
        set { this._alreadyRegistered = value; }
    }

    public bool IsError
    {
        get { return this._isError; }
        set { this._isError = value; }
    }

    public string Nickname
    {
        get { return this._nickname; }
        set { this._nickname = value; }
    }

    public string Session
    {
        get { return this._session; }
        set { this._session = value; }
    }

    public bool SelectRoomInfo
    {
        get { return this._selectRoomInfo; }
        set { this._selectRoomInfo = value; }
    }

      /// <summary>
      /// Static cache of the single profile component that every caller of Instance shares.
      /// </summary>
      static UserProfile _instance = null;
    /// <summary>
    /// Looks first at the cached instance, then for a component on a scene object named
    /// UserProfile, then creates a new object. Only a newly created object runs Init here; one
    /// found in the scene is returned as it is.
    /// </summary>
    public static UserProfile Instance()
    {
     
        if (_instance != null)
        {
           
            return _instance;
        }

        if (_instance == null)
        {
            
            GameObject hostObject = GameObject.Find("UserProfile");
            if(hostObject != null)
            {
                // If the named object lacks this component, GetComponent yields null and the next
                // block creates a second object with the same name.
                _instance = hostObject.GetComponent<UserProfile>();
            }
        }

        if (_instance == null)
        {
            GameObject o = new GameObject("UserProfile");
            _instance = (o.AddComponent(typeof(UserProfile))) as UserProfile;

            // Keeps the new object alive across scene loads, so the profile survives level
            // changes.
            DontDestroyOnLoad(o);
            _instance.Init();
        }

        return _instance;
    }

    /// <summary>
    /// IsDateInit holds the string True once defaults have been written; any other value, including
    /// the empty string returned for a missing key, runs the first-run branch.
    /// </summary>
    public void Init()
    {
        string isInit = PlayerPrefs.GetString("IsDateInit");
        if (isInit != "True")
        {
            _isTeam = false;
            // The default RID is a fixed string in Guid format.
            _rid = "f7f596b5-96a4-48a3-959e-3959964897f4";
            // new Guid() equals Guid.Empty; the room Guid below starts the same way.
            _teamId = new Guid();
            _userID = String.Empty;
            _session = String.Empty;
            _selectRoomInfo = false;
            _nickname = ConfigurationFile.GetRandomNickname();
            _alreadyRegistered = false;
            _roomId = new Guid();
            _roomIpAddress = String.Empty;
            _isError = false;
            _errorTitle = String.Empty;
            _errorDate = String.Empty;
            _roomPost = 8080;
            _roomType = 0;
            _connectString = string.Empty;
            _helperPort = 8080;
            _isServer = false;
            _diamond = 30;
            _gamePlayTotal = 0;
            _grandChampion = 0;
            _totalDevour = 0;
            _maxSize = 0;
            _maxDevour = 0;
            _headPortrait = 0;
            _exp = 0;
            _isSave = false;
            _sign = "没有签名";
            _grade = 1;
            _account = String.Empty;
            _password =String.Empty;
            _mailbox = String.Empty;
            _age = 18;
            _gender = true;
            _showArea = false;
            _accountList = String.Empty;
            _isBind = false;
            _moveType = 1;
            _spheresSizeType = 1;
            _networkType = 3;
            _musicSet = true;
            _isCaptain = false;
            _isNewbie = false;
            _skinId = 0;
            _haveSkin = new List<int>();
            _bgMusicSet = true;
            // GetRandomProp returns an int, which is widened here to long.
            _useProps = GlobalData.GetRandomProp();
            _propCount = 0;
            // Saving happens before the flag is set: if SaveAllData fails, the UserProfile key
            // stays unset and LoadAllData returns early, so this session keeps the defaults
            // written above.
            this.SaveAllData();
            PlayerPrefs.SetString("IsDateInit","True");
        }

        DontDestroyOnLoad(gameObject);
        // Loading runs on every start, so stored values overwrite the defaults just written; if
        // loading stops at a bad key, the fields read after it keep their previous values.
        this.LoadAllData();
    }

    /// <summary>
    /// Gathers every field under a fixed key, serializes the dictionary with Json.NET, encrypts the
    /// JSON, and stores the Base64 text under the UserProfile preference. All keys are distinct, so
    /// Add never fails on a duplicate.
    /// </summary>
    public void SaveAllData()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        try
        {
            dict.Add("UserID", this._userID);
            dict.Add("Session", this._session);
            dict.Add("SelectRoomInfo", this._selectRoomInfo);
            dict.Add("Nickname", this._nickname);
            // Json.NET writes Guid values as strings, which is why LoadAllData rebuilds them with
            // new Guid(string).
            dict.Add("RoomId", this._roomId);
            dict.Add("AlreadyRegistered", this._alreadyRegistered);
            dict.Add("RoomIpAddress", this._roomIpAddress);
            dict.Add("RoomPost", this._roomPost);
            dict.Add("IsError", this._isError);
            dict.Add("ErrorTitle", this._errorTitle);
            dict.Add("ErrorDate", this._errorDate);
            dict.Add("RoomType", this._roomType);
            dict.Add("ConnectString", this._connectString);
            dict.Add("HelperPort", this._helperPort);
            dict.Add("IsServer", this._isServer);
            dict.Add("Diamond", this._diamond);
            dict.Add("GamePlayTotal", this._gamePlayTotal);
            dict.Add("GrandChampion", this._grandChampion);
            dict.Add("TotalDevour", this._totalDevour);
            dict.Add("MaxSize", this._maxSize);
            dict.Add("MaxDevour", this._maxDevour);
            dict.Add("HeadPortrait", this._headPortrait);
            dict.Add("Exp", this._exp);
            dict.Add("Sign", this._sign);
            dict.Add("Account", this._account);
            dict.Add("Grade", this._grade);
            dict.Add("Password", this._password);
            dict.Add("Mailbox", this._mailbox);
            dict.Add("Age", this._age);
            dict.Add("Gender", this._gender);
            dict.Add("ShowArea", this._showArea);
            dict.Add("AccountList", this._accountList);
            dict.Add("IsBind", this._isBind);
            dict.Add("MoveType", this._moveType);
            dict.Add("SpheresSizeType", this._spheresSizeType);
            dict.Add("NetworkType", this._networkType);
            dict.Add("MusicSet", this._musicSet);
            dict.Add("RID", this._rid);
            dict.Add("TeamId", this._teamId);
            dict.Add("IsTeam", this._isTeam);
            dict.Add("IsCaptain", this._isCaptain);
            dict.Add("IsSave", this._isSave);
            dict.Add("IsNewbie", this._isNewbie);
            dict.Add("SkinId", this._skinId);
            dict.Add("UseProps", this._useProps);
            dict.Add("BgMusicSet", this._bgMusicSet);
            dict.Add("PropCount", this._propCount);
            // The skin list is first serialized to its own JSON string, so the outer JSON holds it
            // as a string value that LoadAllData parses a second time; an empty list becomes [].
            dict.Add("HaveSkin", JsonConvert.SerializeObject(_haveSkin)); 

            string json = JsonConvert.SerializeObject(dict);
            // Encrypt and Decrypt must be given the same key string, or the stored text can no
            // longer be read back.
            PlayerPrefs.SetString("UserProfile", Encrypt(json, "PLACEHOLDER_KEY!"));
        }
        catch (Exception e)
        {
            // There are 48 Add calls, so a logged count below 48 shows which Add failed; on any
            // failure nothing is written to PlayerPrefs.
            Debug.Log(dict.Count+":::::::::111111111111111");
        }

    }

    /// <summary>
    /// Reverses SaveAllData. When deserializing into object values, Json.NET turns whole numbers
    /// into long, so numeric fields go through Convert.ToInt32 or ToInt64, while strings and
    /// booleans are cast directly. A missing key or a mismatched type throws, the exception is
    /// caught and logged, and the fields after that key keep their current values.
    /// </summary>
    public void LoadAllData()
    {
        try
        {
            string json = PlayerPrefs.GetString("UserProfile");

            // PlayerPrefs returns an empty string for a missing key, so when nothing is stored the
            // current field values are kept.
            if (json.CompareTo(String.Empty) == 0) return;


            string stringDecrypted = Decrypt(json, "PLACEHOLDER_KEY!");
            Dictionary<string, object> dict = JsonConvert.DeserializeObject<Dictionary<string, object>>(stringDecrypted);


            this._userID = (string)dict["UserID"];

            this._session = (string)dict["Session"];

            this._selectRoomInfo = (bool)dict["SelectRoomInfo"];

            this._nickname = (string)dict["Nickname"];

            this._alreadyRegistered = (bool)dict["AlreadyRegistered"];

            // The Guid was stored as its string form, so it is parsed back here; TeamId below is
            // handled the same way.
            this._roomId = new Guid((string)dict["RoomId"]);

            this._roomIpAddress = (string)dict["RoomIpAddress"];

            this._isError = (bool)dict["IsError"];

            this._errorTitle = (string)dict["ErrorTitle"];

            this._errorDate = (string)dict["ErrorDate"];

            this._roomPost = Convert.ToInt32(dict["RoomPost"]);

            // RoomType was saved as a byte but comes back as a long, so it is converted to int and
            // then narrowed back to byte.
            this._roomType = (byte)Convert.ToInt32(dict["RoomType"]);

            this._connectString = (string)dict["ConnectString"];

            this._helperPort = Convert.ToInt32(dict["HelperPort"]);

            this._isServer = (bool)dict["IsServer"];

            this._diamond = Convert.ToInt32(dict["Diamond"]);

            this._gamePlayTotal = Convert.ToInt32(dict["GamePlayTotal"]);

            this._grandChampion = Convert.ToInt32(dict["GrandChampion"]);

            this._totalDevour = Convert.ToInt32(dict["TotalDevour"]);

            this._maxSize = Convert.ToInt32(dict["MaxSize"]);

            this._maxDevour = Convert.ToInt32(dict["MaxDevour"]);

            this._headPortrait = Convert.ToInt32(dict["HeadPortrait"]);

            this._exp =Convert.ToInt64(dict["Exp"]);

            this._sign = (string)dict["Sign"];

            this._grade = Convert.ToInt32(dict["Grade"]);

            this._account = (string)dict["Account"];

            this._password = (string)dict["Password"];

            this._mailbox = (string)dict["Mailbox"];

            this._age = Convert.ToInt32(dict["Age"]);

            this._gender = (bool)dict["Gender"];

            this._showArea = (bool)dict["ShowArea"];

            this._accountList = (string)dict["AccountList"];

            this._isBind = (bool)dict["IsBind"];

            this._moveType = Convert.ToInt32(dict["MoveType"]);

            this._spheresSizeType = Convert.ToInt32(dict["SpheresSizeType"]);

            this._networkType = Convert.ToInt32(dict["NetworkType"]);

            this._musicSet = (bool)dict["MusicSet"];

            this._rid = (string)dict["RID"];

            this._teamId = new Guid((string)dict["TeamId"]);

            this._isTeam = (bool)dict["IsTeam"];

            this._isCaptain = (bool)dict["IsCaptain"];

            this._isSave = (bool)dict["IsSave"];

            this._isNewbie = (bool)dict["IsNewbie"];

            this._skinId = Convert.ToInt32(dict["SkinId"]);

            this._propCount = Convert.ToInt32(dict["PropCount"]);

            this._bgMusicSet = (bool)dict["BgMusicSet"];

            this._useProps = Convert.ToInt32(dict["UseProps"]);
            
            string haveSkinJson = (string)dict["HaveSkin"];
            // The inner string holds the skin list as its own JSON array; a stored JSON null sets
            // the list to null.
            this._haveSkin = JsonConvert.DeserializeObject<List<int>>(haveSkinJson);
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
        
    }

    /// <summary>
    /// Encrypts UTF-8 text with Rijndael at its default 128-bit block size in ECB mode with PKCS7
    /// padding, then Base64-encodes the result so it fits a PlayerPrefs string. The key is the
    /// UTF-8 bytes of Password and must be 16, 24 or 32 bytes long, or setting Key throws. Padding
    /// rounds up to the next 16-byte block: 100 bytes of JSON become 112, which Base64 turns into
    /// 152 characters.
    /// </summary>
    private string Encrypt(string InputText, string Password)
    {
        byte[] Results;

        byte[] keyArray = Encoding.UTF8.GetBytes(Password);

        // Step 4. Convert the input string to a byte[]
        byte[] DataToEncrypt = UTF8Encoding.UTF8.GetBytes(InputText);

        // Step 5. Attempt to encrypt the string
        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;

        ICryptoTransform cTransform = rDel.CreateEncryptor();
        Results = cTransform.TransformFinalBlock(DataToEncrypt, 0, DataToEncrypt.Length);
        // Step 6. Return the encrypted string as a base64 encoded string
        return Convert.ToBase64String(Results, 0, Results.Length);
    }
    /// <summary>
    /// Undoes Encrypt and needs the same key, mode and padding. Text that is not valid Base64
    /// throws FormatException, and a wrong key or altered data normally fails the padding check
    /// with CryptographicException; both reach the catch in LoadAllData.
    /// </summary>
    private string Decrypt(string toDecrypt, string key)
    {
        byte[] keyArray = Encoding.UTF8.GetBytes(key);
        byte[] toEncryptArray = Convert.FromBase64String(toDecrypt);

        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;

        ICryptoTransform cTransform = rDel.CreateDecryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

        return Encoding.UTF8.GetString(resultArray);
    }
}
