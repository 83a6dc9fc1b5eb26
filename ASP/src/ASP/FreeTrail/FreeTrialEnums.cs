namespace ASP.FreeTrail
{
    /// <summary>
    /// The free-key server's answer.
    /// </summary>
    public enum FreeTrialKeyStatus
    {
        ERROR,
        SUCCESS,
        EMAIL_ALREADY_SEND,
        KEY_ALREADY_USED,
    }

    /// <summary>
    /// What a request to the free-key server asks for.
    /// </summary>
    public enum FreeKeyAction
    {
        RequestKey,
        VerifyKey,
        UpdateCleanStatus,
    }
}
