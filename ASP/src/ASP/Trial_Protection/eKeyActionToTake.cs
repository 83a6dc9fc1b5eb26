namespace ASP.Trial_Protection
{
    /// <summary>
    /// What the activation server tells the program to do with the key it checked. A refused
    /// action is shown through cEnums.ACTIVATION_MESSAGES by its number, so the numbers agree:
    /// 0-2 are the good messages, every refused action has a message with text, and
    /// KEY_GOOD_BUT_DO_NOT_ALLOW_REGISTRATION is MSG_KEY_BLOCKED.
    /// </summary>
    public enum eKeyActionToTake
    {
        KEY_RESERVED = 0,
        KEY_EVERYTHING_OK = 1,
        KEY_GOOD_CONTINUE = 2,
        KEY_BAD_DO_NOTHING = 3,
        KEY_BAD_ONLY_SHOW_MSG = 4,
        KEY_GOOD_BUT_DO_NOT_ALLOW_REGISTRATION = 5,
        KEY_BAD_ONLY_OPEN_BROWSER = 6,
        KEY_BAD_EXPIRE_IT = 7,
        KEY_BAD_EXPIRE_IT_SHOW_MSG = 8,
        KEY_BAD_EXPIRE_IT_OPEN_BROWSER = 9,
        KEY_BAD_EXPIRE_IT_SHOW_MSG_OPEN_BROWSER = 10,
        KEY_BAD_DOWNLOAD_EXE_AND_EXEC_SILENT = 11,
        KEY_BAD_EXPIRE_IT_DOWNLOAD_EXE_AND_EXEC_SILENT = 12,
        INSTALL_A_NEW_KEY = 13,
        GET_AND_INSTALL_A_NEW_KEY_ONBASEOF_CURRENT_KEY = 14,
        EXTEND_KEY_EXPIRY_DAYS = 15,
        SET_DEFAULT_KEY = 16,
    }
}
