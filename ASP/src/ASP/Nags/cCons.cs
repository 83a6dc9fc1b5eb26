namespace ASP.Nags
{
    /// <summary>
    /// Names the nag pages share with the C# side: script functions and tag names.
    /// </summary>
    public static class cCons
    {
        public static class WebFunctions
        {
            public const string WFS_SET_LANG = "SetLang";
            public const string WFS_SET_RESOURCES = "SetStrs";
            public const string WBF_SET_COUNT = "SetCount";
            public const string WBF_SET_IS_TRAIL = "SetIsTrail";
        }

        public static class WebTags
        {
            public const string WBT_HEAD = "head";
            public const string WBT_SCRIPT = "script";
        }
    }
}
