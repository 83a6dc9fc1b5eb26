namespace ASP.Trial_Protection
{
    /// <summary>
    /// What the activation server tells the program to do with the key it checked.
    /// </summary>
    public enum eKeyActionToTake
    {
        KEY_RESERVED,
        KEY_EVERYTHING_OK,
        KEY_GOOD_CONTINUE,
        KEY_GOOD_BUT_DO_NOT_ALLOW_REGISTRATION,
        KEY_BAD_DO_NOTHING,
        KEY_BAD_ONLY_SHOW_MSG,
        KEY_BAD_ONLY_OPEN_BROWSER,
        KEY_BAD_EXPIRE_IT,
        KEY_BAD_EXPIRE_IT_SHOW_MSG,
        KEY_BAD_EXPIRE_IT_OPEN_BROWSER,
        KEY_BAD_EXPIRE_IT_SHOW_MSG_OPEN_BROWSER,
        KEY_BAD_DOWNLOAD_EXE_AND_EXEC_SILENT,
        KEY_BAD_EXPIRE_IT_DOWNLOAD_EXE_AND_EXEC_SILENT,
        INSTALL_A_NEW_KEY,
        GET_AND_INSTALL_A_NEW_KEY_ONBASEOF_CURRENT_KEY,
        EXTEND_KEY_EXPIRY_DAYS,
        SET_DEFAULT_KEY,
    }
}
